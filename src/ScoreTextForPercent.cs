/*
 * Counts a percentage up over 20 ticks, shown with four decimals beside a matching fill bar, then
 * keeps rewriting the final value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTextForPercent : MonoBehaviour
{
    public Text targetText;
    public Image progressBar;
    private float originalValue;
    private float increasingFactor;
    private float valueDisplayedNow;
    private int framesToUpdate = 20;

    // Use this for initialization
    void Start ()
    {
        progressBar.fillAmount = 0.0f;
        this.gameObject.SetActive(false);
    }//Start

    void FixedUpdate()
    {
        if(framesToUpdate != 0)
        {
            framesToUpdate --;
            valueDisplayedNow += increasingFactor;
            targetText.text = valueDisplayedNow.ToString("F4") + "%";
            progressBar.fillAmount = valueDisplayedNow / 100.0f;
        }//if
        else
        {
            targetText.text = originalValue.ToString("F4") + "%";
            progressBar.fillAmount = originalValue / 100.0f;
        }//else
    }//FixedUpdate

    public void setValue(float value)
    {
        originalValue = value;
        // This divides by the remaining tick count, so it must be called before the first
        // FixedUpdate decrements that count. A value of 87.5 gives 4.375 per tick and ends with a
        // fill of 0.875.
        increasingFactor = originalValue / framesToUpdate;
    }//setValue
}
