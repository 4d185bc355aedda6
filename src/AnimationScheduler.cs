/*
 * Reveals the single-player result screen on a fixed timetable counted in physics ticks. Each tick
 * advances one counter, and the switch turns on the element that matches it. The song info, frame
 * and rank circle come first, then a judgement box every third tick, with its count shown one step
 * after its box, then the buttons. Each count is read from the shared score counter at the moment
 * its text appears and handed to that text, which animates itself.
 */
using UnityEngine;

public class AnimationScheduler : MonoBehaviour
{   
    //frame = 0
    public SongInfoDisplayer songInfoDisplayer;
    //frame = 3
    public SpriteFadeIn statisticFrame;
    //frame = 6
    public RankCircle rankCircle;
    //frame = 9
    public SpriteFadeIn perfect_box;
    //frame = 12
    public SpriteFadeIn good_box;
    //frame = 15
    public SpriteFadeIn bad_box;
    //frame = 18
    public SpriteFadeIn miss_box;
    //frame = 21
    public SpriteFadeIn maxChain_box;

    public ScoreGUIText perfect_score;
    public ScoreGUIText good_score;
    public ScoreGUIText bad_score;
    public ScoreGUIText miss_score;
    public ScoreGUIText maxChain_score;

    public SpriteFadeIn next;

    public SpriteFadeIn retryButton;
    public SpriteFadeIn songSelectionButton;
    public SpriteFadeIn homeButton;
    


    private GameObject scoreCounterGObj;


	/// <summary>
	/// Starts at -1 so that the first increment gives tick 0.
	/// </summary>
	int index = -1;

	// Use this for initialization
	void Start ()
    {
        //set frame rate to 30fps.
        Time.fixedDeltaTime = 1.0f / 30.0f;
	}
	
	/// <summary>
	/// Start sets Time.fixedDeltaTime to 1/30 s, and that setting is global, so each tick here and
	/// in the other grading scripts lasts about 33 ms. Tick 55 comes about 1.8 s after tick 0.
	/// </summary>
	void FixedUpdate ()
    {
		index ++;
        // Past the last cue the method returns before the increment can matter again, so the
        // counter stops at 56 instead of growing.
        if(index > 55)
        {
            return;
        }//if

        switch (index)
        {
            case 0:
                songInfoDisplayer.gameObject.SetActive(true);
                break;
            case 3:
                statisticFrame.gameObject.SetActive(true);
                break;
            case 6:
                rankCircle.gameObject.SetActive(true);
                break;
            case 9:
                perfect_box.gameObject.SetActive(true);
                break;
            case 12:
                good_box.gameObject.SetActive(true);
                perfect_score.gameObject.SetActive(true);
                    perfect_score.setScore(ScoreCounter.instance.perfect_c);
                break;
            case 15:
                bad_box.gameObject.SetActive(true);
                good_score.gameObject.SetActive(true);
                    // The good figure is the sum of early and late hits.
                    good_score.setScore(ScoreCounter.instance.early_c + ScoreCounter.instance.late_c);
                break;
            case 18:
                miss_box.gameObject.SetActive(true);
                bad_score.gameObject.SetActive(true);
                    bad_score.setScore(ScoreCounter.instance.bad_c);
                break;
            case 21:
                maxChain_box.gameObject.SetActive(true);
                miss_score.gameObject.SetActive(true);
                    miss_score.setScore(ScoreCounter.instance.miss_c);
                break;
            case 24:
                maxChain_score.gameObject.SetActive(true);
                    maxChain_score.setScore(ScoreCounter.instance.maxChain);
                break;
            case 55:
                next.gameObject.SetActive(true);
                retryButton.gameObject.SetActive(true);
                songSelectionButton.gameObject.SetActive(true);
                homeButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }//switch
	}//FixedUpdate
}
