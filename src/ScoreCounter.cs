/*
 * Keeps score, max chain and grade tallies for both players alive across scene loads as a single
 * persistent instance.
 */
using UnityEngine;

public class ScoreCounter : MonoBehaviour {

	public static ScoreCounter instance = null;
	public int score, maxChain;
	public int perfect_c, early_c, late_c, miss_c, bad_c, hit_c;
	public int score_P2, maxChain_P2;
	public int perfect_c_P2, early_c_P2, late_c_P2, miss_c_P2, bad_c_P2, hit_c_P2;
	/// <summary>
	/// Entering GamePlay or BattleMode zeroes both players' totals. Returning to SongSelection destroys the
	/// object and clears instance.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		if (Application.loadedLevelName == "GamePlay" || Application.loadedLevelName == "BattleMode") {
			score = maxChain = perfect_c = early_c = late_c = miss_c = bad_c = hit_c = 0;
			score_P2 = maxChain_P2 = perfect_c_P2 = early_c_P2 = late_c_P2 = miss_c_P2 = bad_c_P2 = hit_c_P2 = 0;
		} else if (Application.loadedLevelName == "SongSelection") {
			Destroy (gameObject);
			instance = null;
		}
	}
	void Awake() {
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}
}
