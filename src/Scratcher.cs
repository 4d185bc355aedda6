/*
 * Turns vertical pointer drags into rotation of the sprite, with a coasting spin after release,
 * and separately runs short fade-and-slide moves. Update reads the mouse on non-Android platforms
 * and the first touch on Android. It converts each frame's pointer movement to world space and
 * rotates by it. FixedUpdate plays the ten-tick fades started by move.
 */
using UnityEngine;

public class Scratcher : MonoBehaviour {

	private bool isTouchingDevice;
	
	private bool keepSliding = false;
	private int slidingFrames = 0;
	
	private Vector3 deltaWorldMousePosY;
	
	private Vector3 currentMousePos;
	private Vector3 currentWorldMousePos;
	private Vector3 lastWorldMousePos;
	
	private int movingFrames;
	
	private GameConfig.MOVE_STATE move_state = GameConfig.MOVE_STATE.NONE;
	
	private SpriteRenderer spriteRenderer;
	private Color color;
	
	void Awake(){
		// Any platform other than these two keeps the default false and uses mouse input.
		switch(Application.platform)
		{
		case RuntimePlatform.WindowsEditor:
			isTouchingDevice = false;
			break;
		case RuntimePlatform.Android:
			isTouchingDevice = true;
			break;
		}
		
		spriteRenderer = renderer as SpriteRenderer;
		color = spriteRenderer.material.color;
	}

	// Update is called once per frame
	void Update () {
		//Handle the shifting effect.
		if(keepSliding)
		{
			slidingFrames--;
			if(slidingFrames == 0)
			{
				keepSliding = false;
				// The frame that ends the coast returns early and skips input handling for that
				// frame.
				return;
			}
			
			updatePosition(deltaWorldMousePosY);
			// Coast frames reuse the last drag delta, each time divided by 1.2. After release, up
			// to 19 frames apply d, d/1.2, and so on down to d/1.2^18, the last about 4% of d.
			deltaWorldMousePosY.y = deltaWorldMousePosY.y /1.2f;
		}
		
		if(!isTouchingDevice)
		{
			if(Input.GetMouseButtonDown(0))
			{
				currentMousePos = Input.mousePosition;
				lastWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos);
			}
			else if(Input.GetMouseButton(0))
			{
				currentMousePos = Input.mousePosition;
				currentWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos);
				deltaWorldMousePosY = new Vector2(0,currentWorldMousePos.y - lastWorldMousePos.y);
				updatePosition(deltaWorldMousePosY);
				
				keepSliding = true;
				slidingFrames = 20;
				
				lastWorldMousePos = currentWorldMousePos;
			}
		}
		else if(isTouchingDevice && Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				currentMousePos = Input.GetTouch(0).position;
				lastWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos);
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				currentMousePos = Input.GetTouch(0).position;
				currentWorldMousePos = Camera.main.ScreenToWorldPoint(currentMousePos);
				deltaWorldMousePosY = new Vector2(0,currentWorldMousePos.y - lastWorldMousePos.y);
				updatePosition(deltaWorldMousePosY);
				
				keepSliding = true;
				slidingFrames = 20;
				
				lastWorldMousePos = currentWorldMousePos;
			}
		}
	}
	
	void updatePosition(Vector3 deltaPos)
	{
		// The angle is 45 times the sine of the world-space y change; a 0.5 unit drag gives sin
		// 0.5 ≈ 0.48, about 21.6 degrees about the -z axis.
		transform.Rotate(Vector3.back*Mathf.Sin(deltaPos.y)*45f);
	}
	
	public void move(GameConfig.MOVE_STATE move_state)
	{
		movingFrames = 10;
		this.move_state = move_state;
	}
	
	void FixedUpdate(){
		switch(move_state)
		{
			case GameConfig.MOVE_STATE.NONE:
				return;
			case GameConfig.MOVE_STATE.FADE_OUT_TO_RIGHT:
				color.a -= 0.1f;
				transform.position += Vector3.right*0.1f;
				break;
			case GameConfig.MOVE_STATE.FADE_IN_FROM_RIGHT:
				color.a += 0.1f;
				transform.position += Vector3.left*0.1f;
				break;
		}
		// Alpha is written on every tick while a move runs; ten 0.1 steps change alpha by 1 and
		// shift the sprite by 1 unit.
		spriteRenderer.material.color = color;
		
		movingFrames--;
		if(movingFrames == 0)
		{
			move_state = GameConfig.MOVE_STATE.NONE;
		}
		
	}

}
