/*
 * Runs the two-player result screen on the same 30-per-second tick timetable, applying every cue
 * to a left and a right copy. Left-side texts read the counter's plain fields and right-side texts
 * read the _P2 fields, so swapping the sides means swapping those field pairs. Bars appear from
 * tick 9 every third tick, with each count one step behind its bar, and the three menu buttons
 * appear at tick 55. No next prompt is shown here.
 */
using UnityEngine;

public class AnimationScheduler_P2 : MonoBehaviour
{
    public SongInfoDisplayer songInfoDisplayer;
    //frame = 3
    public SpriteFadeIn statisticFrame;
    //frame = 6
    public RankCircle rankCircle_L;
    public RankCircle rankCircle_R;
    //frame = 9
    public SpriteFadeIn perfect_bar_L;
    public SpriteFadeIn good_bar_L;
    public SpriteFadeIn bad_bar_L;
    public SpriteFadeIn miss_bar_L;
    public SpriteFadeIn maxChain_bar_L;

    public ScoreGUIText perfect_score_L;
    public ScoreGUIText good_score_L;
    public ScoreGUIText bad_score_L;
    public ScoreGUIText miss_score_L;
    public ScoreGUIText maxChain_L;

    public SpriteFadeIn perfect_bar_R;
    public SpriteFadeIn good_bar_R;
    public SpriteFadeIn bad_bar_R;
    public SpriteFadeIn miss_bar_R;
    public SpriteFadeIn maxChain_bar_R;

    public ScoreGUIText perfect_score_R;
    public ScoreGUIText good_score_R;
    public ScoreGUIText bad_score_R;
    public ScoreGUIText miss_score_R;
    public ScoreGUIText maxChain_R;

    public GradingMenu retryButton;
    public GradingMenu songSelectionButton;
    public GradingMenu homeButton;

    /// <summary>
    /// Starts at -1 so that the first tick handled is 0.
    /// </summary>
    int index = -1;

    // Use this for initialization
    void Start()
    {
        //set frame rate to 30fps.
        Time.fixedDeltaTime = 1.0f / 30.0f;
    }//Start

    void FixedUpdate()
    {
        // There is no early return here, so after tick 55 the counter keeps rising and every tick
        // falls to the default case.
        index++;

        switch (index)
        {
            case 0:
                songInfoDisplayer.gameObject.SetActive(true);
                break;
            case 3:
                statisticFrame.gameObject.SetActive(true);
                break;
            case 6:
                // Both circles start together. Each RankCircle chooses its score by its own
                // player_ID, not by the side it sits on.
                rankCircle_L.gameObject.SetActive(true);
                rankCircle_R.gameObject.SetActive(true);
                break;
            case 9:
                perfect_bar_L.gameObject.SetActive(true);
                perfect_bar_R.gameObject.SetActive(true);
                break;
            case 12:
                good_bar_L.gameObject.SetActive(true);
                good_bar_R.gameObject.SetActive(true);

                perfect_score_L.gameObject.SetActive(true);
                    // setScore runs in the same tick as activation, before the text's first
                    // FixedUpdate, so its per-tick step is set before counting begins.
                    perfect_score_L.setScore(ScoreCounter.instance.perfect_c);

                perfect_score_R.gameObject.SetActive(true);
                    perfect_score_R.setScore(ScoreCounter.instance.perfect_c_P2);
                break;
            case 15:
                bad_bar_L.gameObject.SetActive(true);
                bad_bar_R.gameObject.SetActive(true);

                good_score_L.gameObject.SetActive(true);
                    good_score_L.setScore(ScoreCounter.instance.early_c + ScoreCounter.instance.late_c);
                good_score_R.gameObject.SetActive(true);
                    // Good on each side is early plus late, so 12 early and 8 late show as 20.
                    good_score_R.setScore(ScoreCounter.instance.early_c_P2 + ScoreCounter.instance.late_c_P2);
                break;
            case 18:
                miss_bar_L.gameObject.SetActive(true);
                miss_bar_R.gameObject.SetActive(true);

                bad_score_L.gameObject.SetActive(true);
                    bad_score_L.setScore(ScoreCounter.instance.bad_c);
                bad_score_R.gameObject.SetActive(true);
                    bad_score_R.setScore(ScoreCounter.instance.bad_c_P2);
                break;
            case 21:
                maxChain_bar_L.gameObject.SetActive(true);
                maxChain_bar_R.gameObject.SetActive(true);

                miss_score_L.gameObject.SetActive(true);
                    miss_score_L.setScore(ScoreCounter.instance.miss_c);
                miss_score_R.gameObject.SetActive(true);
                    miss_score_R.setScore(ScoreCounter.instance.miss_c_P2);
                break;
            case 24:
                maxChain_L.gameObject.SetActive(true);
                    maxChain_L.setScore(ScoreCounter.instance.maxChain);
                maxChain_R.gameObject.SetActive(true);
                    // Max chain comes from maxChain and maxChain_P2, not from the hit counts.
                    maxChain_R.setScore(ScoreCounter.instance.maxChain_P2);
                break;
            case 55:
                // The buttons are GradingMenu components, which handle the choice and the scene
                // change themselves.
                retryButton.gameObject.SetActive(true);
                songSelectionButton.gameObject.SetActive(true);
                homeButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }//switch
    }//FixedUpdate
}
