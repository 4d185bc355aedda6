/*
 * Fills or empties a UI Image after a frame delay. move picks the direction, sets the starting
 * fill and restarts the delay. FixedUpdate then changes the fill each step: fast then slow when
 * filling, slow then fast when emptying.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineFadeInOut : MonoBehaviour {

	public Image lineImage;
	public int totalDelayingFrames;

	int delayingFrames;
	GameConfig.MOVE_STATE move_state = GameConfig.MOVE_STATE.NONE;

	void Start () {
		delayingFrames = totalDelayingFrames;
		gameObject.SetActive(false);
	}

	public void move(GameConfig.MOVE_STATE move_state)
	{
		this.move_state = move_state;

		switch(move_state)
		{
			case GameConfig.MOVE_STATE.FADE_IN:
				lineImage.fillAmount = 0.0f;
				break;

			case GameConfig.MOVE_STATE.FADE_OUT:
				lineImage.fillAmount = 1.0f;
				break;
		}

		delayingFrames = totalDelayingFrames;
	}

	void FixedUpdate () {

		delayingFrames--;
		if(delayingFrames > 0) return;

		// Filling stops once the fill is exactly 1. Starting from 0, that takes about 16 steps of
		// 0.05 and then about 10 of 0.02.
		if(move_state == GameConfig.MOVE_STATE.FADE_IN && lineImage.fillAmount == 1.0f) return;

		switch(move_state)
		{
			case GameConfig.MOVE_STATE.FADE_IN:
				if(lineImage.fillAmount < 0.8f)
					lineImage.fillAmount += 0.05f;
				else
					lineImage.fillAmount += 0.02f;
				break;

			case GameConfig.MOVE_STATE.FADE_OUT:
				if(lineImage.fillAmount > 0.2f)
					lineImage.fillAmount -= 0.02f;
				else
					lineImage.fillAmount -= 0.05f;
				break;
		}
	}
}
