/*
 * Runs a short slide-and-fade animation on a sprite. Calling move picks a direction and a fade
 * direction and arms a frame counter. FixedUpdate then steps the position and alpha once per
 * physics tick until the counter runs out and the state returns to NONE.
 */
using UnityEngine;

public class Banner : MonoBehaviour {
	SpriteRenderer spriteRenderer;
	Color color;
	GameConfig.MOVE_STATE move_state = GameConfig.MOVE_STATE.NONE;
	float colorFactor;
	Vector3 movingFactor;
	int movingFrames;

	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
		color = spriteRenderer.material.color;
	}
	
	public void move(GameConfig.MOVE_STATE move_state){
		// Ten steps of 0.08 units and 0.1 alpha give a 0.8-unit slide and a full 1.0 alpha change.
		// The TO_ states fade out and the FROM_ states fade in.
		movingFrames = 10;
		this.move_state = move_state;
		switch(move_state){
		case GameConfig.MOVE_STATE.TO_THE_TOP:
			movingFactor = Vector3.up * 0.08f;
			colorFactor = -0.1f;
			break;
		case GameConfig.MOVE_STATE.TO_THE_BOTTOM:
			movingFactor = Vector3.down * 0.08f;
			colorFactor = -0.1f;
			break;
		case GameConfig.MOVE_STATE.FROM_THE_TOP:
			movingFactor = Vector3.down * 0.08f;
			colorFactor = 0.1f;
			break;
		case GameConfig.MOVE_STATE.FROM_THE_BOTTOM:
			movingFactor = Vector3.up * 0.08f;
			colorFactor = 0.1f;
			break;
		}
	}
	
	void FixedUpdate () {
		if (move_state == GameConfig.MOVE_STATE.NONE)
			return;
		
		transform.position += movingFactor;
		// The colour cached in Start is changed and assigned back, because material.color returns
		// a copy of the struct.
		color.a += colorFactor;
		spriteRenderer.material.color = color;
		movingFrames--;
		if (movingFrames == 0)
			move_state = GameConfig.MOVE_STATE.NONE;
	}
}
