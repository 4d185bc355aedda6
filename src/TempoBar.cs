/*
 * A marker that moves by a fixed offset every physics step once initPosition starts it; stop
 * freezes it at half alpha.
 */
using UnityEngine;

public class TempoBar : MonoBehaviour {

	private Vector3 deltaPosition;
	private SpriteRenderer spriteRenderer;
	private Color color;
	private bool moving;

	// Use this for initialization
	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
		color = spriteRenderer.material.color;
	}

	public void initPosition (Vector3 initialPosition, Vector3 deltaPosition) {
		gameObject.transform.position = initialPosition;
		this.deltaPosition = deltaPosition;
		moving = true;
	}

	public void stop () {
		moving = false;
		// Alpha is set to 0.5 outright, not relative to the color cached in Start.
		color.a = 0.5f;
		spriteRenderer.material.color = color;
	}
	
	void FixedUpdate () {
		if (moving) {
			gameObject.transform.position += deltaPosition;
		}
	}
}
