/*
 * Moves and fades a sprite in fixed steps according to a MOVE_STATE. For the slide states, move
 * shifts the sprite back by ten steps' worth and hides it, and FixedUpdate walks it back while
 * raising alpha. FADE_OUT lowers alpha to finalAlphaValue and then deactivates the object. Start
 * applies the inspector state once and then hides the object.
 */
using UnityEngine;


public class SpriteFadeIn : MonoBehaviour
{
    public float fadeInFactor;
    public float finalAlphaValue;
    public float movingFactor;
    public GameConfig.MOVE_STATE move_state = GameConfig.MOVE_STATE.NONE;

    Color color;
    SpriteRenderer spriteRenderer;

    int movingFrames;

    void Start()
    {
        spriteRenderer = gameObject.renderer as SpriteRenderer;
        color = spriteRenderer.material.color;
        move(move_state);

        gameObject.SetActive(false);
    }

    public void setSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }

    public void move(GameConfig.MOVE_STATE move_state)
    {
        this.move_state = move_state;

        // Each slide takes exactly ten steps of movingFactor, and the offset is relative to the
        // current position, so the sprite ends where it stood when move was called.
        movingFrames = 10;
        switch (move_state)
        {
            case GameConfig.MOVE_STATE.FADE_IN_FROM_LEFT:
                transform.position -= Vector3.right * movingFrames * movingFactor;
                color.a = 0;
                break;

            case GameConfig.MOVE_STATE.FADE_IN_FROM_RIGHT:
                // Subtracting left shifts the start to the right, so the sprite slides leftward
                // into place; FROM_THE_TOP likewise starts above its place.
                transform.position -= Vector3.left * movingFrames * movingFactor;
                color.a = 0;
                break;

            case GameConfig.MOVE_STATE.FROM_THE_TOP:
                transform.position -= Vector3.down * movingFrames * movingFactor;
                color.a = 0;
                break;

            // FADE_IN keeps the current alpha; only FADE_OUT and the slide states set it here.
            case GameConfig.MOVE_STATE.FADE_OUT:
                color.a = 1;
                break;
        }


        spriteRenderer.material.color = color;
    }

    public int getSpriteHeight()
    {
        // Returns the size of the whole texture in pixels, not of the sprite's rectangle.
        return spriteRenderer.sprite.texture.height;
    }

    public int getSpriteWidth()
    {
        return spriteRenderer.sprite.texture.width;
    }

    void FixedUpdate()
    {
        // NONE returns at once, so alpha stops rising when a slide ends. For example, with
        // fadeInFactor 0.1, the ten slide steps bring alpha to about 1.
        switch (move_state)
        {
            case GameConfig.MOVE_STATE.NONE:
                return;

            case GameConfig.MOVE_STATE.FADE_IN:
                if (color.a > finalAlphaValue)
                    move_state = GameConfig.MOVE_STATE.NONE;
                break;

            case GameConfig.MOVE_STATE.FADE_IN_FROM_LEFT:
                movingFrames--;
                transform.position += Vector3.right * movingFactor;
                if (movingFrames == 0)
                    move_state = GameConfig.MOVE_STATE.NONE;
                break;

            case GameConfig.MOVE_STATE.FADE_IN_FROM_RIGHT:
                movingFrames--;
                transform.position += Vector3.left * movingFactor;
                if (movingFrames == 0)
                    move_state = GameConfig.MOVE_STATE.NONE;
                break;

            case GameConfig.MOVE_STATE.FROM_THE_TOP:
                movingFrames--;
                transform.position += Vector3.down * movingFactor;
                if (movingFrames == 0)
                    move_state = GameConfig.MOVE_STATE.NONE;
                break;

            case GameConfig.MOVE_STATE.FADE_OUT:
                // This branch returns, so the fade-in step below never runs while fading out.
                if (color.a > finalAlphaValue)
                {
                    color.a -= fadeInFactor;
                    spriteRenderer.material.color = color;
                }
                else
                    gameObject.SetActive(false);
                return;
        }

        // Reached by the slide states and FADE_IN; FADE_IN switches to NONE only once alpha goes
        // above finalAlphaValue.
        if (color.a < finalAlphaValue)
        {
            color.a += fadeInFactor;
            spriteRenderer.material.color = color;
        }
    }
}
