/*
 * A difficulty panel that slides and fades into view, then on a click pulses and starts gameplay
 * at its difficulty. Start deactivates the object, so OnDisable seeds the counters before the
 * first entrance. Each activation waits totalDelayingFrames fixed ticks, then runs
 * totalMovingFrames ticks of the inspector-set move_state and enables the collider. A click
 * switches to PUMP. PUMP's last tick starts the scene fade and arms a timer that Update counts
 * down before calling startGamePlay.
 */
using UnityEngine;

public class DifficultyBox : MonoBehaviour {
	
	public GameConfig.Difficulty difficulty;
	public GameConfig.MOVE_STATE move_state;
	public int totalDelayingFrames;
	public int totalMovingFrames;
	public float fadeInFactor;
	public float movingFactor;
	
	public SceneFadeInOut sceneFadeInOut;
	
	private int difficultyID;
	private int delayingFrames;
	private int movingFrames;
	/// <summary>
	/// Sum of every slide step, so OnDisable can put the panel back at its start before the next
	/// entrance.
	/// </summary>
	private Vector3 movingAmount = Vector3.zero;
	private SpriteRenderer spriteRendrer;
	private Color color;
	private float timeToDelay;
	private bool waitForEndScene = false;
	// Use this for initialization
	void Start () {
		//If we need to pre-calculate initial starting value for some variables, we can do it here.
		switch(difficulty)
		{
			case GameConfig.Difficulty.EASY:
				difficultyID = 0;
			break;
			
			case GameConfig.Difficulty.NORMAL:
				difficultyID = 1;
			break;
			
			case GameConfig.Difficulty.HARD:
				difficultyID = 2;
			break;
		}
		
		spriteRendrer = renderer as SpriteRenderer;
		color = spriteRendrer.material.color;
		// Deactivating here runs OnDisable, which hides the sprite and loads the delay and move
		// counts for the first entrance.
		gameObject.SetActive(false);
	}

	//Function to trigger the move
	public void move(GameConfig.MOVE_STATE move_state){
		this.move_state = move_state;
		// PUMP takes ten ticks: at counts 10 to 6 the scale grows by 5 on x and y, at 5 to 1 it
		// shrinks by the same, ending at its starting size.
		movingFrames = 10;
	}
	
	void Update()
	{
		if(!waitForEndScene)return;
		
		timeToDelay -= Time.deltaTime;
		if(timeToDelay < 0f)
		{
			waitForEndScene = false;
			SongProfileHandler.profileHandler.startGamePlay(difficultyID);
		}
		
	}
	
	void FixedUpdate () {
		//For constant move, do the move action here.
		delayingFrames--;
		if(delayingFrames>0) return;
		
		if(movingFrames==0) return;
		
		switch(move_state)
		{
			case GameConfig.MOVE_STATE.FROM_THE_BOTTOM:
				transform.position += Vector3.up*movingFactor;
				movingAmount += Vector3.up*movingFactor;
				if(color.a<1f){
					color.a += fadeInFactor;
					spriteRendrer.material.color = color;
				}
			break;
			
			case GameConfig.MOVE_STATE.FROM_THE_TOP:
				transform.position += Vector3.down*movingFactor;
				movingAmount += Vector3.down*movingFactor;

				if(color.a<1f){
					color.a += fadeInFactor;
					spriteRendrer.material.color = color;
				}
			break;
			
			case GameConfig.MOVE_STATE.PUMP:
				if(movingFrames > 5)
				{
					transform.localScale += new Vector3(5f, 5f, 0f);
				}else{
					transform.localScale -= new Vector3(5f, 5f, 0f);
				}
				
				if(movingFrames == 1)
				{
					sceneFadeInOut.gameObject.SetActive(true);
					sceneFadeInOut.EndScene();
					// Inside FixedUpdate, Time.deltaTime gives the fixed step, so with SongBank's
					// 1/36 s step the wait is 30/36, about 0.83 s.
					timeToDelay = Time.deltaTime*30f;
					waitForEndScene = true;
				}
			break;
		}
		
		movingFrames--;
		
		// After PUMP, waitForEndScene is set, so the collider stays off and no second click
		// registers.
		if(movingFrames==0 && !waitForEndScene)
		{
			collider2D.enabled = true;
		}
	}

	void OnDisable(){
		transform.position -= movingAmount;
		movingAmount = Vector3.zero;
		color.a = 0f;
		spriteRendrer.material.color = color;
		delayingFrames = totalDelayingFrames;
		movingFrames = totalMovingFrames;
		collider2D.enabled = false;
		
	}
	
	void OnClicked()
	{
		SoundEffects.Instance.playSoundEffect(SoundEffects.SOUND_EFFECTS.YES_SELECT);
		collider2D.enabled = false;
		move(GameConfig.MOVE_STATE.PUMP);
	}
}
