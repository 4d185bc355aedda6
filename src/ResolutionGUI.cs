using UnityEngine;

public class ResolutionGUI : MonoBehaviour {

    public GUIText resolutionText;
    void Start () {
	    resolutionText.text = Screen.currentResolution.height + " x " + Screen.currentResolution.width;
	}
	
}
