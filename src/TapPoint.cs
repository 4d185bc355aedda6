/*
 * One touch point of a board. wakeUpPrepareNote queues a click or hold note here, oldest first,
 * and shows its approach with a NoteAlias; the note's moment comes 48 fixed frames after it wakes.
 * A touch judges the oldest waiting note by its offset from that moment: within 3 frames PERFECT,
 * 4 to 8 early or late EARLY or LATE, 9 to 12 BAD, and earlier than that nothing; a note left
 * untouched past 12 frames is a MISS. A hold keeps its press grade only if the press stays on the
 * point until howLong steps after its moment, and is a MISS if lifted earlier.
 */
using UnityEngine;
using System.Collections;

public class TapPoint : MonoBehaviour {
	public int player_ID = 1;
	public int position_ID;
	public NoteAlias noteAlias_mother;
	public ClickedHint clickedHint_mother;

	const int framesBeforeMoment = 48;
	const int framesPerStep = 6;
	//fixed frames a held press may miss the point before the hold is lost
	const int releaseForgiveFrames = 4;

	ArrayList notes = new ArrayList();

	class PrepareNote {
		public GameConfig.NoteTypes which;
		public int howLong;
		public int frames;
		public int delayingFrames;
		public NoteAlias noteAlias;
		public bool holding;
		public int releasedFrames;
		public Grader.gradeLevel grade;
	}

	public void wakeUpPrepareNote(GameConfig.NoteTypes which, int howLong, GameConfig.Mischief mischief) {
		PrepareNote note = new PrepareNote();
		note.which = which;
		note.howLong = howLong;

		int rotatingFrames = framesBeforeMoment;
		Vector3 scaleFactor = new Vector3(0.012f, 0.012f, 0f);
		if (mischief == GameConfig.Mischief.SPEEDUP) {
			note.delayingFrames = 24;
			rotatingFrames = 24;
			scaleFactor = new Vector3(0.024f, 0.024f, 0f);
		}
		int totalFrames = rotatingFrames;
		if (which == GameConfig.NoteTypes.HOLD)
			totalFrames += howLong * framesPerStep;

		note.noteAlias = Instantiate(noteAlias_mother, transform.position, transform.rotation) as NoteAlias;
		note.noteAlias.transform.parent = transform.parent;
		note.noteAlias.transform.localScale = Vector3.one;
		note.noteAlias.setAliasType(which, rotatingFrames, totalFrames, scaleFactor,
		                            mischief == GameConfig.Mischief.FADEAWAY, 90.0f / rotatingFrames);
		note.noteAlias.gameObject.SetActive(note.delayingFrames == 0);
		notes.Add(note);
	}

	void FixedUpdate() {
		foreach (PrepareNote note in notes.ToArray()) {
			note.frames++;
			if (note.frames == note.delayingFrames)
				note.noteAlias.gameObject.SetActive(true);

			if (note.holding) {
				note.releasedFrames++;
				if (note.releasedFrames > releaseForgiveFrames)
					judge(note, Grader.gradeLevel.MISS);
				else if (note.frames >= framesBeforeMoment + note.howLong * framesPerStep)
					judge(note, note.grade);
			}
			else if (note.frames - framesBeforeMoment > 12) {
				judge(note, Grader.gradeLevel.MISS);
			}
		}
	}

	void touched() {
		foreach (PrepareNote note in notes) {
			if (note.holding)
				continue;

			int offset = note.frames - framesBeforeMoment;
			if (offset < -12)
				return;

			Grader.gradeLevel grade;
			if (offset >= -3 && offset <= 3)
				grade = Grader.gradeLevel.PERFECT;
			else if (offset >= -8 && offset <= -4)
				grade = Grader.gradeLevel.EARLY;
			else if (offset >= 4 && offset <= 8)
				grade = Grader.gradeLevel.LATE;
			else
				grade = Grader.gradeLevel.BAD;

			if (note.which == GameConfig.NoteTypes.HOLD) {
				note.holding = true;
				note.grade = grade;
			}
			else {
				judge(note, grade);
			}
			return;
		}
	}

	void touchMoving() {
		foreach (PrepareNote note in notes) {
			note.releasedFrames = 0;
		}
	}

	void judge(PrepareNote note, Grader.gradeLevel grade) {
		notes.Remove(note);
		Destroy(note.noteAlias.gameObject);

		if (grade != Grader.gradeLevel.MISS) {
			ClickedHint clickedHint = Instantiate(clickedHint_mother, transform.position, transform.rotation) as ClickedHint;
			clickedHint.transform.parent = transform.parent;
			clickedHint.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			clickedHint.gameObject.SetActive(true);
			clickedHint.setDestoryItself();
			clickedHint.playSoundEffect = true;
		}

		Grader.Instance.grading(player_ID, grade);
		if (TempoGrader.Instance != null)
			TempoGrader.Instance.grading(position_ID, grade);
	}
}
