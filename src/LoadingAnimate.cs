/*
 * Drives a loading sprite through one fixed-tick animation at a time: spinning, fading out and
 * then deactivating, or fading in to opaque.
 */
using UnityEngine;

public class LoadingAnimate : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	
	private GameConfig.MOVE_STATE move_state = GameConfig.MOVE_STATE.NONE;
	private Color color;
	
	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
		color = Color.white;
	}
	
	public void move(GameConfig.MOVE_STATE move_state)
	{
		this.move_state = move_state;
		if(move_state == GameConfig.MOVE_STATE.FADE_IN){
			color.a = 0.0f;
			spriteRenderer.material.color = color;
		}
	}
	
	void FixedUpdate () {
		switch(move_state)
		{
			case GameConfig.MOVE_STATE.NONE:
				return;
			case GameConfig.MOVE_STATE.ROTATE_CW:
				// Ten degrees per tick about the -z axis, which is 360 degrees per second at
				// SongBank's 36 ticks per second.
				transform.Rotate(Vector3.back*10f);
			break;
			
			case GameConfig.MOVE_STATE.FADE_OUT:
				color.a -= 0.05f;
				spriteRenderer.material.color = color;
				// From full opacity this takes about 20 ticks; deactivating then runs OnDisable,
				// which restores opaque white.
				if(color.a<0f)
				{
					move_state = GameConfig.MOVE_STATE.NONE;
					gameObject.SetActive(false);
				}
			break;
			
			case GameConfig.MOVE_STATE.FADE_IN:
				color.a += 0.05f;
				spriteRenderer.material.color = color;
				if(color.a>1f)
				{
					color.a = 1f;
					move_state = GameConfig.MOVE_STATE.NONE;
				}
			break;
			
		}
	}
	
	void OnDisable(){
		color = Color.white;
		spriteRenderer.material.color = color;
	}
}
