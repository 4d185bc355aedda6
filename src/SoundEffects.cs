/*
 * Plays one clip at a time on a shared AudioSource, reached through Instance, which is set by the
 * most recent Awake.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour {

	public AudioClip[] soundEffects;
	public AudioSource audioSource;

	public static SoundEffects Instance;

	public enum SOUND_EFFECTS
	{
		MENU_TICKING,
		YES_SELECT,
		NO_SELECT,
		BUTTOM_SELECT,
		TEMPO_CLAP
	}

	void Awake()
	{
		Instance = this;
	}

	public void playSoundEffect(SOUND_EFFECTS soundEffect)
	{
		// The enum value indexes soundEffects, so the array must follow the enum order.
		audioSource.clip = soundEffects[(int)soundEffect];
		audioSource.Play();
	}
}
