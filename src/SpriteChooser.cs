/*
 * Swaps this object's sprite for the images entry picked by selectImage, using the renderer cached
 * in Start.
 */
using UnityEngine;

public class SpriteChooser : MonoBehaviour
{
    public Sprite[] images;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = renderer as SpriteRenderer;
    }

    // public method for different image choice
    public void selectImage(int index)
    {
        spriteRenderer.sprite = images[index];
    }
}
