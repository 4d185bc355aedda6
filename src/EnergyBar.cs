/*
 * Builds up energy from grades until a cap of 90, then waits for a touch to launch a mischief.
 * addValue adds a per-grade amount and passes the remaining gap to the progress bar. At the cap it
 * enables the collider, swaps the sprite and pulses the launch text from FixedUpdate. touched
 * shows the launching sprite and activates MischiefChooser; no more energy is added until reset.
 */
using UnityEngine;


public class EnergyBar : MonoBehaviour
{
    public Sprite[] statusImages = new Sprite[3];
    public ProgressBar progressBar;
	public SpritePumping launchText;
	public MischiefChooser mischiefChooser;

    /// <summary>
    /// Indexed by the integer value of Grader.gradeLevel, so its order must follow that enum; for
    /// example, a level with value 3 adds 4.
    /// </summary>
    int[] energyFactor = {0, 1, 2, 4, 2, 4, 0};
    int maxEnergy = 90;
    int energyNow;

    SpriteRenderer spriteRenderer;
    CircleCollider2D circleCollider;

    bool waitForLaunch;
    bool launching;

    int index;

    void Start()
    {
        spriteRenderer = gameObject.renderer as SpriteRenderer;
        circleCollider = gameObject.collider2D as CircleCollider2D;
        circleCollider.enabled = false;

        progressBar.setMaxValue(maxEnergy);
		launchText.gameObject.SetActive(false);
    }

    public void reset()
    {
        energyNow = 0;
        progressBar.updateValue(maxEnergy);
        spriteRenderer.sprite = statusImages[0];

        waitForLaunch = false;
        launching = false;
        circleCollider.enabled = false;
		launchText.gameObject.SetActive(false);
    }

    public void addValue(Grader.gradeLevel level)
    {
        if (launching == false && waitForLaunch == false)
        {
            energyNow += energyFactor[(int)level];

            // Clamping lets an overshoot still reach the cap: 88 plus 4 becomes 90 and triggers
            // the wait.
            if (energyNow > maxEnergy)
                energyNow = maxEnergy;

            progressBar.updateValue(maxEnergy - energyNow);

            if (energyNow == maxEnergy && waitForLaunch == false)
            {
                waitForLaunch = true;
                circleCollider.enabled = true;
                spriteRenderer.sprite = statusImages[1];
				launchText.gameObject.SetActive(true);

                index = 0;
            }
        }
    }

    void FixedUpdate()
    {
        if (waitForLaunch == true)
        {
            if (index == 0)
                launchText.pumpingUp(0);

            index++;

            // While waiting, launchText is pumped once every 15 fixed steps.
            if (index == 15)
                index = 0;
        }
    }

    void touched()
    {
		launching = true;
		waitForLaunch = false;
		circleCollider.enabled = false;
		spriteRenderer.sprite = statusImages[2];
		launchText.gameObject.SetActive(false);
		mischiefChooser.gameObject.SetActive(true);

		mischiefChooser.launchMischief();
    }
}
