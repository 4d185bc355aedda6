/*
 * Stretches the sprite along one axis in proportion to valueNow / maxValue, keeping the other axes
 * at the scale the object had in Awake.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	public enum Dimension {X, Y};
	public Sprite[] progressBarImage;
	public Dimension scaleDimension = Dimension.Y;
	private SpriteRenderer spriteRenderer;
	
	private float maxValue;
	private float valueNow;
	private Vector3 originalScale;
	
	void Awake () {
		spriteRenderer = renderer as SpriteRenderer;
		originalScale = transform.localScale;
	}

	public void selectSpriteImage(int  index)
	{
		spriteRenderer.sprite = progressBarImage[index];
	}

	public void setMaxValue(float  value)
	{
		maxValue = value;
	}
	
	/// <summary>
	/// setMaxValue must be called first. For example, a value of 50 out of 200 sets the chosen axis
	/// to 0.25 of its original scale, and reset collapses it to zero.
	/// </summary>
	public void updateValue(float value)
	{
		valueNow = value;
		switch(scaleDimension)
		{
		case Dimension.X :	
			transform.localScale = new Vector3(valueNow / maxValue * originalScale.x, originalScale.y, originalScale.z);
			break;
		case Dimension.Y :	
			transform.localScale = new Vector3(originalScale.x, valueNow / maxValue * originalScale.y, originalScale.z);
			break;
		}
	}

	public void reset()
	{
		updateValue(0.0f);
	}
}
