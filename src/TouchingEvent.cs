/*
 * Hands the player's touches to what lies under them. When a press begins, every collider under it
 * on an enabled layer gets "touched"; on every frame a press stays down, moved or not, they get
 * "touchMoving". Touches are read on Android and the mouse elsewhere; in battle both players touch
 * one screen, so every touch counts.
 */
using UnityEngine;

public class TouchingEvent : MonoBehaviour {
	//tap points, slides and energy bars lie on the note layer, the pause menu and result buttons on the menu layer
	public const int noteLayer = 8;
	public const int menuLayer = 9;

	bool isTouchingDevice;
	int layerMask = 1 << noteLayer | 1 << menuLayer;

	void Awake () {
		isTouchingDevice = (Application.platform == RuntimePlatform.Android);
	}

	void Update () {
		if (isTouchingDevice) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					sendTouch(touch.position, touch.phase == TouchPhase.Began);
			}
		}
		else if (Input.GetMouseButton(0)) {
			sendTouch(Input.mousePosition, Input.GetMouseButtonDown(0));
		}
	}

	void sendTouch (Vector2 position, bool began) {
		foreach (Collider2D c2 in Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(position), layerMask)) {
			if (began)
				c2.gameObject.SendMessage("touched", null, SendMessageOptions.DontRequireReceiver);
			c2.gameObject.SendMessage("touchMoving", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void setLayerMask (bool notes, bool menu) {
		layerMask = (notes ? 1 << noteLayer : 0) | (menu ? 1 << menuLayer : 0);
	}
}
