/*
 * Turns a result-screen button press into a scene change once the fade-out has finished. touched
 * plays a sound, starts the fade and arms a countdown. FixedUpdate then counts down the fade's
 * frames and loads the scene for the chosen option.
 */
using UnityEngine;

public class GradingMenu : MonoBehaviour
{
    public Options option;
    public enum Options
    {
        SONG_SELECTION = 0,
        RETRY = 1,
        HOME = 2
    }
    public SceneFadeInOut sceneFadeInOut;

    public SoundEffects soundEffects;

    private bool waitForEndScene = false;
    private int waitingFrames;

    void Start()
    {
        // This is one tick more than the fade length, so 15 fade frames give 16 ticks before the
        // load.
        waitingFrames = sceneFadeInOut.translateInFrames + 1;
    }//Start

    void FixedUpdate()
    {
        if (!waitForEndScene)
            return;
        waitingFrames--;
        if(waitingFrames == 0)
        {
            switch(option)
            {
                case Options.SONG_SELECTION:
                    Application.LoadLevel("SongSelection");
                    break;
                case Options.RETRY:
                    // Retry reloads the play scene for the current mode. Any mode other than
                    // single or battle loads nothing.
                    if (GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.SINGLE)
                        Application.LoadLevel("GamePlay");
                    else if(GamePlaySongInfo.Instance.gameMode == GameConfig.GameMode.BATTLE)
                        Application.LoadLevel("BattleMode");
                    break;
                case Options.HOME:
                    Application.LoadLevel("Title");
                    break;
                default:
                    break;
            }
        }//if
    }//FixedUpdate

    void touched()
    {
        soundEffects.playSoundEffect(SoundEffects.SOUND_EFFECTS.YES_SELECT);
        waitForEndScene = true;
        sceneFadeInOut.gameObject.SetActive(true);
        sceneFadeInOut.EndScene();
    }//touched
}
