/*
 * Handles the song-screen buttons: HOME fades the scene out and loads Title, BACK returns to the
 * song list, and MENU does nothing.
 */
using UnityEngine;

public class SS_Buttons : MonoBehaviour {
	
	public ButtonType buttonType;
	public SceneFadeInOut sceneFadeInOut;
	
	private bool waitForEndScene = false;
	/// <summary>
	/// Starts at -1 so the zero check in FixedUpdate cannot fire before HOME sets a real count.
	/// </summary>
	private int delayingFrames = -1;
	
	void FixedUpdate () {
		if(!waitForEndScene) return;
		delayingFrames--;
		if(delayingFrames == 0)
		{
			Application.LoadLevel("Title");
		}
	}
	
	//This is a unity native function that treats the trigger of on press action.
	void OnClicked()
	{
		switch(buttonType)
		{
		case ButtonType.MENU:
			
			break;
		
		case ButtonType.HOME:
			SoundEffects.Instance.playSoundEffect(SoundEffects.SOUND_EFFECTS.BUTTOM_SELECT);
			waitForEndScene = true;
			// Waits as many fixed ticks as the fade lasts, so Title loads only after the fade
			// finishes.
			delayingFrames = sceneFadeInOut.translateInFrames;
			sceneFadeInOut.gameObject.SetActive(true);
			sceneFadeInOut.EndScene();
			break;
		case ButtonType.BACK:
			SongProfileHandler.profileHandler.backToSongList();
			SoundEffects.Instance.playSoundEffect(SoundEffects.SOUND_EFFECTS.NO_SELECT);
			break;
		}
	}
	
	/**********************************************************************
	*	Enumerator Definitions
	**********************************************************************/
	public enum ButtonType
	{
		MENU,
		HOME,
		BACK
	}
}
