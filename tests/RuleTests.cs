/*
 * Drives scripted songs through the game one frame or touch at a time and checks the six-slot
 * judgement tally, chain, score and grading flags the game produces. Every test starts from fresh
 * data, builds a song from `At` notes, starts play, and waits for a tap point to wake before it
 * acts, because touches are timed against that wake.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameplayRuleTests
{
	[Fact]
	public void TimingBandsJudgeATouchByItsOffsetFromTheMoment()
	{
		NewData(false);
		// Each pair is a touch offset and the tally slot it should raise. For example, -4 lands in
		// slot 1 while -3 still counts as slot 0, and both ±9 and ±12 land in slot 3.
		int[][] cases = { new[] { 0, 0 }, new[] { 3, 0 }, new[] { -3, 0 }, new[] { -4, 1 }, new[] { -8, 1 }, new[] { 4, 2 }, new[] { 8, 2 }, new[] { -9, 3 }, new[] { -12, 3 }, new[] { 9, 3 }, new[] { 12, 3 } };
		Song(cases.Length + 1, cases.Select((c, i) => At(10 + 12 * i, 0, GameConfig.NoteTypes.CLICK)).Append(At(10 + 12 * cases.Length, 1, GameConfig.NoteTypes.CLICK)).ToArray());
		StartPlay();
		foreach (int[] c in cases)
		{
			UntilWake("TapPoint_0");
			int[] before = Tally();
			TouchAt("TapPoint_0", c[0]);
			int[] after = Tally();
			// Only the expected slot may rise, by exactly one. So for {8, 2} the difference must
			// be {0,0,1,0,0,0}.
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }.Select(i => i == c[1] ? 1 : 0), after.Zip(before, (a, b) => a - b));
		}
		UntilWake("TapPoint_1");
		// At -13 the touch is outside every band, so it neither judges the note nor counts as a
		// miss yet.
		TouchAt("TapPoint_1", -13);
		Assert.Equal(0, Tally()[4]);
		// Slot 4 only rises once the untouched note has run out its time.
		Frames(25);
		Assert.Equal(1, Tally()[4]);
	}

	[Fact]
	public void AHoldKeepsItsPressGradeOnlyWhileThePressStaysOnThePoint()
	{
		NewData(false);
		Song(2, At(10, 0, GameConfig.NoteTypes.HOLD, 4), At(30, 0, GameConfig.NoteTypes.HOLD, 4));
		StartPlay();
		Vector3 at = Find("TapPoint_0").transform.position;
		UntilWake("TapPoint_0");
		// After 47 frames the press is in time, but the grade only lands on the 25th held frame.
		// The 24 frames before it must leave the tally empty.
		Frames(47);
		for (int i = 0; i < 24; i++) Mouse(true, at);
		Assert.Equal(0, Tally().Sum());
		Mouse(true, at);
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Tally());
		Mouse(false, at);

		UntilWake("TapPoint_0");
		Frames(47);
		for (int i = 0; i < 10; i++) Mouse(true, at);
		// Releasing after 10 frames ends the hold early, which adds one slot-4 count and no grade.
		Mouse(false, at);
		Frames(10);
		Assert.Equal(new[] { 1, 0, 0, 0, 1, 0 }, Tally());
	}

	[Fact]
	public void ASlideJudgesEachSegmentOnceHitWhereTouchedMissWhereLeft()
	{
		NewData(false);
		Song(4, At(10, 0, GameConfig.NoteTypes.SLIDE, 22), At(30, 0, GameConfig.NoteTypes.SLIDE, 22));
		StartPlay();
		// Runs twice, holding for 1000 frames and then for 3. The first loop stops as soon as the
		// slide object is gone, so the first pass follows the whole slide and the second leaves it
		// almost at once.
		for (int touchedFrames = 1000; touchedFrames > 0; touchedFrames -= 997)
		{
			GameObject slide = UntilSlideMoves();
			for (int i = 0; i < touchedFrames && slide; i++) Mouse(true, slide.transform.position);
			Mouse(false, Vector3.zero);
			Frames(60);
		}
		// Across both slides, touched segments add three slot-5 counts and the abandoned part adds
		// one slot-4 count.
		Assert.Equal(3, Tally()[5]);
		Assert.Equal(1, Tally()[4]);
	}

	[Fact]
	public void AMissEndsTheChainAndOnlyALongerOneRaisesTheMaxChain()
	{
		NewData(false);
		Song(6, Enumerable.Range(0, 6).Select(i => At(10 + 12 * i, 0, GameConfig.NoteTypes.CLICK)).ToArray());
		StartPlay();
		for (int i = 0; i < 6; i++)
		{
			UntilWake("TapPoint_0");
			if (i != 2) TouchAt("TapPoint_0", 0);
		}
		Frames(60);
		Assert.Equal(new[] { 5, 0, 0, 0, 1, 0 }, Tally());
		// The skipped third note breaks the chain at 2. The final three hits make a chain of 3,
		// which is the only value that raises the maximum.
		Assert.Equal(3, ScoreCounter.instance.maxChain);
	}

	[Fact]
	public void AFlawlessRunEndsOnTheMaxScoreWithAFullCombo()
	{
		NewData(false);
		Song(4, At(10, 0, GameConfig.NoteTypes.CLICK), At(30, 4, GameConfig.NoteTypes.HOLD, 2), At(50, 0, GameConfig.NoteTypes.SLIDE, 22));
		StartPlay();
		UntilWake("TapPoint_0");
		TouchAt("TapPoint_0", 0);
		UntilWake("TapPoint_4");
		Frames(47);
		Vector3 at = Find("TapPoint_4").transform.position;
		for (int i = 0; i < 13; i++) Mouse(true, at);
		Mouse(false, at);
		GameObject slide = UntilSlideMoves();
		while (slide) Mouse(true, slide.transform.position);
		Mouse(false, Vector3.zero);
		Assert.Equal(100000, ScoreCounter.instance.score);
		Assert.Equal(4, ScoreCounter.instance.maxChain);
		Frames(30);
		Assert.Equal("100.0000%", Get<UnityEngine.UI.Text>("ScoreText").text);
		while (Application.loadedLevelName != "Grading") Engine.Frame();
		Assert.True(GamePlaySongInfo.Instance.isMaster);
		Assert.True(GamePlaySongInfo.Instance.isFullCombo);
	}

	[Fact]
	public void PausingKeepsTouchesFromTheNotesUntilPlayResumes()
	{
		NewData(false);
		Song(2, At(10, 0, GameConfig.NoteTypes.CLICK), At(60, 1, GameConfig.NoteTypes.CLICK));
		StartPlay();
		UntilWake("TapPoint_0");
		// Pauses 36 frames after the wake, then stays paused for 20 more. On resume the note must
		// still be live and not yet expired as a miss.
		Frames(36);
		Touch("PauseButton");
		Touch("TapPoint_0");
		Assert.Equal(0, Tally().Sum());
		Frames(20);
		Touch("ResumeButton");
		while (Time.timeScale == 0f) Engine.Frame();
		Touch("TapPoint_0");
		Assert.Equal(1, Tally().Take(4).Sum());
		Assert.Equal(0, Tally()[4]);
	}
}
