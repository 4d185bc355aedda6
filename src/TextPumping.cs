/*
 * Briefly enlarges a Text and raises its alpha after pumpingUp, then shrinks it back step by step.
 * With pumpUpFrames 5 the counter climbs to 6, giving six growth steps and then six shrink steps,
 * so the font size returns to where it began. Alpha climbs toward 1 and falls back to
 * initialAlpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPumping : MonoBehaviour {

	public Text targetText;
	public int pumpUpFrames = 5;
	public int characterSizeFactor = 1;
	public float colorAlphaFactor = 0.05f;
	public float initialAlpha = 0.8f;

	Color textColor;
	int counter;
	bool pumpUpNow;

	void Start () {
		textColor = targetText.color;
		textColor.a = initialAlpha;

		targetText.color = textColor;
	}

	public void pumpingUp()
	{
		pumpUpNow = true;
	}

	void FixedUpdate () {

		if(pumpUpNow)
		{
			counter++;
			if(counter > pumpUpFrames)
				pumpUpNow = false;

			targetText.fontSize += characterSizeFactor;

			if(textColor.a < 1)
			{
				textColor.a += colorAlphaFactor;
				targetText.color = textColor;
			}
		}
		else if(counter != 0 && pumpUpNow == false)
		{
			counter--;
			targetText.fontSize -= characterSizeFactor;

			if(textColor.a > initialAlpha)
			{
				textColor.a -= colorAlphaFactor;
				targetText.color = textColor;
			}
		}


	}
}
