/*
 * Runs the same 20-step grow-and-fade pulse as ClickedHint once and then destroys itself. Only
 * copies whose isAlias was set animate; ClickedHint sets it on each echo it spawns, and an
 * instance left with isAlias false stays idle.
 */
using UnityEngine;

public class ClickedHintAlias : MonoBehaviour
{
	public bool isAlias= false;

	private SpriteRenderer spriteRenderer;
	private Color color;
	private int index= 0;
	private Vector3 scaleFactor= new Vector3( 0.08f, 0.08f, 0 );
	private float scaleAmount= 0;
	private float slowDownFactor= 1.0f;
	
	void Start()
    {
        spriteRenderer = renderer as SpriteRenderer;
        color = spriteRenderer.material.color;

		// Forces full alpha and zero rotation before the first fixed step; scaleAmount is still 0,
		// so the scale is untouched.
		reset();
    }

	void FixedUpdate()
	{
		if( !isAlias )
		{
			return;
		}

		if( index < 11 )
		{
			spriteRenderer.transform.localScale += scaleFactor;
			++scaleAmount;
		}
		else
		{
			slowDownFactor *= 0.8f;
			spriteRenderer.transform.localScale += ( scaleFactor * slowDownFactor );
			scaleAmount += slowDownFactor;

			color.a -= 0.2f;
			spriteRenderer.material.color = color;
		}
		++index;
		
		if( 20 == index )
		{
			Destroy( gameObject );
		}
	}
	
	private void reset()
	{
		color.a = 1.0f;
		spriteRenderer.material.color = color;
		spriteRenderer.transform.localScale -= ( scaleFactor * scaleAmount );
		spriteRenderer.transform.eulerAngles= new Vector3( 0, 0, 0 );
		scaleAmount = 0;
		index = 0;
		slowDownFactor = 1.0f;
	}
}
