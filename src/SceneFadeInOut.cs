/*
 * Slides two door objects vertically by 6 units over translateInFrames rendered frames. BeginScene
 * moves the upper door up and the lower door down, then deactivates this object. EndScene moves
 * the doors toward each other and leaves the object active. When the scene is not started on load,
 * Start first places the doors 6 units apart so EndScene can close them.
 */
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour
{
	public GameObject upDoor;
	public GameObject downDoor;
	public int translateInFrames;
	public bool startSceneAtLoaded = true;

	Vector3 translateFactor;
	int frameCounter;
	bool needToSleep;
	bool beginAnimate;

	void Start()
	{
		if(startSceneAtLoaded)
			BeginScene();
		else
		{
			upDoor.transform.position += new Vector3(0, 6f, 0);
			downDoor.transform.position -= new Vector3(0, 6f, 0);
		}
	}

	public void BeginScene()
	{
		needToSleep = true;
		frameCounter = 0;
		// For example, 30 frames give 0.2 units per frame, which adds up to 6 units because the
		// count starts at 0.
		translateFactor = new Vector3(0f, 6f, 0) / translateInFrames;
		translateFactor *= -1;
		beginAnimate = true;
	}

	public void EndScene()
	{
		needToSleep = false;
		frameCounter = -1;
		translateFactor = new Vector3(0f, 6f, 0) / translateInFrames;
		beginAnimate = true;
	}
	
	void Update ()
	{
		if(beginAnimate == false)
			return;

		if(frameCounter > translateInFrames - 1)
		{
			if(needToSleep == true)
			{
				gameObject.SetActive(false);
				return;
			}
			else
				return;
		}

		frameCounter++;

		upDoor.transform.Translate(translateFactor * -1f, Space.World);
		downDoor.transform.Translate(translateFactor, Space.World);
	}
}
