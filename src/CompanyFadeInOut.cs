/*
 * Shows a splash sprite that starts transparent, fades in, holds, fades out, then loads the
 * Download scene, all timed by counting fixed-update ticks.
 */
using UnityEngine;

public class CompanyFadeInOut : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private Color color;
	private int index = 0;

	// Use this for initialization
	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
		color = spriteRenderer.material.color;
		color.a = 0;
		spriteRenderer.material.color = color;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Ticks 1–39 fade in, 40–80 hold, 81 onward fade out, and loading starts once the count
		// passes 120.
		index++;
		if(index < 40)
		{
			if(color.a < 1)
			{
				color.a += 0.08f;
			}
		}
		else if(index > 80)
		{
			if(color.a > 0)
			{
				color.a -= 0.08f;
			}
		}
		spriteRenderer.material.color = color;
		if(index > 120)
		{
			Application.LoadLevel("Download");
		}
	}
}
