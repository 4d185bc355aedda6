/*
 * Shows the current screen resolution as "width x height" once at start.
 */
using UnityEngine;

public class ResolutionGUI : MonoBehaviour {

    public GUIText resolutionText;
    void Start () {
	    resolutionText.text = Screen.currentResolution.width + " x " + Screen.currentResolution.height;
	}
	
}
