/*
 * Runs the game in this process the way the start program does: a fresh data folder, the scenes
 * as Scenes.cs builds them, and the player's commands or mouse. The engine stand-in is one per
 * process, so the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static StringWriter Output;
	public static string Data;

	public static string Root
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	// A fresh data folder; with the Glorious package in its Songs/ when asked, as after a download.
	public static string NewData(bool glorious = true)
	{
		Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Data);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
		if (glorious) MakePackage(Data);
		return Data;
	}

	// The Glorious package, as start.sh makes it: the game's tools run in FOLDER, plus the placeholders.
	public static void MakePackage(string folder)
	{
		string cwd = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try { Program.Main(new[] { "--make-songs" }); }
		finally { Directory.SetCurrentDirectory(cwd); }
		foreach (string ext in new[] { ".jpg", ".mp3" })
			File.Copy(Path.Combine(Root, "stubs", "Glorious" + ext), Path.Combine(folder, "Songs", "Glorious", "Glorious" + ext));
	}

	// A one-song package of the game's own types at 150 BPM, so that a fixed frame lasts one frame
	// and a step six. The last note of a table never plays: the tables end on a spare one.
	public static void Song(int fullCombo, params Note[] notes)
	{
		string dir = Path.Combine(Data, "Songs", "Test");
		Directory.CreateDirectory(dir);
		BinaryFormatter bf = new BinaryFormatter();
		SongProfile profile = new SongProfile("Test", "Tester", 150f, 30, 1, 1, 1, 100000, 100000, 100000,
			fullCombo, fullCombo, fullCombo, MD5HashCodeGtr.getMD5HashCode("Test"), 0f, 10f);
		using (FileStream fs = File.Create(Path.Combine(dir, "Test.info"))) bf.Serialize(fs, profile);
		NoteTable table = new NoteTable { easyNoteTable = notes.Append(At(999, 0, GameConfig.NoteTypes.CLICK)).ToArray() };
		using (FileStream fs = File.Create(Path.Combine(dir, "Test.nt"))) bf.Serialize(fs, table);
	}

	public static Note At(int step, int who, GameConfig.NoteTypes which, int howLong = 0)
	{
		return new Note(2, 3, who, which, howLong) { when = step };
	}

	public static string Run(string scene, string commands = "")
	{
		Output = new StringWriter();
		Program.run(scene, new StringReader(commands), Output);
		return Output.ToString();
	}

	// Goes on with the game as it stands; returns what it printed.
	public static string Do(string commands)
	{
		int from = Output.GetStringBuilder().Length;
		Program.execute(new StringReader(commands), Output);
		return Output.ToString().Substring(from);
	}

	// From the title to the first song's play scene, through the buttons, until the ready hint ends.
	public static void StartPlay(bool battle = false, string difficultyBox = "-3 -2.5")
	{
		Run("Title", (battle ? "click 2.5 -3" : "click -2.5 -3") + "\nwait 1\nclick 0 0\nwait 2\nclick " + difficultyBox + "\nwait 1");
		while (Application.loadedLevelName == "SongSelection") Engine.Frame();
		do Engine.Frame(); while (Time.timeScale == 0f);
	}

	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.name == name);
	}

	public static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	public static string SpriteOf(string name)
	{
		return Get<SpriteRenderer>(name).sprite.name;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	// Holds the mouse at a world point (or lets it go) for one frame.
	public static void Mouse(bool held, Vector3 at)
	{
		Input.SetMouse(held, Camera.main.WorldToScreenPoint(at));
		Engine.Frame();
	}

	public static void Touch(string name)
	{
		Mouse(true, Find(name).transform.position);
		Mouse(false, Find(name).transform.position);
	}

	// Runs frames until a note wakes at the tap point (its approaching alias appears there).
	public static void UntilWake(string tapPoint)
	{
		Vector3 at = Find(tapPoint).transform.position;
		HashSet<GameObject> seen = new HashSet<GameObject>(Aliases());
		for (int i = 0; i < 5000; i++)
		{
			Engine.Frame();
			if (Aliases().Any(a => !seen.Contains(a) && a.transform.position == at)) return;
			seen.UnionWith(Aliases());
		}
		throw new Exception("no note woke at " + tapPoint);
	}

	// Runs frames until a slide has spun in and starts moving (its collider turns on).
	public static GameObject UntilSlideMoves()
	{
		GameObject slide = null;
		while (slide == null || !slide.GetComponent<Collider2D>().enabled)
		{
			Engine.Frame();
			slide = Find("Slide(Clone)");
		}
		return slide;
	}

	static IEnumerable<GameObject> Aliases()
	{
		return Engine.Objects.Where(o => o.name == "NoteAlias(Clone)");
	}

	// Touches the tap point OFFSET fixed frames from the moment of the note that has just woken there.
	public static void TouchAt(string tapPoint, int offset)
	{
		Frames(47 + offset);
		Touch(tapPoint);
	}

	// Perfect, early, late, bad, miss and hit tallies of a player.
	public static int[] Tally(int player = 1)
	{
		ScoreCounter c = ScoreCounter.instance;
		return player == 1 ? new[] { c.perfect_c, c.early_c, c.late_c, c.bad_c, c.miss_c, c.hit_c }
			: new[] { c.perfect_c_P2, c.early_c_P2, c.late_c_P2, c.bad_c_P2, c.miss_c_P2, c.hit_c_P2 };
	}
}
