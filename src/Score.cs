/*
 * Shows each player's score as a percentage of the song's maximum for the chosen difficulty, and
 * animates the shown number toward the real total over 20 fixed steps. updateScore adds the
 * points, copies them and the hit grade into the persistent ScoreCounter, and starts the count-up.
 * FixedUpdate then advances the display one step per tick. The second player's text is only
 * touched in battle mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	public static Score Instance;
	public Text scoreGUI;
	public Text scoreGUI_P2;
	private int realScore;
	private int nowDisplayScore;
	private int fullScore;
	private int framesToUpdate; 		//frameLeft to update score
	private int scoreToAdd;
	private int realScore_P2;
	private int nowDisplayScore_P2;
	private int fullScore_P2;
	private int framesToUpdate_P2;
	private int scoreToAdd_P2;
	
	void Awake ()
	{
		Instance = this;
	}
	
	void Start () {
		// Difficulty 0, 1 and 2 map to the easy, normal and hard maximums. Any other value leaves
		// fullScore at 0.
		switch (GamePlaySongInfo.Instance.difficultySelected) {
		case (int)GameConfig.Difficulty.EASY :
			fullScore = GamePlaySongInfo.Instance.songInfo.songProfile.easyMaxScore;
			break;
		case (int)GameConfig.Difficulty.NORMAL :
			fullScore = GamePlaySongInfo.Instance.songInfo.songProfile.normalMaxScore;
			break;
		case (int)GameConfig.Difficulty.HARD :
			fullScore = GamePlaySongInfo.Instance.songInfo.songProfile.hardMaxScore;
			break;
		}
		realScore = 0;
		nowDisplayScore = 0;
		realScore_P2 = 0;
		nowDisplayScore_P2 = 0;
		scoreGUI.text = nowDisplayScore.ToString("F4") + "%";
		if (GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.BATTLE) {
			scoreGUI_P2.text = nowDisplayScore_P2.ToString("F4") + "%";				
		}
	}
	
	void FixedUpdate () {
		if (framesToUpdate != 0) {
			framesToUpdate--;
			// For example, a delta of 1000 from 0 gives a step of 50. Nineteen ticks raise the
			// display to 950, and the 20th snaps it to exactly 1000, absorbing any remainder lost
			// to integer division.
			if (framesToUpdate == 0) {
				nowDisplayScore = realScore;
			}
			else {
				nowDisplayScore += scoreToAdd;
			}
			scoreGUI.text = ((float)nowDisplayScore / (float)fullScore * 100).ToString("F4") + "%";
		}
		if (GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.BATTLE) {
			if (framesToUpdate_P2 != 0) {
				framesToUpdate_P2--;
				if (framesToUpdate_P2 == 0) {
					nowDisplayScore_P2 = realScore_P2;
				}
				else {
					nowDisplayScore_P2 += scoreToAdd_P2;
				}
				// Both players' percentages are divided by the same fullScore.
				scoreGUI_P2.text = ((float)nowDisplayScore_P2 / (float)fullScore * 100).ToString("F4") + "%";
			}
		}
	}
	
	public void updateScore(int player_ID, int deltaScore, Grader.gradeLevel grading){
		switch (player_ID) {
		case 1 :	
			// A negative delta is not a score: its magnitude is stored as the max chain, and no
			// points or grade are counted.
			if (deltaScore < 0) {
				ScoreCounter.instance.maxChain = -1 * deltaScore;
			}
			else
			{
				realScore += deltaScore;
				framesToUpdate = 20;
				// The step is recomputed from the current display, so a hit during an ongoing
				// count-up restarts the 20 ticks from wherever the display stands.
				scoreToAdd = (realScore - nowDisplayScore) / 20;
				ScoreCounter.instance.score += deltaScore;
				switch(grading){
				case Grader.gradeLevel.BAD : ScoreCounter.instance.bad_c++; break;
				case Grader.gradeLevel.EARLY : ScoreCounter.instance.early_c++; break;
				case Grader.gradeLevel.HIT : ScoreCounter.instance.hit_c++; break;
				case Grader.gradeLevel.LATE : ScoreCounter.instance.late_c++; break;
				case Grader.gradeLevel.MISS : ScoreCounter.instance.miss_c++; break;
				case Grader.gradeLevel.PERFECT : ScoreCounter.instance.perfect_c++; break;
				}
			}
			break;
		case 2 :
			if (deltaScore < 0) {
				ScoreCounter.instance.maxChain_P2 = -1 * deltaScore;
			}
			else
			{
				realScore_P2 += deltaScore;
				framesToUpdate_P2 = 20;
				scoreToAdd_P2 = (realScore_P2 - nowDisplayScore_P2) / 20;
				ScoreCounter.instance.score_P2 += deltaScore;
				switch(grading){
				case Grader.gradeLevel.BAD : ScoreCounter.instance.bad_c_P2++; break;
				case Grader.gradeLevel.EARLY : ScoreCounter.instance.early_c_P2++; break;
				case Grader.gradeLevel.HIT : ScoreCounter.instance.hit_c_P2++; break;
				case Grader.gradeLevel.LATE : ScoreCounter.instance.late_c_P2++; break;
				case Grader.gradeLevel.MISS : ScoreCounter.instance.miss_c_P2++; break;
				case Grader.gradeLevel.PERFECT : ScoreCounter.instance.perfect_c_P2++; break;
				}
			}
			break;
		}
	}
}
