using UnityEngine;

public class ListBoxLabel : MonoBehaviour {

	public Transform targetObject;
	public Vector3 relativePosition; //distance from target to adjust this label.
	
	// Update is called once per frame
	void Update () {
		
		//Location alignment and synchronization
		float ratio = targetObject.transform.lossyScale.x;
		transform.position = targetObject.position + relativePosition * ratio;
	}
}
