/*
 * One segment of a slide's path, set up by SlideDetector. Like ClickedHintAlias, only copies with
 * isAlias set act; the mother stays idle. The segment fades in while the slide spins in (and for
 * FADEAWAY fades away again, as the slide's alias does), is judged HIT the first time the slider
 * is touched on it and MISS when the slide fails it or passes it untouched, and then fades out and
 * destroys itself.
 */
using UnityEngine;

public class SlideNote : MonoBehaviour {
	public bool isAlias = false;
	public int player_ID = 1;

	//the slide spins in up to its 49th fixed frame, then moves on to its first segment
	const int framesBeforeSliding = 49;

	private SpriteRenderer spriteRenderer;
	private Color color;
	private int index = 0;
	private int rotatingFrames;
	private int passedFrames;
	private bool needFadeAway;
	private bool judged = false;

	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
		color = spriteRenderer.material.color;
		color.a = 0f;
		spriteRenderer.material.color = color;
	}

	public void setDirection(Vector3 from, Vector3 to, float scale) {
		transform.position = (from + to) / 2f;
		transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
		transform.localScale = new Vector3(Vector3.Distance(from, to), scale, 1f);
	}

	public void setFrames(int order, int stepPerSlide, GameConfig.Mischief mischief) {
		rotatingFrames = (mischief == GameConfig.Mischief.SPEEDUP) ? 24 : 48;
		passedFrames = framesBeforeSliding + (order + 1) * stepPerSlide * (int)GameConfig.framePerBeats / 4;
		needFadeAway = (mischief == GameConfig.Mischief.FADEAWAY);
	}

	void FixedUpdate () {
		if (!isAlias) {
			return;
		}
		index++;

		if (judged) {
			color.a -= 0.1f;
			if (color.a < 0f) {
				Destroy(gameObject);
			}
		}
		else if (index > passedFrames) {
			judge(Grader.gradeLevel.MISS);
		}
		else if (index > framesBeforeSliding - rotatingFrames && index <= framesBeforeSliding) {
			if (needFadeAway && index > framesBeforeSliding - 20) {
				color.a -= 0.3f;
				if (color.a < 0f) {
					color.a = 0.05f;
				}
			}
			else if (color.a < 1f) {
				color.a += 0.1f;
			}
		}
		spriteRenderer.material.color = color;
	}

	public void touchSuccess() {
		if (!judged) {
			judge(Grader.gradeLevel.HIT);
		}
	}

	public void touchFailed() {
		if (!judged) {
			judge(Grader.gradeLevel.MISS);
		}
	}

	void judge(Grader.gradeLevel grade) {
		judged = true;
		Grader.Instance.grading(player_ID, grade);
	}
}
