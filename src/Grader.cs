/*
 * Judges for both players: every grade is shown on the player's GradingAnimation, and where the
 * scene keeps a Score it extends or ends the player's chain, reports a new max chain, and adds the
 * rise of the player's total: maxScore times the notes' weights so far over the full combo, so a
 * flawless run ends on the max score. In battle each grade also charges the player's EnergyBar.
 */
using UnityEngine;

public class Grader : MonoBehaviour {
	public enum gradeLevel {MISS, BAD, EARLY, PERFECT, LATE, HIT, NONE};

	public static Grader Instance;
	public GradingAnimation gradingAnimation, gradingAnimation_P2;
	public EnergyBar energyBar_P1, energyBar_P2;

	//weight of each grade in quarters of a note: perfect and hit 1, early and late 1/2, bad 1/4
	int[] quarterWeights = {0, 1, 2, 4, 2, 4, 0};
	int maxScore;
	int fullCombo;
	int[] chain = new int[3];
	int[] maxChain = new int[3];
	int[] quarters = new int[3];
	int[] totalScore = new int[3];

	void Awake () {
		Instance = this;
	}

	void Start () {
		if (Score.Instance == null)
			return;
		SongProfile songProfile = GamePlaySongInfo.Instance.songInfo.songProfile;
		switch (GamePlaySongInfo.Instance.difficultySelected) {
		case (int)GameConfig.Difficulty.EASY :
			maxScore = songProfile.easyMaxScore;
			fullCombo = songProfile.easyFullCombo;
			break;
		case (int)GameConfig.Difficulty.NORMAL :
			maxScore = songProfile.normalMaxScore;
			fullCombo = songProfile.normalFullCombo;
			break;
		case (int)GameConfig.Difficulty.HARD :
			maxScore = songProfile.hardMaxScore;
			fullCombo = songProfile.hardFullCombo;
			break;
		}
	}

	public void grading (int player_ID, gradeLevel level) {
		GradingAnimation gradeText = (player_ID == 1) ? gradingAnimation : gradingAnimation_P2;
		if (gradeText != null) {
			//replay the banner from the start
			gradeText.gameObject.SetActive(false);
			gradeText.gameObject.SetActive(true);
			gradeText.setGradeText((int)level);
		}

		if (Score.Instance == null)
			return;

		if (level == gradeLevel.BAD || level == gradeLevel.MISS)
			chain[player_ID] = 0;
		else
			chain[player_ID]++;

		quarters[player_ID] += quarterWeights[(int)level];
		int newTotal = (int)((long)maxScore * quarters[player_ID] / (4 * fullCombo));
		Score.Instance.updateScore(player_ID, newTotal - totalScore[player_ID], level);
		totalScore[player_ID] = newTotal;

		if (chain[player_ID] > maxChain[player_ID]) {
			maxChain[player_ID] = chain[player_ID];
			Score.Instance.updateScore(player_ID, -maxChain[player_ID], level);
		}

		if (GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.BATTLE) {
			if (player_ID == 1)
				energyBar_P1.addValue(level);
			else
				energyBar_P2.addValue(level);
		}
	}
}
