/*
 * Animates a note afterimage. setAliasType picks the sprite and tint, shrinks the sprite by
 * rotatingFrames steps of scaleFactor, and sets per-step turn and colour rates. FixedUpdate then
 * turns it a quarter turn clockwise while it grows back to its starting size and its colour slides
 * to white. After that it keeps spinning at degreePerFrameAtHold and deactivates once its step
 * count reaches totalFrames.
 */
using UnityEngine;

public class NoteAlias : MonoBehaviour
{
	public Sprite clickNote;
	public Sprite holdNote;
	public Sprite nodeNote;
	
	public SpriteRenderer spriteRenderer;
	private float degreePerFrame;
	private float degreePerFrameAtHold;
	private int rotatingFrames;
	private int totalFrames;
	private int index;

	private Color color;
	private Vector3 scaleFactor= new Vector3( 0.012f, 0.012f, 0 );
	private int scaleAmount;
	private Color colorFactor;

	private bool needFadeAway;

	void Start()
	{
		index = 0;
	}

	public void setAliasType( 
		GameConfig.NoteTypes note, 
		int rotatingFrames, 
		int totalFrames, 
		Vector3 scaleFactor,
		bool needFadeAway = false,
		float degreePerFrameAtHold= 0 )
	{
		// Any other note type keeps the current sprite and the previous colour.
		switch( note )
		{
            case GameConfig.NoteTypes.CLICK:
				spriteRenderer.sprite = clickNote;
				color = GameConfig.colorClickFadeIn;
				break;
			case GameConfig.NoteTypes.HOLD:
				spriteRenderer.sprite = holdNote;
				color = GameConfig.colorHoldFadeIn;
				break;
			case GameConfig.NoteTypes.SLIDE:
				spriteRenderer.sprite = nodeNote;  
				color = GameConfig.colorNodeFadeIn;
				break;
		}

		// Each channel moves an equal share of its gap to 1 per step, so it is white after
		// rotatingFrames steps; a red of 0.4 over 30 steps rises 0.02 per step.
		colorFactor.r = ( 1.0f - color.r ) / rotatingFrames;
		colorFactor.g = ( 1.0f - color.g ) / rotatingFrames;
		colorFactor.b = ( 1.0f - color.b ) / rotatingFrames;

		spriteRenderer.material.color = color;
		spriteRenderer.transform.localScale -= ( scaleFactor * rotatingFrames );
		spriteRenderer.transform.eulerAngles= new Vector3( 0, 0, 0 );

		this.rotatingFrames = rotatingFrames;
		degreePerFrame = 90.0f / rotatingFrames;
		this.degreePerFrameAtHold = degreePerFrameAtHold;
		this.totalFrames = totalFrames;
		this.scaleFactor = scaleFactor;
		this.needFadeAway= needFadeAway;
	}
	void FixedUpdate()
	{
		if( index < rotatingFrames )
		{
			spriteRenderer.transform.Rotate( Vector3.back * degreePerFrame );

			spriteRenderer.transform.localScale += scaleFactor;
			++scaleAmount;

			color.r += colorFactor.r;
			color.g += colorFactor.g;
			color.b += colorFactor.b;

			// Different fade in/out rules among different notes.
			if( needFadeAway )
			{
				// With 30 rotating steps the fade covers indices 11 to 29; alpha drops 0.3 per
				// step and is held at 0.05 rather than going below zero.
				if( index > rotatingFrames - 20 )
				{
					color.a -= 0.3f;
					if( color.a < 0 )
					{
						color.a = 0.05f;
					}
				}
				else
				{
					if( color.a < 1 ) 
					{
						color.a += 0.1f;
					}
				}
			}
			else
			{
				if( color.a < 1 ) 
				{
					color.a += 0.1f;
				}
			}
			spriteRenderer.material.color = color;
		}
		else
		{
			spriteRenderer.transform.Rotate( Vector3.back * degreePerFrameAtHold );
		}

		++index;
		if( index == totalFrames )
		{
			gameObject.SetActive( false );
		}
	}
}
