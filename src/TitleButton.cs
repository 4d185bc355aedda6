/*
 * A title menu button. A click records the game mode, disables both buttons, pumps the sprite and
 * plays a sound. It then counts down translateInFrames + 10 ticks, starting the scene fade after
 * 10 and loading SongSelection at zero.
 */
using UnityEngine;

public class TitleButton : MonoBehaviour {
	
	public GameConfig.GameMode buttonType;
	public TitleButton anotherButton;

	public SceneFadeInOut sceneFadeInOut;
	public SpritePumping spritePumping;
	public SoundEffects soundEffect;
	private bool waitForEndScene = false;
	private int delayingFrames;

	void FixedUpdate()
	{
		if(!waitForEndScene)
		{
			return;
		}
		delayingFrames--;
		if(delayingFrames == 0)
		{
			Application.LoadLevel("SongSelection");
		}
		else if(delayingFrames == sceneFadeInOut.translateInFrames)
		{
			sceneFadeInOut.EndScene();
		}
	}

	void OnClicked()
	{
		GamePlaySongInfo.Instance.gameMode = buttonType;
		anotherButton.collider2D.enabled = false;
		this.collider2D.enabled = false;
		spritePumping.pumpingUp(0);		
		waitForEndScene = true;
		delayingFrames = sceneFadeInOut.translateInFrames + 10;
		soundEffect.playSoundEffect(SoundEffects.SOUND_EFFECTS.YES_SELECT);
	}
}
