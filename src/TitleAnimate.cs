/*
 * Loops the title animation on a 90-tick cycle. Both fingers pump at tick 0, click hints spawn at
 * ticks 12 and 15, and the title text pumps at tick 45.
 */
using UnityEngine;

public class TitleAnimate : MonoBehaviour {
	
	public SpritePumping greenFinger;
	public SpritePumping redFinger;
	public SpritePumping titleText;
	public Transform holdTransform;
	public Transform clickTransform;
	public ClickedHintAlias clickedHintAlias;
	public SpriteFadeIn mask;
	private int index = 0;

	void Start () {
		mask.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(index == 0)
		{
			greenFinger.pumpingUp(0);
			redFinger.pumpingUp(0);
		}
		else if(index == 12)
		{
			createClickedHint();
		}
		else if(index == 15)
		{
			createClickedHint();
		}
		else if(index == 45)
		{
			titleText.pumpingUp(0);		
		}
		index++;
		if(index == 90)
		{
			index = 0;
		}
	}

	void createClickedHint()
	{
		// Each call spawns two hint copies, at the hold and click points. Each is parented here
		// with unit scale and flagged as an alias.
		ClickedHintAlias c = Instantiate(clickedHintAlias, holdTransform.position, holdTransform.rotation) as ClickedHintAlias;
		c.transform.SetParent(this.gameObject.transform);
		c.transform.localScale = Vector3.one;
		c.isAlias = true;
		c = Instantiate(clickedHintAlias, clickTransform.position, clickTransform.rotation) as ClickedHintAlias;
		c.transform.SetParent(this.gameObject.transform);
		c.transform.localScale = Vector3.one;
		c.isAlias = true;
	}
}
