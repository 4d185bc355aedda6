/*
 * Runs the in-game pause menu, with buttonType choosing what each placed button does. The pause
 * button freezes Time.timeScale, pauses the music and slides in the resume, retry and back-to-menu
 * buttons. Each of those plays Selected on itself, sends the rest out, and either turns off the
 * touch layers or starts a scene fade. Public methods resume play or load a scene.
 */
using UnityEngine;

public class OptionMenuButton : MonoBehaviour {
	public enum ButtonType {PAUSE, RETRY, RESUME, BACK_TO_MENU};
	public GameObject readyShadowMask;
	public ButtonType buttonType;
	public AudioSource musicPlayer;
	public TouchingEvent touchingEvent;
	public AnimationManager retryButtonAnimation;
	public AnimationManager resumeButtonAnimation;
	public AnimationManager backToMenuButtonAnimation;
	public AnimationManager readyHintAnimation;
	public AnimationManager pauseAliasAnimation;
	public AnimationManager line;
	public SceneFadeInOut sceneFadeInOut;
	public SoundEffects soundEffect;

	void Awake () {
		// Only the pause button starts out touchable, because the colliders of the menu buttons
		// are switched off here.
		if (buttonType != ButtonType.PAUSE) {
			GetComponent<Collider2D>().enabled = false;
		}
	}

	void touched () {
		//sound effect
		soundEffect.playSoundEffect(SoundEffects.SOUND_EFFECTS.BUTTOM_SELECT);
		switch (buttonType) {
		case ButtonType.PAUSE :
			doMenuTransitionIn();
			doPause();
			break;
		case ButtonType.RESUME :
			resumeButtonAnimation.PlayAniamtion("Selected");
			retryButtonAnimation.PlayAniamtion("TransitionOut");
			backToMenuButtonAnimation.PlayAniamtion("TransitionOut");
			pauseAliasAnimation.PlayAniamtion("TransitionOut");
			line.PlayAniamtion("LineTransitionOut");
			// Resume only animates the menu out and blocks touch. Time, music and touch are
			// restored in doResume.
			touchingEvent.setLayerMask(false, false);
			break;
		case ButtonType.RETRY :
			resumeButtonAnimation.PlayAniamtion("TransitionOut");
			retryButtonAnimation.PlayAniamtion("Selected");
			backToMenuButtonAnimation.PlayAniamtion("TransitionOut");
			pauseAliasAnimation.PlayAniamtion("TransitionOut");
			line.PlayAniamtion("LineTransitionOut");
			// Retry and back-to-menu differ only in which button plays Selected. Neither loads a
			// scene here; loading is left to doRetry or doBackToMenu.
			sceneFadeInOut.gameObject.SetActive(true);
			sceneFadeInOut.EndScene();
			break;
		case ButtonType.BACK_TO_MENU :
			resumeButtonAnimation.PlayAniamtion("TransitionOut");
			retryButtonAnimation.PlayAniamtion("TransitionOut");
			backToMenuButtonAnimation.PlayAniamtion("Selected");
			pauseAliasAnimation.PlayAniamtion("TransitionOut");
			line.PlayAniamtion("LineTransitionOut");
			sceneFadeInOut.gameObject.SetActive(true);
			sceneFadeInOut.EndScene();
			break;
		}
	}

	void doPause()
	{
		// A zero timeScale also stops FixedUpdate calls, so Score's count-up freezes while the
		// game is paused.
		Time.timeScale = 0f;
		touchingEvent.setLayerMask(false, true);
		musicPlayer.Pause();
		gameObject.SetActive(false);

	}
	public void doInitialPause()
	{
		Time.timeScale = 0f;
		// Stop, unlike the Pause in doPause, rewinds the clip, so the Play in doResume starts the
		// song from the beginning.
		touchingEvent.setLayerMask(false, false);
		musicPlayer.Stop();
		readyShadowMask.SetActive(true);
		doHintEffect();
	}

	public void doHintEffect()
	{
		readyHintAnimation.gameObject.SetActive(true);
		readyHintAnimation.PlayAniamtion("ReadyHint");
		gameObject.SetActive(false);
	}

	public void doResume()
	{
		readyShadowMask.SetActive(false);
		// Serves both pause paths: the touch layers come back on, the music continues or starts
		// over, and the menu buttons are hidden.
		Time.timeScale = 1f;
		touchingEvent.setLayerMask(true, true);
		musicPlayer.Play();
		retryButtonAnimation.gameObject.SetActive(false);
		resumeButtonAnimation.gameObject.SetActive(false);
		backToMenuButtonAnimation.gameObject.SetActive(false);
	}

	public void doRetry()
	{
		// Any game mode other than single or battle loads nothing.
		switch (GamePlaySongInfo.Instance.gameMode) {
		case GameConfig.GameMode.SINGLE :
			Application.LoadLevel("GamePlay");
			break;
		case GameConfig.GameMode.BATTLE :
			Application.LoadLevel("BattleMode");
			break;
		}
	}

	public void doBackToMenu()
	{
		Application.LoadLevel("SongSelection");
	}

	/// <summary>
	/// Each animated object is activated before its clip is played.
	/// </summary>
	private void doMenuTransitionIn()
	{
		readyShadowMask.SetActive(true);
		retryButtonAnimation.gameObject.SetActive(true);
		retryButtonAnimation.PlayAniamtion("RetryTransitionIn");

		resumeButtonAnimation.gameObject.SetActive(true);
		resumeButtonAnimation.PlayAniamtion("ResumeTransitionIn");

		backToMenuButtonAnimation.gameObject.SetActive(true);
		backToMenuButtonAnimation.PlayAniamtion("BackToTransitionIn");

		pauseAliasAnimation.gameObject.SetActive(true);
		pauseAliasAnimation.PlayAniamtion("PauseAliasTransitionIn");

		line.gameObject.SetActive(true);
		line.PlayAniamtion("LineTransitionIn");
	}
}
