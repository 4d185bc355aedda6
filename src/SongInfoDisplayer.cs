/*
 * Fades in the banner and song image on the first tick and the song title on tick 10, then stops
 * counting after tick 11.
 */
using UnityEngine;

public class SongInfoDisplayer : MonoBehaviour
{
	public SpriteFadeIn banner;
    public SpriteFadeIn songImage;
    public TextAnimate titleText;

    private int index;
    // Use this for initialization
    void Start()
    {
        // Start runs once, so this hides the object at scene start and the scheduler's later
        // activation stands.
        this.gameObject.SetActive(false);
    }//Start

    void FixedUpdate()
    {
        if (index > 11)
        {
            return;
        }//if
        switch (index)
        {
            case 0:
                banner.move(GameConfig.MOVE_STATE.FADE_IN);
                banner.gameObject.SetActive(true);

                songImage.move(GameConfig.MOVE_STATE.FADE_IN);
                songImage.setSprite(GamePlaySongInfo.Instance.songImage);
                // Scales the image to cover 1753 by 1008, so a sprite 1000 wide multiplies the x
                // scale by 1.753. Case 0 runs only once, so the scale is not compounded.
                songImage.gameObject.transform.localScale = new Vector3(songImage.gameObject.transform.localScale.x * (1753.0f / songImage.getSpriteWidth()), songImage.gameObject.transform.localScale.y * (1008.0f / songImage.getSpriteHeight()), songImage.gameObject.transform.localScale.z);
                songImage.gameObject.SetActive(true);
                break;
            case 10:
                titleText.text.text = GamePlaySongInfo.Instance.songInfo.songProfile.songName;
                titleText.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        index++;
    }//FixedUpdate
}
