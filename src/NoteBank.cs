/*
 * Loads a serialized note chart for the chosen song and difficulty, then plays it by counting
 * sixteenth-note steps against Time.timeSinceLevelLoad. Awake reads the chart and BPM, and Start
 * derives the step length, primes the first note and fills the UI. Update advances the step
 * counter and dispatches each note due on that step to a tap point or a new slide detector,
 * mirrored to player 2 in battle mode. setMischief sets a per-player effect that is handed to
 * spawned notes until a per-step countdown clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class NoteBank : MonoBehaviour {
	public BeatHint beatHint_L, beatHint_R;
	public TapPoint[] tapPoints = new TapPoint[GameConfig.numOfTapNotes];
	public TapPoint[] tapPoints_P2 = new TapPoint[GameConfig.numOfTapNotes];
	public OptionMenuButton pauseMenuButton;
	public Text songNameGUI;
	public Text levelGUI;
	public Image songTimeProgressBar;
	public SpriteChooser difficultySprite;
	public AudioSource musicPlayer;

	public SlideDetector slideDetector_mother, slideDetector_mother_2P;

	int nextStep;
	int noteTableIndex;
	Note nextNote;
	/// <summary>
	/// Starting at -1 makes the first Update compare against a negative time, so step 0 is
	/// processed on the first frame.
	/// </summary>
	int stepCounter = -1;
	float BPM;
	float stepTime;
	bool noteTableEnds;

	public EnergyBar energyBar_P1, energyBar_P2;
	/// <summary>
	/// Identity mapping, so player 2 uses the same tap point index as player 1.
	/// </summary>
	int[] mapToP2 = new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8};
	GameConfig.Mischief mischief_P1 = GameConfig.Mischief.NONE;
	GameConfig.Mischief mischief_P2 = GameConfig.Mischief.NONE;
	int remainMischiefInterval_P1 = 0;
	int remainMischiefInterval_P2 = 0;

	Note[] noteTable;

	void Awake () {
		DirectoryInfo dirPath =
			new DirectoryInfo(GamePlaySongInfo.Instance.songInfo.songDirPath);
		// Only the first .nt file is used, and an empty directory makes filesInfo[0] throw.
		FileInfo[] filesInfo = dirPath.GetFiles("*.nt");

		BinaryFormatter bf = new BinaryFormatter();
		FileStream fs = File.Open(filesInfo[0].FullName, FileMode.Open);

		NoteTable noteTablePack = (NoteTable)bf.Deserialize(fs);
		fs.Close();

		switch (GamePlaySongInfo.Instance.difficultySelected) {
		case (int)GameConfig.Difficulty.EASY:
			noteTable = noteTablePack.easyNoteTable;
		break;
		case (int)GameConfig.Difficulty.NORMAL:
			noteTable = noteTablePack.normalNoteTable;
		break;
		case (int)GameConfig.Difficulty.HARD:
			noteTable = noteTablePack.hardNoteTable;
		break;
		}

		BPM = GamePlaySongInfo.Instance.songInfo.songProfile.songBPM;

		songNameGUI.text = GamePlaySongInfo.Instance.songInfo.songProfile.songName;
	}

	void Start () {
		//一步为十六分音符（四分之一拍）
		stepTime = 60.0f / BPM / 4;
		// Fixed updates run framePerBeats times per beat, since stepTime*4 is one beat.
		Time.fixedDeltaTime = stepTime * 4 / GameConfig.framePerBeats; //动态替换UnityEngine.FixedUpdate()所需的时间

		// Loads the first note so nextStep is valid before Update compares it with the counter.
		updateNote();

		switch (GamePlaySongInfo.Instance.difficultySelected) {
			case (int)GameConfig.Difficulty.EASY:
				levelGUI.color = GameConfig.colorEasy;
				levelGUI.text = GamePlaySongInfo.Instance.songInfo.songProfile.easyLevel.ToString();
				break;
			case (int)GameConfig.Difficulty.NORMAL:
				levelGUI.color = GameConfig.colorNormal;
				levelGUI.text = GamePlaySongInfo.Instance.songInfo.songProfile.normalLevel.ToString();
				break;
			case (int)GameConfig.Difficulty.HARD:
				levelGUI.color = GameConfig.colorHard;
				levelGUI.text = GamePlaySongInfo.Instance.songInfo.songProfile.hardLevel.ToString();
				break;
		}

		difficultySprite.selectImage(GamePlaySongInfo.Instance.difficultySelected);
		songTimeProgressBar.fillAmount = 0.0f;
		musicPlayer.clip = GamePlaySongInfo.Instance.audioClip;
		pauseMenuButton.doInitialPause();
	}

	void Update () {
		//游戏开始运行时，Time.timeSinceLevelLoad为0；音乐真正开始播放时(启动了该脚本)，Time.timeSinceLevelLoad已不为0
		if (Time.timeSinceLevelLoad > stepTime*stepCounter) {
			stepCounter++;
			
			//一拍等于四步，一拍为4/4拍
			if ((stepCounter & 3) == 0) {
				//重置节拍提示
				beatHint_L.reset();
				beatHint_R.reset();
			}
			
			// Mischief countdowns tick before this step's notes are dispatched, so an effect that
			// expires here is not applied to them.
			updateMischiefCounter();
			
			//读取谱面数据
			while ((!noteTableEnds) && (nextStep == stepCounter)) {
				//滑动条数据处理
				if (nextNote.which == GameConfig.NoteTypes.SLIDE) {
					float sizeOrigMult;
					if (GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.SINGLE) {
						sizeOrigMult = 1.0f;
					} else {
						// In battle mode slides are drawn at 97% size.
						sizeOrigMult = 0.97f;
					}
					// The clone is parented next to its template so it shares the same place in
					// the hierarchy.
					SlideDetector slideTemp = Instantiate(slideDetector_mother) as SlideDetector;
					slideTemp.transform.parent = slideDetector_mother.transform.parent;
					slideTemp.transform.localScale = new Vector3(0.424f * sizeOrigMult, 
					                                             0.424f * sizeOrigMult, 1.0f);
					slideTemp.setSlide(nextNote.who, nextNote.howLong, mischief_P1);
					
					if (GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.BATTLE) {
						slideTemp = Instantiate(slideDetector_mother_2P) as SlideDetector;
						slideTemp.transform.parent = slideDetector_mother_2P.transform.parent;
						slideTemp.transform.localScale = new Vector3(0.424f * sizeOrigMult, 
						                                             0.424f * sizeOrigMult, 1.0f);
						slideTemp.setSlide(nextNote.who, nextNote.howLong, mischief_P2);
					}
				}//滑动条数据
				//除滑动条外的音符数据
				else {
					tapPoints[nextNote.who].wakeUpPrepareNote(nextNote.which, nextNote.howLong, mischief_P1);

					if (GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.BATTLE) {
						tapPoints_P2[mapToP2[nextNote.who]].wakeUpPrepareNote(nextNote.which, nextNote.howLong, mischief_P2);
					}
				}//除滑动条外的音符数据

				// Loading the next note inside the loop lets several notes on the same step all be
				// dispatched in one frame.
				updateNote();
			}//读取谱面数据
			
			//当谱面读取完毕时，进行最后的收尾工作
			if (noteTableEnds) {
				// After the chart ends, the pause button is hidden and the scene waits until one
				// second past the song duration before loading the grading scene.
				pauseMenuButton.gameObject.SetActive(false);
				
				//音乐播放完毕后，延迟1秒，切换到成绩页面
				if (Time.timeSinceLevelLoad > GamePlaySongInfo.Instance.songInfo.songProfile.duration + 1.0f) {
					switch (GamePlaySongInfo.Instance.gameMode) {
						case GameConfig.GameMode.SINGLE:
							Application.LoadLevel("Grading");
						break;
						case GameConfig.GameMode.BATTLE:
							Application.LoadLevel("Grading_2P");
						break;
					}
				}
			}
		}//读取谱面数据

		songTimeProgressBar.fillAmount = Time.timeSinceLevelLoad / GamePlaySongInfo.Instance.songInfo.songProfile.duration;
	}

	/// <summary>
	/// Copies the note at the current index into nextNote, sets the end flag once the index reaches
	/// the table length, and exposes that note's step through nextStep.
	/// </summary>
	void updateNote() {
		if (noteTableIndex < noteTable.Length) {
			nextNote = noteTable[noteTableIndex++];
		}
			
		if (noteTableIndex == noteTable.Length) {
			noteTableEnds = true;
		}
			
		nextStep = nextNote.when;
	} //updateNote()

	public void setMischief(int player_ID, GameConfig.Mischief mischief) {
		switch (player_ID) {
			case 1:
				mischief_P1 = mischief;
				// 97 is counted down by one per step in updateMischiefCounter. Player IDs other
				// than 1 or 2 are ignored.
				remainMischiefInterval_P1 = 24*4+1; //跳动间隔96，留一帧缓冲
			break;
				
			case 2:
				mischief_P2 = mischief;
				remainMischiefInterval_P2 = 24*4+1;
			break;

			default:
			break;
		}
	}

	void updateMischiefCounter() {
		if (remainMischiefInterval_P1 > 0) {
			remainMischiefInterval_P1--;
			if (remainMischiefInterval_P1 == 0) {
				mischief_P1 = GameConfig.Mischief.NONE;
				// When one player's mischief expires, the opponent's energy bar is reset.
				energyBar_P2.reset();
			}
		}

		if (remainMischiefInterval_P2 > 0) {
			remainMischiefInterval_P2--;
			if (remainMischiefInterval_P2 == 0) {
				mischief_P2 = GameConfig.Mischief.NONE;
				energyBar_P1.reset();
			}
		}
	}
}

/// <summary>
/// Holds one note array per difficulty and is read back with BinaryFormatter in Awake.
/// </summary>
[System.Serializable]
public class NoteTable {
	public Note[] easyNoteTable;
	public Note[] normalNoteTable;
	public Note[] hardNoteTable;
}

[System.Serializable]
public class Note {
	public int when;
	public int who;
	public GameConfig.NoteTypes which;
	public int howLong;
	
	public Note (int beat, int step, int who, GameConfig.NoteTypes which, int howLong=0) {
		this.who = who;
		// Converts beat and step into a step index. For example, beat 2 step 3 gives 0 and beat 3
		// step 3 gives 4, matching stepCounter.
		when = (beat-2)*4 + step-3;
		this.which = which;
		this.howLong = howLong;
	}
}
