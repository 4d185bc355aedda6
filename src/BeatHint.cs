/*
 * Pulses its sprite in fixed steps: for five steps it loses 0.1 alpha and grows by 2 in x and y,
 * for the next five it reverses both, and then it idles until step 23. reset restores full alpha
 * and replays the pulse.
 */
using UnityEngine;

public class BeatHint : MonoBehaviour {

	SpriteRenderer spriteRenderer;

	int index;
	Color color;

	// Use this for initialization
	void Start () {
		spriteRenderer = gameObject.renderer as SpriteRenderer;
		color = spriteRenderer.material.color;
	}
	
	void FixedUpdate () {
		if(index == 23)
			return;

		if(index < 5)
		{
			color.a -= 0.1f;
			spriteRenderer.transform.localScale += new Vector3(2, 2, 0);
			spriteRenderer.material.color = color;
		}
		else if(index > 4 && index < 10)
		{
			color.a += 0.1f;
			spriteRenderer.transform.localScale -= new Vector3(2, 2, 0);
			spriteRenderer.material.color = color;
		}

		index++;
	}

	public void reset()
	{
		color.a = 1;
		spriteRenderer.material.color = color;
		index = 0;
	}
}
