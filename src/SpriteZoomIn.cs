/*
 * Shows a sprite that shrinks from an enlarged size back to its recorded original scale over
 * zoomInFrames fixed steps while fading in. setSpriteAndReset swaps the sprite and restarts from
 * the enlarged, transparent state.
 */
using UnityEngine;

public class SpriteZoomIn : MonoBehaviour {

	public Vector3 zoomInFactor;
	public float fadeInFactor;
	public int zoomInFrames;
	public SpriteRenderer spriteRenderer;

	Vector3 originalScale;
	Color color;

	int index;

	void Start () {
		originalScale = spriteRenderer.transform.localScale;
		spriteRenderer.transform.localScale += zoomInFactor * zoomInFrames;
		color = spriteRenderer.material.color;
		color.a = 0;
		spriteRenderer.material.color = color;

		gameObject.SetActive(false);
	}

	public void setSprite(Sprite sprite)
	{
		spriteRenderer.sprite = sprite;
	}

	public void setSpriteAndReset(Sprite sprite)
	{
		spriteRenderer.sprite = sprite;

		// Adding the difference restores the scale recorded in Start. For example, a factor of
		// (0.1, 0.1, 0) with 48 frames then starts the sprite 4.8 larger in x and y.
		spriteRenderer.transform.localScale += originalScale - spriteRenderer.transform.localScale;
		spriteRenderer.transform.localScale += zoomInFactor * zoomInFrames;
		color.a = 0;
		spriteRenderer.material.color = color;

		index = 0;
	}
	
	void FixedUpdate () {

		if(index != zoomInFrames)
		{
			spriteRenderer.transform.localScale -= zoomInFactor;
			index++;
		}

		if(color.a < 1)
		{
			color.a += fadeInFactor;
			spriteRenderer.material.color = color;
		}
	}
}
