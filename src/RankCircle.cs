/*
 * Shows one player's score as a percentage of the song's maximum for the chosen difficulty, with a
 * rank sprite. In single play it also shows a congratulation message and a new-record badge. Start
 * computes the percent once, and FixedUpdate then reveals pieces on ticks 0, 10, 30 and 35 after
 * the circle is activated. The scene name tells single play ("Grading") from battle
 * ("Grading_2P").
 */
using UnityEngine;

public class RankCircle : MonoBehaviour
{
    
	/// <summary>
	/// 1 reads score and isNewRecord, and 2 reads score_P2 and isNewRecord_P2. Any other value
	/// leaves the percent at 0.
	/// </summary>
	public int player_ID;
    public SpriteFadeIn scoreCircle;
    /// <summary>
    /// Indexed by rank: 0 to 4 cover the bands from highest to lowest, and 5 is for a full score.
    /// The inspector must fill all six.
    /// </summary>
    public Sprite[] rankSprites = new Sprite[6];
    public SpriteFadeIn newRecordIcon;
    public SpriteFadeIn congratulate;
    public SpriteFadeIn niceTry;
    //frame = 30
    public SpriteZoomIn rankText;
    //frame = 10
    public ScoreTextForPercent scoreText;

    private float userScorePercent;
    private int index = 0;
	// Use this for initialization
	void Start ()
    {
        if(player_ID == 1)
        {
            switch ((GameConfig.Difficulty)GamePlaySongInfo.Instance.difficultySelected)
            {
                case GameConfig.Difficulty.EASY:
                    // The float cast avoids integer division, so 850000 out of 1000000 gives 0.85,
                    // which is scaled to 85 below.
                    userScorePercent = (float)ScoreCounter.instance.score / GamePlaySongInfo.Instance.songInfo.songProfile.easyMaxScore;
                    break;
                case GameConfig.Difficulty.NORMAL:
                    userScorePercent = (float)ScoreCounter.instance.score / GamePlaySongInfo.Instance.songInfo.songProfile.normalMaxScore;
                    break;
                case GameConfig.Difficulty.HARD:
                    userScorePercent = (float)ScoreCounter.instance.score / GamePlaySongInfo.Instance.songInfo.songProfile.hardMaxScore;
                    break;
                default:
                    break;
            }
        }//if
        else if(player_ID == 2)
        {
            switch ((GameConfig.Difficulty)GamePlaySongInfo.Instance.difficultySelected)
            {
                case GameConfig.Difficulty.EASY:
                    userScorePercent = (float)ScoreCounter.instance.score_P2 / GamePlaySongInfo.Instance.songInfo.songProfile.easyMaxScore;
                    break;
                case GameConfig.Difficulty.NORMAL:
                    userScorePercent = (float)ScoreCounter.instance.score_P2 / GamePlaySongInfo.Instance.songInfo.songProfile.normalMaxScore;
                    break;
                case GameConfig.Difficulty.HARD:
                    userScorePercent = (float)ScoreCounter.instance.score_P2 / GamePlaySongInfo.Instance.songInfo.songProfile.hardMaxScore;
                    break;
                default:
                    break;
            }
        }//if
        // An unmatched difficulty also leaves 0 here, which ranks in the lowest band.
        userScorePercent *= 100;
	}//Start
	
	void FixedUpdate ()
    {
        switch(index)
        {
            case 0:
                // Single play only: the circle plus a message, congratulate at 60 percent or more
                // and nice try below that.
                if (Application.loadedLevelName == "Grading")   //single mode
                {
                    scoreCircle.gameObject.SetActive(true);
                    if (userScorePercent > 60 || userScorePercent == 60)
                        congratulate.gameObject.SetActive(true);
                    else
                        niceTry.gameObject.SetActive(true);
                }
                break;
            case 10:
                scoreText.gameObject.SetActive(true);
                scoreText.setValue(userScorePercent);
                break;
            case 30:
                rankText.gameObject.SetActive(true);
                // Equal integers divide to exactly 1, so a full score reaches exactly 100. A score
                // of 85 falls in the at-least-80 band and gets sprite 2, while 59.9 gets sprite 4.
                if (userScorePercent == 100)
                    rankText.setSprite(rankSprites[5]);
                else if (userScorePercent > 95 || userScorePercent == 95)
                    rankText.setSprite(rankSprites[0]);
                else if (userScorePercent > 90 || userScorePercent == 90)
                    rankText.setSprite(rankSprites[1]);
                else if (userScorePercent > 80 || userScorePercent == 80)
                    rankText.setSprite(rankSprites[2]);
                else if (userScorePercent > 60 || userScorePercent == 60)
                    rankText.setSprite(rankSprites[3]);
                else
                    rankText.setSprite(rankSprites[4]);
                break;
            case 35:
                // Battle results never show the badge.
                if (Application.loadedLevelName == "Grading_2P")
                    break;  //in battle mode, no need to update hi-score
                else
                {
                    if ((player_ID == 1 && GamePlaySongInfo.Instance.isNewRecord) ||
                        (player_ID == 2 && GamePlaySongInfo.Instance.isNewRecord_P2))
                        newRecordIcon.gameObject.SetActive(true);
                }//else
                break;
            default:
                break;
        }//switch

        // The counter is incremented after the switch, so case 0 runs on the first tick.
        index++;
	}//FixedUpdate
}
