/*
 * Slides and fades in a UI Text after a delay, then undoes it all when disabled, so the next
 * activation replays the same motion. Start deactivates the object, which runs OnDisable and loads
 * the counters. FixedUpdate waits out the delay, then for totalMovingFrames steps moves the text
 * by movingFactor and raises its alpha.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextAnimate : MonoBehaviour {

	public Text text;
	public GameConfig.MOVE_STATE move_state;
	public int totalDelayingFrames;
	public int totalMovingFrames;
	public float fadeInFactor;
	public float movingFactor;

	int delayingFrames;
	int movingFrames;
	Vector3 movingAmount = Vector3.zero;
	Color color;

	// Use this for initialization
	void Start () {
		color = text.color;
		gameObject.SetActive(false);
	}
	
	void FixedUpdate () {

		delayingFrames--;
		if(delayingFrames > 0)
			return;

		// For example, 20 moving frames at 0.05 move the text 1 unit. States other than the three
		// below only count down.
		if(movingFrames == 0) return;

		switch(move_state)
		{
			case GameConfig.MOVE_STATE.FROM_THE_BOTTOM:
				transform.position += Vector3.up * movingFactor;
				movingAmount += Vector3.up * movingFactor;

				if(color.a < 1)
				{
					color.a += fadeInFactor;
					text.color = color;
				}

				break;

			case GameConfig.MOVE_STATE.FROM_THE_TOP:
				transform.position += Vector3.down * movingFactor;
				movingAmount += Vector3.down * movingFactor;

				if(color.a < 1)
				{
					color.a += fadeInFactor;
					text.color = color;
				}

				break;

			case GameConfig.MOVE_STATE.FADE_IN_FROM_LEFT:
				transform.position += Vector3.right * movingFactor;
				movingAmount += Vector3.right * movingFactor;
				
				if(color.a < 1)
				{
					color.a += fadeInFactor;
					text.color = color;
				}
				
				break;
		}

		movingFrames--;
	}

	void OnDisable()
	{
		// movingAmount holds the total offset, so subtracting it returns the text to its starting
		// position.
		transform.position -= movingAmount;
		movingAmount = Vector3.zero;
		color.a = 0;
		text.color = color;

		delayingFrames = totalDelayingFrames;
		movingFrames = totalMovingFrames;
	}
}
