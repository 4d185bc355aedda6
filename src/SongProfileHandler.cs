/*
 * Drives the song-selection detail view as a static singleton. selectASong sends banners and list
 * boxes away and raises a flag; the next fixed tick starts loadAudio. loadAudio plays the first
 * mp3 in the song folder as a preview, loads the cover image and reveals the score and difficulty
 * UI. FixedUpdate loops the preview by fading out after previewLength seconds, restarting at
 * previewStartTime, then fading in. backToSongList reverses the layout. startGamePlay copies the
 * selection into GamePlaySongInfo and loads a scene chosen by game mode.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class SongProfileHandler : MonoBehaviour {
	
	public static SongProfileHandler profileHandler;
	public SongInformation songInfo;
	public DifficultyBox boxEasy;
	public DifficultyBox boxNormal;
	public DifficultyBox boxHard;
	public Sprite noImage;
	public LoadingAnimate songImage;
	private Vector3 songImageOriginalScale;
	public AudioSource musicPlayer;
	private AudioClip audioClip;
	private float previewPastTime = 0f;
	private bool musicFadeIn = false;
	private bool updateSongClip = false;
	private float userRecordPercent;
	public Scratcher scrathcher;
	public SongListBox[] songListBoxes;
	public int boxIDSelected;
	public Banner upBanner;
	public Banner buttomBanner;
	public SS_Buttons menuButton;
	public SS_Buttons homeButton;
	public SS_Buttons backButton;
	public GameObject blackMask;
	public LineFadeInOut line;
	public TextAnimate easyScore;
	public TextAnimate hardScore;
	public DifficultyBox easyDifficultyBox;
	public DifficultyBox hardDifficultyBox;

	public LoadingAnimate loadingAnimate;
	public LoadingAnimate loadingText;

	// Use this for initialization
	void Awake () {
		// Set in Awake so list boxes can call selectASong through the static field.
		profileHandler = this;
	}

	void Start () {
		
		// After returning from gameplay, firstAssign is false, so the last song is restored and
		// time scale is reset.
		if(!GamePlaySongInfo.Instance.firstAssign)
		{
			songInfo = GamePlaySongInfo.Instance.songInfo;
			Time.timeScale = 1.0f;		
		}

		songImageOriginalScale = songImage.transform.localScale;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if(updateSongClip)
		{
			// loadAudio clears the flag first, so the coroutine is started only once per
			// selection.
			StartCoroutine("loadAudio");
			return;
		}

		if(musicPlayer.clip == null)
		{
			return;
		}

		previewPastTime += Time.fixedDeltaTime;
		if(previewPastTime > songInfo.songProfile.previewLength)
		{
			musicPlayer.volume -= 0.1f;
			// Volume moves in 0.1 steps; the exact 0 and 1 checks succeed because AudioSource
			// clamps volume to that range.
			if(musicPlayer.volume == 0.0f)
			{
				previewPastTime = 0f;
				musicPlayer.Stop();
				musicPlayer.time = songInfo.songProfile.previewStartTime;
				musicPlayer.Play();
				musicFadeIn = true;
			}
		}
		else
		{
			if(musicFadeIn )
			{
				musicPlayer.volume += 0.1f;
				if(musicPlayer.volume == 1f)
				{
					musicFadeIn = false;
				}
			}
		}
	}

	private IEnumerator loadAudio()
	{
		updateSongClip = false;

		loadingAnimate.gameObject.SetActive(true);
		loadingAnimate.move(GameConfig.MOVE_STATE.ROTATE_CW);
		loadingText.gameObject.SetActive(true);

		musicPlayer.Stop();
		
		DirectoryInfo dir = new DirectoryInfo(songInfo.songDirPath);
		// Only the first mp3 found is used; with none, no new clip is assigned.
		FileInfo[] audioFiles = dir.GetFiles("*.mp3");

		if(audioFiles.Length != 0)
		{
			WWW audioLoader = new WWW("file://" + audioFiles[0].FullName);
			while(!audioLoader.isDone)
			{
				// Files over 7,000,000 bytes are polled every 2.5 s, others every 1.2 s.
				if(audioFiles[0].Length > 7000000)
				{
					yield return new WaitForSeconds(2.5f);
				}
				else
				{
					yield return new WaitForSeconds(1.2f);
				}
			}

			if(string.IsNullOrEmpty(audioLoader.error))
			{
				musicPlayer.clip = audioLoader.GetAudioClip(true);
				musicPlayer.time = songInfo.songProfile.previewStartTime;
				musicPlayer.Play();
				// Playback starts muted at the preview start, and FixedUpdate then fades it in.
				musicPlayer.volume = 0.0f;
				previewPastTime = 0;
				musicFadeIn = true;
			}
		}

		loadImage();

		StopCoroutine("loadAudio");

		//== pretty UI appear
		loadingAnimate.move(GameConfig.MOVE_STATE.FADE_OUT);
		loadingText.move(GameConfig.MOVE_STATE.FADE_OUT);

		backButton.gameObject.SetActive(true);
		blackMask.gameObject.SetActive(true);
		line.gameObject.SetActive(true);
		line.move(GameConfig.MOVE_STATE.FADE_IN);
		easyScore.gameObject.SetActive(true);
		hardScore.gameObject.SetActive(true);
		// For example, 450000 of 500000 gives "90.0000%".
		easyScore.text.text = ((float)songInfo.songRecord.userEasyMaxScore / (float)songInfo.songProfile.easyMaxScore * 100).ToString("F4") + "%";
		hardScore.text.text = ((float)songInfo.songRecord.userHardMaxScore / (float)songInfo.songProfile.hardMaxScore * 100).ToString("F4") + "%";
		easyDifficultyBox.gameObject.SetActive(true);
		hardDifficultyBox.gameObject.SetActive(true);
		
		//To remove LAG
		Resources.UnloadUnusedAssets(); 
	}

	private void loadImage()
	{
		DirectoryInfo dir = new DirectoryInfo(songInfo.songDirPath);
		FileInfo[] imageFiles = dir.GetFiles("*.jpg");

		songImage.gameObject.SetActive(true);

		if(imageFiles.Length != 0)
		{
			WWW imageLoader = new WWW("file://" + imageFiles[0].FullName);
			// This busy-waits on the main thread until the image has loaded.
			while(!imageLoader.isDone)
			{
			}
			if(string.IsNullOrEmpty(imageLoader.error))
			{
				songImage.spriteRenderer.sprite = Sprite.Create(imageLoader.texture, 
				                                         new Rect(0f, 0f, imageLoader.texture.width, imageLoader.texture.height), 
				                                         new Vector2(0.5f, 0.5f));
				Vector3 t = songImageOriginalScale;
				// Scales any image to the footprint a 1753×1008 texture would have at the original
				// scale; an 876-pixel-wide image gets about twice the x scale.
				t.x = songImageOriginalScale.x * (1753f / imageLoader.texture.width);
				t.y = songImageOriginalScale.y * (1008f / imageLoader.texture.height);
				songImage.transform.localScale = t;
			}
		}
		else
		{
			songImage.transform.localScale = songImageOriginalScale;
			songImage.spriteRenderer.sprite = noImage;
		}

		songImage.move(GameConfig.MOVE_STATE.FADE_IN);
	}
	
	public void selectASong(SongInformation songInfo, int songListBoxID)
	{
		this.songInfo = songInfo;

		upBanner.move(GameConfig.MOVE_STATE.TO_THE_TOP);
		buttomBanner.move(GameConfig.MOVE_STATE.TO_THE_BOTTOM);
		scrathcher.move(GameConfig.MOVE_STATE.FADE_OUT_TO_RIGHT);

		for(int i=0; i<songListBoxes.Length; i++)
		{
			// Colliders stay off until backToSongList, so no box can be clicked mid-transition.
			songListBoxes[i].collider2D.enabled = false;
			if(i == songListBoxID)
			{
				songListBoxes[i].move(GameConfig.MOVE_STATE.TO_THE_TOP);
			}
			else
			{
				songListBoxes[i].move(GameConfig.MOVE_STATE.FADE_OUT_TO_LEFT);
			}			
		}
		// Kept so backToSongList brings the same box down from the top.
		boxIDSelected = songListBoxID;
		menuButton.gameObject.SetActive(false);
		homeButton.gameObject.SetActive(false);
		updateSongClip = true;
	}

	public void backToSongList()
	{
		upBanner.move(GameConfig.MOVE_STATE.FROM_THE_TOP);
		buttomBanner.move(GameConfig.MOVE_STATE.FROM_THE_BOTTOM);
		scrathcher.move(GameConfig.MOVE_STATE.FADE_IN_FROM_RIGHT);

		for(int i=0; i<songListBoxes.Length; i++)
		{
			songListBoxes[i].collider2D.enabled = true;
			if(i == boxIDSelected)
			{
				songListBoxes[i].move(GameConfig.MOVE_STATE.FROM_THE_TOP);
			}
			else
			{
				songListBoxes[i].move(GameConfig.MOVE_STATE.FADE_IN_FROM_LEFT);
			}			
		}
		menuButton.gameObject.SetActive(true);
		homeButton.gameObject.SetActive(true);
		backButton.gameObject.SetActive(false);

		songImage.move(GameConfig.MOVE_STATE.FADE_OUT);
		blackMask.gameObject.SetActive(false);
		line.gameObject.SetActive(false);
		easyScore.gameObject.SetActive(false);
		hardScore.gameObject.SetActive(false);
		easyDifficultyBox.gameObject.SetActive(false);
		hardDifficultyBox.gameObject.SetActive(false);
	}

	public void startGamePlay(int difficulty)
	{		
		GamePlaySongInfo.Instance.songInfo = songInfo;
		GamePlaySongInfo.Instance.difficultySelected = difficulty;
		// This makes Start restore this song when the selection scene loads again.
		GamePlaySongInfo.Instance.firstAssign = false;
		GamePlaySongInfo.Instance.audioClip = musicPlayer.clip;
		GamePlaySongInfo.Instance.songImage = songImage.spriteRenderer.sprite;
		switch(GamePlaySongInfo.Instance.gameMode)
		{
		case GameConfig.GameMode.SINGLE:
				Application.LoadLevel("GamePlay");
				break;
		case GameConfig.GameMode.BATTLE:
				Application.LoadLevel("BattleMode");
				break;
		}
	}
}
