/*
 * Swells a sprite and raises its alpha for a few fixed steps after pumpingUp picks an image, then
 * shrinks and fades it back by the same number of steps.
 */
using UnityEngine;

public class SpritePumping : MonoBehaviour {

	public Sprite[] sprites;
	public int pumpUpFrames = 5;
	public float spriteScaleFactor = 0.1f;
	public float colorAlphaFactor = 0.1f;
	public float initialAlpha = 0.5f;

	private SpriteRenderer spriteRenderer;
	private Color spriteColor;
	private int counter;
	private bool pumpUpNow;

	// Use this for initialization
	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
		spriteColor = spriteRenderer.material.color;
		spriteColor.a = initialAlpha;
		spriteRenderer.material.color = spriteColor;
	}

	/// <summary>
	/// Start must have run first, and index must fall within sprites.
	/// </summary>
	public void pumpingUp (int index = 0) {
		spriteRenderer.sprite = sprites [index];
		pumpUpNow = true;
	}
	
	void FixedUpdate () {
		if(pumpUpNow) {
			// Each grow step raises counter and each shrink step lowers it, so the scale is always
			// off by counter times spriteScaleFactor and returns to where it began; with
			// pumpUpFrames 5 it grows six steps, counter 1 to 6.
			counter++;	
			if(counter > pumpUpFrames) {
				pumpUpNow = false;
			}
			spriteRenderer.transform.localScale += new Vector3(spriteScaleFactor, spriteScaleFactor, 0.0f);
			if(spriteColor.a < 1.0f) {
				spriteColor.a += colorAlphaFactor;
				spriteRenderer.material.color = spriteColor;
			}
		}
		else if(counter != 0 && !pumpUpNow) {
			counter--;
			spriteRenderer.transform.localScale -= new Vector3(spriteScaleFactor, spriteScaleFactor, 0.0f);
			if(spriteColor.a > initialAlpha) {
				spriteColor.a -= colorAlphaFactor;
				spriteRenderer.material.color = spriteColor;
			}
		}
	}
}
