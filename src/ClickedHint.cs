/*
 * Plays a looping pulse on a hint sprite, 20 fixed steps per cycle: a clap on the first step, 11
 * steps of steady growth, then 9 steps of slowing growth while it fades. Each cycle undoes its
 * growth and restarts until setInactive or setDestoryItself asks for one last cycle, which spawns
 * two ClickedHintAlias echoes and then disables or destroys the object.
 */
using UnityEngine;

public class ClickedHint : MonoBehaviour
{
	public ClickedHintAlias clickedHintAliasMother;
	public SoundEffects soundEffect;

	public bool playSoundEffect= true;

	private SpriteRenderer spriteRenderer;
	private Color color;
	private int index= 0;
	private Vector3 scaleFactor= new Vector3( 0.08f, 0.08f, 0 );
	private float scaleAmount= 0;
	private float slowDownFactor= 1.0f;

	private bool selfInactive= false;
	private bool selfDestory= false;

	private ClickedHintAlias alias;

	void Awake()
    {
        spriteRenderer = renderer as SpriteRenderer;
        color = spriteRenderer.material.color;
		gameObject.SetActive( false );
    }

	void FixedUpdate()
	{
		if( 0 == index && playSoundEffect )
		{
			soundEffect.playSoundEffect( SoundEffects.SOUND_EFFECTS.TEMPO_CLAP );
		}

		if( selfInactive )
		{
			// Instantiate a alias to fade out.
			if( 2 == index || 7 == index )
			{
				// Echoes are spawned only in the final cycle, at steps 2 and 7, as siblings rather
				// than children of this object.
				alias = Instantiate( clickedHintAliasMother, transform.position, transform.rotation ) as ClickedHintAlias;
				alias.transform.parent = gameObject.transform.parent;
				alias.transform.localScale = new Vector3( 0.6f, 0.6f, 1.0f );
				alias.isAlias = true;
			}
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
			// scaleAmount counts growth in units of scaleFactor: 11 + 0.8 + 0.64 + … + 0.8⁹ ≈
			// 14.46 after a full cycle, which reset subtracts to restore the starting size.
			scaleAmount += slowDownFactor;

			color.a -= 0.2f;
			spriteRenderer.material.color = color;
		}
		++index;

		if( 20 == index )
		{
			if( selfInactive )
			{
				gameObject.SetActive( false );
			}
			else 
			{
				reset();
			}
		}
	}

	public void setInactive()
	{
		reset();

		selfInactive = true;
	}

	public void setDestoryItself()
	{
		reset();

		selfInactive = true;
		selfDestory = true;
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

	void OnDisable()
	{
		if( selfDestory )
		{
			Destroy( gameObject );
		}

		reset();
		selfInactive = false;	
	}
}
