/*
 * Keeps up to four markers, one for each slot index 0 to 3, cloning each from a template at the
 * bar's left edge; grading freezes a slot's marker and plays the matching label image. Start must
 * run before createNewBar, or markers begin at the origin and never move.
 */
using UnityEngine;

public class TempoGrader : MonoBehaviour {

	public static TempoGrader Instance;
	public TempoBar motherTempoBar;
	public SpritePumping gradingText;

	private SpriteRenderer spriteRenderer;
	private Vector3 initialPosition;
	private TempoBar[] tempoBars = new TempoBar[4];
	private Vector3 deltaPosition = Vector3.zero;

	void Awake () {
		Instance = this;
		spriteRenderer = renderer as SpriteRenderer;
	}

	// Use this for initialization
	void Start () {
		initialPosition = transform.position;
		initialPosition.x += spriteRenderer.sprite.bounds.min.x * transform.lossyScale.x;
		// For a sprite centred on its pivot, max.x times 2 is its width, so a marker crosses it in
		// 58 fixed steps.
		deltaPosition.x = spriteRenderer.sprite.bounds.max.x * 2 / 58 * transform.lossyScale.x;
	}

	public void createNewBar (int position_ID) {
		if (tempoBars [position_ID] != null) {
			Destroy(tempoBars [position_ID].gameObject );
			tempoBars [position_ID] = null;
		}
		tempoBars [position_ID] = Instantiate (motherTempoBar) as TempoBar;
		tempoBars [position_ID].transform.parent = gameObject.transform;
		// After parenting, a unit local scale makes the clone take the grader's scale.
		tempoBars [position_ID].transform.localScale = Vector3.one;
		tempoBars [position_ID].initPosition (initialPosition, deltaPosition);
	}

	public void grading (int position_ID, Grader.gradeLevel level) {
		if (tempoBars [position_ID] != null) {
			tempoBars [position_ID].stop ();
		}
		// The label images are indices 0 to 4, so gradingText needs five sprites; any other level
		// shows nothing.
		switch (level) {
		case Grader.gradeLevel.BAD:
			gradingText.pumpingUp (0);
			break;
		case Grader.gradeLevel.EARLY:
			gradingText.pumpingUp (1);
			break;
		case Grader.gradeLevel.PERFECT:
			gradingText.pumpingUp (2);
			break;
		case Grader.gradeLevel.LATE:
			gradingText.pumpingUp (3);
			break;
		case Grader.gradeLevel.MISS:
			gradingText.pumpingUp (4);
			break;
		default:
			break;
		}
	}
}
