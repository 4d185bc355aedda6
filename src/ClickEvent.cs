/*
 * Tells short taps apart from long presses, using touch on Android and the mouse elsewhere. Update
 * counts the frames the press is held and, on release, checkTouch sends OnClicked or OnLongClicked
 * to the 2D collider under the point. Escape quits the app only on the Title scene.
 */
using UnityEngine;

public class ClickEvent : MonoBehaviour {
	int holdingFrames;
	bool isTouchingDevice;
	Vector2 clickPosition;
	
	void Awake () {
		// Platforms that are not listed keep the default false and use the mouse branches.
		switch(Application.platform){
		case RuntimePlatform.WindowsEditor:
			isTouchingDevice = false;
			break;
		case RuntimePlatform.Android:
			isTouchingDevice = true;
			break;
		}
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.Escape))
			if (Application.loadedLevelName == "Title")
				Application.Quit();
		if(isTouchingDevice && Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				clickPosition = Input.GetTouch(0).position;
				holdingFrames++;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended){
				// A release before 15 frames is a click and one after 30 is a long click. A
				// release between 15 and 30 frames does nothing and only resets the count.
				if(holdingFrames < 15){
					// A tap counts only if the finger ends exactly where it began. A long touch
					// uses the end position without that check.
					if (Input.GetTouch(0).position - clickPosition == Vector2.zero)
						checkTouch(clickPosition, false);
				}else if (holdingFrames > 30){
					checkTouch(Input.GetTouch(0).position, true);
				}
				holdingFrames = 0;
			}
			else if (Input.GetTouch(0).phase != TouchPhase.Canceled)
				holdingFrames ++;
		}
		else if(Input.GetMouseButtonDown(0)){
			clickPosition = Input.mousePosition;
			holdingFrames++;
		}
		else if(Input.GetMouseButton(0)){
			holdingFrames ++;
		}
		else if(Input.GetMouseButtonUp(0)){
			if(holdingFrames < 15){
				if ((Vector2)Input.mousePosition - clickPosition == Vector2.zero)
					checkTouch(clickPosition, false);
			}else if (holdingFrames > 30){
				// Unlike touch, a long mouse press also needs the pointer to end on the starting
				// pixel.
				if ((Vector2)Input.mousePosition - clickPosition == Vector2.zero)
					checkTouch(clickPosition, true);
			}
			holdingFrames = 0;
		}
	}
	
	void checkTouch(Vector2 position, bool isLongClick){
		// This mask keeps only colliders on layers 14 and 15.
		int RaycastLayer = 1 << 14 | 1 << 15;
		Collider2D c2 =  Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(position), RaycastLayer);
		if(c2)
		{	
			// With DontRequireReceiver, a hit object that has no handler gets no error.
			if(!isLongClick)
				c2.transform.gameObject.SendMessage("OnClicked", null, SendMessageOptions.DontRequireReceiver);
			else
				c2.transform.gameObject.SendMessage("OnLongClicked", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
