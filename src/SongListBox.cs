/*
 * One entry in a circular, scrollable song list. Each box places itself from its listBoxID,
 * follows mouse drags or the first touch, and keeps coasting with shrinking steps after release.
 * Its x follows a cosine arc of its y. When it passes the top or bottom bound it jumps to the
 * other end and takes the song next to its neighbour, lastListBox or nextListBox, so the ring
 * keeps showing consecutive songs. A click hands the song to SongProfileHandler, whose move()
 * calls drive a 20-tick curtain animation that blocks scrolling while the box is away.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongListBox : MonoBehaviour {

	public Sprite[] listBoxImages; //0 stands for G, 1 stands for R
	public Sprite[] easyLevelIcons_G;
	public Sprite[] hardLevelIcons_G;
	public Sprite[] easyLevelIcons_R;
	public Sprite[] hardLevelIcons_R;
	public SpriteRenderer easyLevelIcon;
	public SpriteRenderer hardLevelIcon;
	public Text songTitle;
	public Text songAritst;
	public Text songBPM_Buration;
	
	public int listBoxID;
	public int numOfListBox;
	public SongListBox lastListBox;
	public SongListBox nextListBox;
	private GameConfig.MOVE_STATE move_state = GameConfig.MOVE_STATE.NONE;
	private SpriteRenderer spriteRenderer;
	private SongInformation songInfo;
	public int songID;
	
	private bool keepSliding;
	private Vector2 currentMousePos;
	private Vector3 lastWorldMousePos;
	private Vector3 currentWorldMousePos;
	private Vector2 deltaWorldMousePosY;
	private Vector2 maxWorldPos;
	private Vector2 unitWorldPosY;
	private Vector2 beyondPosY;
	private Vector2 lowerBoundPosY;
	private Vector2 upperBoundPosY;
	private Vector2 rangeBoundPosY;
	private int slidingFrames = 0;
	private bool isTouchingDevice;

	private int movingFrames = 0; // use in fading
	private Color color;
	private Color textColor;
	private bool blockTouchInput = false;
	private Vector3 movingFactor;

	// Use this for initialization
	void Awake () {		
		// Platforms not listed keep the default false and read the mouse.
		switch(Application.platform)
		{
			case RuntimePlatform.WindowsPlayer:		
			case RuntimePlatform.WindowsEditor:		
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXEditor:
				isTouchingDevice = false;
				break;
			case RuntimePlatform.Android:
				isTouchingDevice = true;
				break;
		}
	}

	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
		color = spriteRenderer.material.color;
		textColor = songTitle.color;

		// Even IDs use sprite 0 and odd IDs sprite 1; updateSongInfo picks the G or R icon sets by
		// the same parity.
		if(listBoxID % 2 == 0)
		{
			spriteRenderer.sprite = listBoxImages[0];
		}
		else
		{
			spriteRenderer.sprite = listBoxImages[1];
		}

		// unitWorldPosY is a third of the world-space top edge. With 8 boxes and a unit of 1, the
		// bounds are -5 and 5, the range is 8, and box k starts at y = 4 - k, so IDs 0 to 7 sit at
		// 4 down to -3.
		maxWorldPos = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight)); 
		unitWorldPosY = new Vector2(0, maxWorldPos.y / 3);
		lowerBoundPosY = new Vector2(0, unitWorldPosY.y * (-1 * numOfListBox / 2 - 1));
		upperBoundPosY = new Vector2(0, unitWorldPosY.y * (numOfListBox / 2 + 1));
		rangeBoundPosY = new Vector2(0, unitWorldPosY.y * numOfListBox);
		updatePosition( new Vector3(0f, unitWorldPosY.y * (listBoxID * (-1) + numOfListBox / 2)) );

		// Initial songs repeat when there are more boxes than songs, e.g. box 5 with 3 songs shows
		// song 2.
		songID = listBoxID % SongBank.songBank.getNumOfSong();
		updateSongInfo(songID);
	}
	
	// Update is called once per frame
	void Update () {

		// Set while the curtain animation is leaving, so the list cannot scroll underneath it.
		if(blockTouchInput)
		{
			return;
		}
		// Coasting reuses the last drag delta divided by 1.2 each frame, e.g. 0.6, 0.5, about
		// 0.42. It also runs while a drag continues. The frame the counter hits zero skips input
		// entirely.
		if(keepSliding)
		{
			slidingFrames--;
			if(slidingFrames == 0)
			{
				keepSliding = false;
				return;
			}
			else
			{
				updatePosition(deltaWorldMousePosY);
				deltaWorldMousePosY.y /= 1.2f;
			}
		}		

		if(!isTouchingDevice)
		{
			// A press only records the start point. While held, each frame moves by the y change
			// since the previous frame and restarts the 20-frame coast.
			if(Input.GetMouseButtonDown(0))
			{
				currentMousePos = Input.mousePosition;
				lastWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos);
			}
			else if(Input.GetMouseButton(0))
			{
				currentMousePos = Input.mousePosition;
				currentWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos); 
				deltaWorldMousePosY = new Vector2(0, currentWorldMousePos.y - lastWorldMousePos.y);
				updatePosition(deltaWorldMousePosY);
				keepSliding = true;
				slidingFrames = 20;
				lastWorldMousePos = currentWorldMousePos;
			}
		}
		else
		{
			if(isTouchingDevice && Input.touchCount > 0)
			{
				// Only the first touch counts, and only its Began and Moved phases act; stationary
				// or ended touches leave the box to coast.
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					currentMousePos = Input.GetTouch(0).position;
					lastWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos);
				}
				else if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					currentMousePos = Input.GetTouch(0).position;
					currentWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos); 
					deltaWorldMousePosY = new Vector2(0, currentWorldMousePos.y - lastWorldMousePos.y);
					updatePosition(deltaWorldMousePosY);
					keepSliding = true;
					slidingFrames = 20;
					lastWorldMousePos = currentWorldMousePos;
				}	
			}
		}
	}

	private void updatePosition(Vector3 deltaPosition)
	{
		// The order matters: x is derived from the new y before the bound check, and the wrap
		// recomputes x again after moving.
		spriteRenderer.transform.position += deltaPosition;
		updateXPosition();
		checkBoundary();
	}

	private void updateXPosition()
	{
        // x = 0.15·maxX − 0.2·maxX·cos(y/upper·π/2), so at y = 0 the box sits at −0.05·maxX and at
        // y = ±upper at 0.15·maxX, bending the list into an arc.
        spriteRenderer.transform.position = new Vector3(maxWorldPos.x * 0.15f - (maxWorldPos.x * 0.2f) * Mathf.Cos(spriteRenderer.transform.position.y / upperBoundPosY.y * Mathf.PI / 2), 
		                                         spriteRenderer.transform.position.y);
		// Only the local z is reset, keeping boxes flat in their parent's plane.
		spriteRenderer.transform.localPosition = new Vector3(spriteRenderer.transform.localPosition.x, spriteRenderer.transform.localPosition.y, 0);
	}

	private void checkBoundary()
	{
		if(spriteRenderer.transform.position.y < lowerBoundPosY.y)
		{
			// With bounds ±5, unit 1 and range 8, a box at y = -5.3 has beyond 0.3 and moves to 5
			// − 1 − 0.3 = 3.7. The modulo keeps a large overshoot within one range.
			beyondPosY = new Vector2(0, (lowerBoundPosY.y - spriteRenderer.transform.position.y) % rangeBoundPosY.y);
			spriteRenderer.transform.position = new Vector2(spriteRenderer.transform.position.x, upperBoundPosY.y - unitWorldPosY.y - beyondPosY.y);
			updateXPosition();
			updateToLastSong();
		}
		else if(spriteRenderer.transform.position.y > upperBoundPosY.y)
		{
			// Mirror case: y = 5.3 moves to -5 + 1 + 0.3 = -3.7.
			beyondPosY = new Vector2(0, (spriteRenderer.transform.position.y - upperBoundPosY.y) % rangeBoundPosY.y);
			spriteRenderer.transform.position = new Vector2(spriteRenderer.transform.position.x, lowerBoundPosY.y + unitWorldPosY.y + beyondPosY.y);
			updateXPosition();
			updateToNextSong();
		}
	}

	private void updateSongInfo(int songIndex)
	{
		songInfo = SongBank.songBank.getSong(songIndex);
		songTitle.text = songInfo.songProfile.songName;
		songAritst.text = songInfo.songProfile.artist;
		// Duration is split into minutes and zero-padded seconds, e.g. 185 becomes "3m05s".
		songBPM_Buration.text = "BPM: " + songInfo.songProfile.songBPM  + 
			                    "\tDuration: " + (songInfo.songProfile.duration / 60).ToString() + "m" + 
			                    (songInfo.songProfile.duration % 60).ToString("D2") + "s";
		if(listBoxID % 2 == 0)
		{
			updateLevelIcon(easyLevelIcon, easyLevelIcons_G, songInfo.songProfile.easyLevel);
			updateLevelIcon(hardLevelIcon, hardLevelIcons_G, songInfo.songProfile.hardLevel);
		}
		else
		{
			updateLevelIcon(easyLevelIcon, easyLevelIcons_R, songInfo.songProfile.easyLevel);
			updateLevelIcon(hardLevelIcon, hardLevelIcons_R, songInfo.songProfile.hardLevel);
		}
	}

	private void updateLevelIcon(SpriteRenderer targetRenderer, Sprite[] gradeIcons, int level)
	{
		// Levels are 1-based, so level 1 selects index 0.
		targetRenderer.sprite = gradeIcons[level - 1];
	}

	private void updateRankIcon(SpriteRenderer targetRenderer, Sprite[] gradeIcons, float score_Percent)
	{
		// The fraction is scaled to a percent: exactly 100 gives index 0, at least 95 gives 1, 90
		// gives 2, 80 gives 3, 60 gives 4, and anything lower gives 5. For example, 0.93 becomes
		// 93 and picks index 2.
		score_Percent *= 100;
		if(score_Percent == 100)
		{
			targetRenderer.sprite = gradeIcons[0];
		}
		else if(score_Percent > 95 || score_Percent == 95)
		{
			targetRenderer.sprite = gradeIcons[1];
		}
		else if(score_Percent > 90 || score_Percent == 90)
		{
			targetRenderer.sprite = gradeIcons[2];
		}
		else if(score_Percent > 80 || score_Percent == 80)
		{
			targetRenderer.sprite = gradeIcons[3];
		}
		else if(score_Percent > 60 || score_Percent == 60)
		{
			targetRenderer.sprite = gradeIcons[4];
		}
		else
		{
			targetRenderer.sprite = gradeIcons[5];
		}
	}

	void updateToNextSong()
	{
		// A box wrapping to the bottom follows lastListBox; with 10 songs, a neighbour on song 9
		// makes this box song 0.
		songID = lastListBox.songID + 1;
		if(songID == SongBank.songBank.getNumOfSong())
		{
			songID = 0;
		}
		updateSongInfo(songID);
		SoundEffects.Instance.playSoundEffect(SoundEffects.SOUND_EFFECTS.MENU_TICKING);
	}

	void updateToLastSong()
	{
		// A box wrapping to the top precedes nextListBox; a neighbour on song 0 makes this box the
		// last song.
		songID = nextListBox.songID - 1;
		if(songID < 0)
		{
			songID = SongBank.songBank.getNumOfSong() - 1;
		}
		updateSongInfo(songID);
		SoundEffects.Instance.playSoundEffect(SoundEffects.SOUND_EFFECTS.MENU_TICKING);
	}

	void OnClicked()
	{
		SoundEffects.Instance.playSoundEffect(SoundEffects.SOUND_EFFECTS.BUTTOM_SELECT);
		// The box ID tells the handler which box rises and which fade away.
		SongProfileHandler.profileHandler.selectASong(songInfo, listBoxID);
	}

	//==================================== Curtain move ============================================
	public void move(GameConfig.MOVE_STATE move_state)
	{
		// Every motion lasts 20 ticks. FADE_OUT_TO_LEFT and TO_THE_TOP compute a step toward (1.5,
		// 4.3). FROM_THE_TOP reuses that stored step in reverse, returning the box to where it
		// started.
		movingFrames = 20;
		this.move_state = move_state;
		switch(move_state)
		{
		case GameConfig.MOVE_STATE.FADE_OUT_TO_LEFT:
		case GameConfig.MOVE_STATE.TO_THE_TOP:
			movingFactor = (new Vector3(1.5f, 4.3f, transform.position.z) - transform.position) / movingFrames;
			blockTouchInput = true;
			break;
		}
	}

	void FixedUpdate () {
		switch(move_state)
		{
		case GameConfig.MOVE_STATE.NONE:
			return;
		case GameConfig.MOVE_STATE.FADE_OUT_TO_LEFT:
			// Over 20 ticks alpha falls by 2.0 and x by 4. FADE_IN_FROM_LEFT adds the same
			// amounts, so an out-then-in pair restores the original colour and position.
			color.a -= 0.1f;
			textColor.a -= 0.1f;
			spriteRenderer.material.color = hardLevelIcon.material.color = easyLevelIcon.material.color = color;
			songTitle.color = songBPM_Buration.color = songAritst.color = textColor;
			transform.position += Vector3.left * 0.2f;
			break;
		case GameConfig.MOVE_STATE.FADE_IN_FROM_LEFT:
			color.a += 0.1f;
			textColor.a += 0.1f;
			spriteRenderer.material.color = hardLevelIcon.material.color = easyLevelIcon.material.color = color;
			songTitle.color = songBPM_Buration.color = songAritst.color = textColor;
			transform.position += Vector3.right * 0.2f;
			break;
		case GameConfig.MOVE_STATE.TO_THE_TOP:
			transform.position +=  movingFactor;
			break;
		case GameConfig.MOVE_STATE.FROM_THE_TOP:
			transform.position -=  movingFactor;
			break;
		}
		movingFrames--;
		if(movingFrames == 0)
		{
			// Only the returning motions re-enable scrolling; after leaving, input stays blocked.
			if(move_state == GameConfig.MOVE_STATE.FADE_IN_FROM_LEFT || move_state == GameConfig.MOVE_STATE.FROM_THE_TOP)
			{
				blockTouchInput = false;
			}
			move_state = GameConfig.MOVE_STATE.NONE; // Curtain motion end
		}
	}
}
