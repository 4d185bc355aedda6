/*
 * The start program, doing the engine's part: it registers a builder for each scene (Scenes.cs),
 * starts at the first scene and runs the engine stand-in's frame loop on commands read one a line
 * from standard input, until the input ends or the game quits. With --make-songs it writes the
 * Glorious song package with the game's own tools, in the current folder, and exits.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static Vector3 pointer;

	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "--make-songs")
		{
			Directory.CreateDirectory("Songs/Glorious");
			Directory.CreateDirectory(Application.persistentDataPath + "/Data");
			NoteTableCreator.createNoteTableData();
			SongInformationCtr.createSongProfile();
			SongInformationCtr.createSongRecord();
			return 0;
		}
		run(args.Length > 0 ? args[0] : "Company", Console.In, Console.Out);
		return 0;
	}

	public static void run(string scene, TextReader input, TextWriter output)
	{
		Engine.log = output;
		Scenes.register(output);
		Engine.Start(scene);
		execute(input, output);
	}

	// Runs the commands on the game as it stands.
	public static void execute(TextReader input, TextWriter output)
	{
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			switch (word[0])
			{
				case "wait":
					frames(number(word[1]));
					break;
				case "click":
					press(number(word[1]), number(word[2]));
					release();
					break;
				case "press":
					press(number(word[1]), number(word[2]));
					break;
				case "move":
					Vector3 from = pointer, to = new Vector3(number(word[1]), number(word[2]), 0f);
					int count = Math.Max(1, (int)Math.Round(number(word[3]) / Engine.frameTime));
					for (int i = 1; i <= count && !Engine.quit; i++)
					{
						setPointer(true, from + (to - from) * ((float)i / count));
						Engine.Frame();
					}
					break;
				case "release":
					release();
					break;
				case "key":
					KeyCode key = Enum.Parse<KeyCode>(word[1]);
					Input.SetKey(key, true);
					frames(0f);
					Input.SetKey(key, false);
					break;
				case "show":
					show(output);
					break;
				default:
					output.WriteLine("unknown command: " + line);
					break;
			}
		}
	}

	static float number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// Runs the frames of S seconds, at least one.
	static void frames(float seconds)
	{
		int count = Math.Max(1, (int)Math.Round(seconds / Engine.frameTime));
		for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
	}

	static void press(float x, float y)
	{
		setPointer(true, new Vector3(x, y, 0f));
		frames(0f);
	}

	static void release()
	{
		setPointer(false, pointer);
		frames(0f);
	}

	static void setPointer(bool held, Vector3 worldPoint)
	{
		pointer = worldPoint;
		Input.SetMouse(held, Camera.main.WorldToScreenPoint(worldPoint));
	}

	// One line for each active object that shows a text, a sprite or has an enabled collider.
	static void show(TextWriter output)
	{
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			Text text = go.GetComponent<Text>();
			GUIText guiText = go.GetComponent<GUIText>();
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			Collider2D collider = go.GetComponent<Collider2D>();
			string line = "";
			if (text != null) line += " \"" + text.text + "\"";
			if (guiText != null) line += " \"" + guiText.text + "\"";
			if (sprite != null && sprite.enabled && sprite.sprite != null) line += " [" + sprite.sprite.name + "]";
			if (collider != null && collider.enabled) line += " collider";
			if (line == "") continue;
			Vector3 p = go.transform.position;
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}){3}", go.name, p.x, p.y, line));
		}
	}
}
