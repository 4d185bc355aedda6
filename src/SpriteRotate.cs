/*
 * Spins the object each fixed tick by degreePerFrame degrees, clockwise for ROTATE_CW and
 * counter-clockwise for ROTATE_CCW; any other state leaves it still.
 */
using UnityEngine;

public class SpriteRotate : MonoBehaviour {

	public float degreePerFrame;
	public GameConfig.MOVE_STATE move_state;

	public void move(GameConfig.MOVE_STATE move_state, float degreePerFrame)
	{
		this.move_state = move_state;
		this.degreePerFrame = degreePerFrame;
	}

	void FixedUpdate () {
		switch(move_state)
		{
		case GameConfig.MOVE_STATE.ROTATE_CW:
			transform.Rotate(Vector3.back * degreePerFrame);
			break;
		case GameConfig.MOVE_STATE.ROTATE_CCW:
			transform.Rotate(Vector3.forward * degreePerFrame);
			break;
		}
	}
}
