/*
 * Holds shared enums and static defaults for movement states, note types, game modes,
 * difficulties, mischiefs and colors.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    #region enum

    /// <summary>
    /// Each animator that takes a MOVE_STATE acts on only some of these values and ignores the
    /// rest.
    /// </summary>
    public enum MOVE_STATE
    {
        FADE_OUT_TO_LEFT,
        FADE_IN_FROM_LEFT,
        FADE_OUT_TO_RIGHT,
        FADE_IN_FROM_RIGHT,
        TO_THE_TOP,
        FROM_THE_TOP,
        TO_THE_BOTTOM,
        FROM_THE_BOTTOM,
        ROTATE_CW,
        ROTATE_CCW,
        FADE_OUT,
        FADE_IN,
        PUMP,
        NONE
    };

    public enum NoteTypes
    {
        CLICK,
        HOLD,
        SLIDE
    };

    public enum GameMode
    {
        SINGLE,
        BATTLE
    };

    public enum Difficulty
    {
        EASY,
        NORMAL,
        HARD
    };

    public enum Mischief
    {
        EVILNOTE,
        SPEEDUP,
        FADEAWAY,
        NONE
    };

    #endregion

    #region Not modify anymore

    public static int numOfTapNotes = 9;

    public static float framePerBeats = 24;

	/// <summary>
	/// Components are in Unity's 0–1 range; these difficulty colors all have alpha 1.
	/// </summary>
	public static Color colorEasy = new Color(0, 1.0f, 0.17254f, 1);
	public static Color colorNormal = new Color(0, 0.17254f, 1.0f, 1);
	public static Color colorHard = new Color(1.0f, 0, 0.89019f, 1);

	/// <summary>
	/// The fade-in colors all start at alpha 0 and differ only in RGB.
	/// </summary>
	public static Color colorClickFadeIn = new Color(1, 0, 0, 0);
	public static Color colorHoldFadeIn = new Color(0, 1, 0, 0);
	public static Color colorNodeFadeIn = new Color(1, 0.5f, 0.5f, 0);

    #endregion
}
