/*
 * Counts a number up to its target over 20 ticks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreGUIText : MonoBehaviour
{
    public Text scoreText;
    
    private int originalScore;
    private float displayScore;
    private float deltaScore;

    private int index = -1;

    void Awake()
    {
        scoreText.text = string.Empty;
    }//Awake

    // Use this for initialization
	void Start ()
    {
        // Start runs only once, so hiding the object here at scene start does not undo a later
        // activation by the scheduler.
        this.gameObject.SetActive(false);
    }//Start
	
    void FixedUpdate()
    {
        index ++;

        if(index < 20)
        {
            displayScore += deltaScore;
            scoreText.text = ((int)displayScore).ToString();
        }

        if(index == 20)
        {
            // Tick 20 writes the exact target. For a target of 7 the display rises by 0.35 per
            // tick, and the truncated running sum may end below 7.
            scoreText.text = originalScore.ToString();
        }
    }//FixedUpdate

    public void setScore(int score)
    {
        originalScore = score;
        deltaScore = originalScore / 20.0f;
    }//setScore
}
