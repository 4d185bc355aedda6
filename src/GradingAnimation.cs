/*
 * Shows a grade banner that fades in while growing for scaleFrames fixed steps, holds for
 * stayingFrames steps, fades out by fadeFactor per step and then disables itself. Disabling calls
 * reset, which undoes the growth and arms the next pump-up, so each re-enable replays the whole
 * sequence.
 */
using UnityEngine;

public class GradingAnimation : MonoBehaviour
{
	public Sprite[] sprites;

	private SpriteRenderer spriteRenderer;
	private Color color;
	public Vector3 scaleFactor;
	public int scaleFrames;
	public int stayingFrames;
	public float fadeFactor;

	private int stayCounter;
	private int scaleAmount;

	private bool pumpUpNow;

	void Start()
	{
        spriteRenderer = renderer as SpriteRenderer;
		color = spriteRenderer.material.color;

		// Deactivating here fires OnDisable, which arms pumpUpNow for the first showing.
		gameObject.SetActive(false);
	}
	
	void FixedUpdate()
	{
		if( pumpUpNow )
		{
			if( color.a < 1.0f )
			{
				color.a += fadeFactor;
			}

			spriteRenderer.material.color = color;
			spriteRenderer.transform.localScale += scaleFactor;

			++scaleAmount;
			// Growth ends only when the count equals scaleFrames exactly, so scaleFrames must be
			// at least 1.
			if( scaleAmount == scaleFrames )
			{
				pumpUpNow = false;
				stayCounter = stayingFrames;
			}
		}
		else 
		{ 
			if( stayCounter != 0 )
			{
				--stayCounter;
			}
			else
			{
				if( color.a > 0.0f )
				{
					color.a -= fadeFactor;
					spriteRenderer.material.color = color;
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
		}
	}

	public void setGradeText( int ID )
	{
		spriteRenderer.sprite = sprites[ID];
	}

	public void reset()
	{
		spriteRenderer.transform.localScale -= ( scaleFactor * scaleAmount );
		scaleAmount = 0;
		color.a = 0;
		spriteRenderer.material.color = color;
		pumpUpNow = true;
	}

	void OnDisable()
	{
		reset();

		spriteRenderer.sprite = sprites[(int)Grader.gradeLevel.NONE];
	}
}
