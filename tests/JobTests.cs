/*
 * One test for each job of the game, played from the start program's scenes with the player's
 * commands, checking what the player sees or what lands on disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Each test begins with NewData, so records and songs written by one test never reach the next.
/// Run loads a scene afresh and replaces the captured output, while Do goes on from the current
/// state and returns only what that step printed; an assertion on Output.ToString() therefore sees
/// everything since the last Run.
/// </summary>
public class JobTests
{
	[Fact]
	public void SplashFadesTheLogoInAndOutThenLoadsDownload()
	{
		NewData();
		// The timings bracket the logo's life: fully opaque by 0.8 s, below half by 2.0 s, and the
		// Download scene only during the next 0.5 s, so the scene change must fall between 2.0 and
		// 2.5 s.
		Run("Company", "wait 0.8");
		Assert.True(Get<SpriteRenderer>("CompanyLogo").material.color.a >= 1f);
		Do("wait 1.2");
		Assert.True(Get<SpriteRenderer>("CompanyLogo").material.color.a < 0.5f);
		Assert.DoesNotContain("scene Download", Output.ToString());
		Assert.Contains("scene Download", Do("wait 0.5"));
	}

	[Fact]
	public void FirstRunDownloadsTheSongsThenLaterRunsGoStraightToTitle()
	{
		// NewData(false) leaves the data folder without songs, so the Download scene has to fetch
		// them; the package is built beside it and served from there.
		string package = NewData(false) + "-package";
		Directory.CreateDirectory(package);
		MakePackage(package);
		Process server = Process.Start(new ProcessStartInfo("python3") { ArgumentList = { Path.Combine(Root, "stubs", "download_server.py"), Path.Combine(package, "Songs"), "0" }, RedirectStandardOutput = true });
		try
		{
			// The server prints its port as its first line of output, and http_proxy sends the
			// game's requests to it.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.StandardOutput.ReadLine());
			Run("Download", "wait 1.5");
			// Moving the served folder away after 1.5 s makes the later requests fail: an
			// exception must appear in the output and no Songs folder may be left in the data
			// folder.
			Directory.Move(Path.Combine(package, "Songs"), package + "-away");
			Assert.Contains("Exception", Do("wait 1"));
			Assert.False(Directory.Exists(Path.Combine(Data, "Songs")));
			Directory.Move(package + "-away", Path.Combine(package, "Songs"));
			Run("Download", "wait 1.5");
			// One of four files is under way here, which is why the bar reads 1/4 = 0.25.
			Assert.Equal("Downloading... 1/4 ( Glorious/Glorious.info )", Get<Text>("StatusText").text);
			Assert.Equal(0.25f, Get<Image>("ProgressBar").fillAmount);
			// By 5 s after the scene started all four files are in, and the Title follows within
			// one more second.
			Do("wait 3.5");
			Assert.Equal("Done!", Get<Text>("StatusText").text);
			Assert.Equal(1f, Get<Image>("ProgressBar").fillAmount);
			Assert.Contains("scene Title", Do("wait 1"));
		}
		finally
		{
			// Killing the server in finally keeps it from outliving a failed assertion.
			server.Kill();
		}
		// Every file of the served Glorious folder must arrive byte for byte.
		foreach (string file in Directory.GetFiles(Path.Combine(package, "Songs", "Glorious")))
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(Data, "Songs", "Glorious", Path.GetFileName(file))));
		Assert.True(Directory.Exists(Path.Combine(Data, "Songs", "CUBE")) && Directory.Exists(Path.Combine(Data, "Songs", "Daybreak")));

		// A name that climbs out of the folder must not produce Outside.txt in the data folder.
		new Downloader().downloadFiles("../Outside.txt");
		Assert.False(File.Exists(Path.Combine(Data, "Outside.txt")));
		// With songs present the Download scene passes straight to Title within 0.1 s; the exact
		// match also proves nothing else was printed.
		Assert.Equal("scene Download\nscene Title\n", Run("Download", "wait 0.1").Replace("\r", ""));
	}

	[Fact]
	public void TitleLoopsItsEffectsItsButtonsSetTheModeAndEscapeQuits()
	{
		NewData();
		// The hint clone is present at 0.4 s, gone at 1.0 s and back at 2.2 s, which is what shows
		// the effect loops.
		string shown = Run("Title", "wait 0.4\nshow");
		Assert.Contains("ClickedHintAlias(Clone)", shown);
		Assert.Contains("Resolution (7.00, -4.70) \"1280 x 720\"", shown);
		Assert.DoesNotContain("ClickedHintAlias(Clone)", Do("wait 0.6\nshow"));
		Assert.Contains("ClickedHintAlias(Clone)", Do("wait 1.2\nshow"));

		// The right button at (2.5, -3) sets BATTLE; the button at (-7.8, -4.5) returns to Title,
		// where the left button at (-2.5, -3) sets SINGLE.
		Assert.Contains("scene SongSelection", Do("click 2.5 -3\nwait 0.6"));
		Assert.Equal(GameConfig.GameMode.BATTLE, GamePlaySongInfo.Instance.gameMode);
		Do("click -7.8 -4.5\nwait 0.6\nclick -2.5 -3\nwait 0.6");
		Assert.Equal(GameConfig.GameMode.SINGLE, GamePlaySongInfo.Instance.gameMode);

		// The exact match shows that after Escape the following show prints nothing.
		Assert.Equal("scene Title\n", Run("Title", "key Escape\nshow").Replace("\r", ""));
	}

	[Fact]
	public void SongListShowsTheSongsScrollsWrappingWithATickAndGoesHome()
	{
		NewData();
		string shown = Run("Title", "click -2.5 -3\nwait 1\nshow");
		Assert.Contains("\"Glorious\"", shown);
		Assert.Contains("\"SilverP\"", shown);
		Assert.Contains("\"BPM: 140\tDuration: 2m11s\"", shown);
		Assert.Equal("EasyLevelR3", SpriteOf("EasyLevel3"));
		// Opening the list already writes a record with a zero best score for Glorious, stored
		// under the MD5 code of its name.
		using (FileStream fs = File.OpenRead(Path.Combine(Data, "Data", MD5HashCodeGtr.getMD5HashCode("Glorious"))))
			Assert.Equal(0, ((SongRecord)new BinaryFormatter().Deserialize(fs)).userEasyMaxScore);

		Assert.True(Find("ListBox0").transform.position.y > 4f);
		// Dragging up by 3 units over half a second carries the first box from above y = 4 to
		// below 0, and the drag must both tick and spin the scratcher.
		Do("press 0 0\nmove 0 3 0.5\nrelease\nwait 0.5");
		Assert.True(Find("ListBox0").transform.position.y < 0f);
		Assert.Equal("MENU_TICKING", Get<SoundEffects>("SoundEffects").audioSource.clip.name);
		Assert.NotEqual(0f, Find("Scratcher").transform.eulerAngles.z);
		Assert.Contains("scene Title", Do("click -7.8 -4.5\nwait 0.6"));
	}

	[Fact]
	public void SongDetailShowsPreviewImageAndBestScoresAndBackReturns()
	{
		NewData();
		string shown = Run("Title", "click -2.5 -3\nwait 1\nclick 0 0\nwait 1\nshow");
		Assert.Contains("SongImage (0.00, 1.20) [Glorious]", shown);
		Assert.Contains("EasyScore (-3.00, -1.00) \"0.0000%\"", shown);
		Assert.Contains("HardScore (3.00, -1.00) \"0.0000%\"", shown);
		Assert.Contains("EasyBox (-3.00, -2.50) [EasyBox] collider", shown);
		Assert.Contains("BackButton (-7.80, 4.50) [BackButton] collider", shown);
		// While the detail is open the fourth list box is absent from what is shown; after Back it
		// reappears and the detail's objects are gone.
		Assert.DoesNotContain("ListBox3 (-0.44, 0.00) [ListBoxR] collider", shown);
		AudioSource music = Get<AudioSource>("MusicPlayer");
		Assert.Equal("Glorious", music.clip.name);
		// The preview starts at 42 s, and after 16 s of play its time still reads 42 while it
		// keeps playing.
		Assert.Equal(42f, music.time);
		Assert.True(music.isPlaying && music.volume == 1f);
		Do("wait 16");
		Assert.Equal(42f, music.time);
		Assert.True(music.isPlaying);

		shown = Do("click -7.8 4.5\nwait 1\nshow");
		Assert.Contains("ListBox3 (-0.44, 0.00) [ListBoxR] collider", shown);
		Assert.DoesNotContain("BackButton", shown);
		Assert.DoesNotContain("SongImage", shown);
		Assert.DoesNotContain("EasyBox", shown);
	}

	[Fact]
	public void ADifficultyBoxStartsTheSongHandingItOver()
	{
		NewData();
		// (3, -2.5) is the HardBox, mirroring the EasyBox at (-3, -2.5); it grows at once, and the
		// next scene follows within 1.6 s with difficulty 2 and the song's clip and image handed
		// over.
		Run("Title", "click 2.5 -3\nwait 1\nclick 0 0\nwait 1\nclick 3 -2.5\nwait 0.1");
		Assert.True(Find("HardBox").transform.localScale.x > 1f);
		Assert.Contains("scene BattleMode", Do("wait 1.5"));
		GamePlaySongInfo info = GamePlaySongInfo.Instance;
		Assert.Equal("Glorious", info.songInfo.songProfile.songName);
		Assert.Equal(2, info.difficultySelected);
		Assert.Equal("Glorious", info.audioClip.name);
		Assert.Equal("Glorious", info.songImage.name);
	}

	[Fact]
	public void SinglePlayWakesEveryNoteOfTheTableAndEndsOnGrading()
	{
		NewData();
		// StartPlay's default box is the EasyBox, hence level 3 in the easy colour.
		StartPlay();
		Assert.Equal("Glorious", Get<Text>("SongName").text);
		Assert.Equal("3", Get<Text>("Level").text);
		Assert.Equal(GameConfig.colorEasy, Get<Text>("Level").color);
		Assert.Equal("Easy", SpriteOf("Difficulty"));
		Assert.True(Get<AudioSource>("MusicPlayer").isPlaying);
		Do("wait 60");
		// Glorious lasts 131 s (2m11s), so after 60 s the bar should be near 60 / 131 = 0.46.
		Assert.InRange(Get<Image>("SongTime").fillAmount, 0.4f, 0.5f);
		// Grading must come after 130 s but by 132 s, just after the 131-s song; with no touches
		// every one of its 156 easy notes (its full combo, checked in the song-tools test) is a
		// miss.
		Assert.DoesNotContain("scene Grading", Do("wait 70"));
		Assert.Contains("scene Grading", Do("wait 2"));
		Assert.Equal(156, ScoreCounter.instance.miss_c);
		Assert.DoesNotContain("Exception", Output.ToString());
	}

	[Fact]
	public void PauseMenuResumesRetriesAndGoesBack()
	{
		NewData();
		StartPlay();
		// (8.2, 4.4) is the pause button; pausing freezes time and music and enables the resume
		// button's collider.
		Do("click 8.2 4.4\nwait 0.5");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Get<AudioSource>("MusicPlayer").isPlaying);
		Assert.True(Get<Collider2D>("ResumeButton").enabled);
		// After resuming, 2 s are allowed before time and music must run again.
		Do("click 0 1.5\nwait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Get<AudioSource>("MusicPlayer").isPlaying);
		Assert.False(Find("ResumeButton").activeSelf);

		// Retry at (0, 0) reloads GamePlay; back at (0, -1.5) leads to SongSelection, and time
		// must be running again so that scene is not frozen.
		Assert.Contains("scene GamePlay", Do("click 8.2 4.4\nwait 0.5\nclick 0 0\nwait 1"));
		Assert.Contains("scene SongSelection", Do("wait 2\nclick 8.2 4.4\nwait 0.5\nclick 0 -1.5\nwait 1"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BattleHitsFillTheEnergyBarWhoseLaunchTroublesTheOtherPlayer()
	{
		NewData(false);
		// 24 clicks on steps 10, 12, ..., 56 cycle through tap points 0 to 8, then 12 more on
		// point 4 from step 120 every 15 steps.
		Song(40, Enumerable.Range(0, 24).Select(i => At(10 + 2 * i, i % 9, GameConfig.NoteTypes.CLICK))
			.Concat(Enumerable.Range(0, 12).Select(i => At(120 + 15 * i, 4, GameConfig.NoteTypes.CLICK))).ToArray());
		StartPlay(true);
		Dictionary<GameObject, int> woke = new Dictionary<GameObject, int>();
		// The loop runs until 48 aliases have woken and 48 frames have passed since the latest;
		// each Mouse call is one frame.
		for (int frame = 0; woke.Count < 48 || frame <= woke.Values.Max() + 48; frame++)
		{
			// An alias is pressed 48 frames after it woke, the same moment TouchAt uses (47
			// frames, then the press frame), and only aliases left of x = 0, so just one player
			// hits.
			GameObject due = woke.Where(w => w.Value + 48 == frame).Select(w => w.Key).FirstOrDefault(a => a.transform.position.x < 0f);
			Mouse(due != null, due == null ? Vector3.zero : due.transform.position);
			foreach (GameObject alias in Engine.Objects.Where(o => o.name == "NoteAlias(Clone)" && !woke.ContainsKey(o)))
				woke[alias] = frame;
		}
		Mouse(false, Vector3.zero);
		Frames(60);
		// All 24 early notes are perfect, filling that player's bar while the other's still
		// charges.
		Assert.Equal(24, ScoreCounter.instance.perfect_c);
		Assert.Equal("EnergyFull", SpriteOf("EnergyBar"));
		Assert.Equal("EnergyCharging", SpriteOf("EnergyBarP2"));

		Touch("EnergyBar");
		Assert.Equal("EnergyLaunched", SpriteOf("EnergyBar"));
		Assert.True(Find("MischiefChooser").activeSelf);
		while (Find("MischiefChooser").activeSelf) Engine.Frame();

		// The next note on point 4 wakes on both sides; after 46 frames this player's alias is
		// opaque while the other's was hidden or has almost faded.
		UntilWake("TapPointP2_4");
		GameObject mine = Engine.Objects.Last(o => o.name == "NoteAlias(Clone)" && o.transform.position == Find("TapPoint_4").transform.position);
		GameObject theirs = Engine.Objects.Last(o => o.name == "NoteAlias(Clone)" && o.transform.position == Find("TapPointP2_4").transform.position);
		bool mineShown = mine.activeSelf, theirsShown = theirs.activeSelf;
		Frames(46);
		Assert.True(mineShown && mine.GetComponent<SpriteRenderer>().material.color.a >= 1f);
		Assert.True(!theirsShown || theirs.GetComponent<SpriteRenderer>().material.color.a < 0.1f);

		// Up to 1200 frames are allowed for the launched bar to return to charging.
		for (int i = 0; i < 1200 && SpriteOf("EnergyBar") != "EnergyCharging"; i++) Engine.Frame();
		Assert.Equal("EnergyCharging", SpriteOf("EnergyBar"));
	}

	[Fact]
	public void ResultsRevealTheRunAndKeepANewBestForTheSongDetail()
	{
		NewData(false);
		Song(1, At(10, 0, GameConfig.NoteTypes.CLICK));
		StartPlay();
		UntilWake("TapPoint_0");
		// Offset 0 touches on the note's own moment, so the single note is perfect and the run
		// ends in a full combo.
		TouchAt("TapPoint_0", 0);
		while (Application.loadedLevelName != "Grading") Engine.Frame();
		// 2.5 s lets every part of the result reveal itself before the show.
		string shown = Do("wait 2.5\nshow");
		foreach (string seen in new[] { "SongBanner", "SongImage (-5.00, 2.00) [NoImage]", "SongTitle (0.00, 4.80) \"Test\"", "StatisticFrame", "ScoreCircle", "Congratulate", "NewRecord",
			"RankText (-5.00, -2.00) [RankFull]", "\"100.0000%\"", "PerfectCount (5.00, 2.00) \"1\"", "GoodCount (5.00, 1.00) \"0\"", "MissCount (5.00, -1.00) \"0\"",
			"MaxChainCount (5.00, -2.00) \"1\"", "RetryButton (-4.00, -4.30) [RetryButton] collider", "HomeButton" })
			Assert.Contains(seen, shown);
		Assert.DoesNotContain("NiceTry", shown);
		// 100000 is the easy max score the Song helper writes into the profile.
		using (FileStream fs = File.OpenRead(Path.Combine(Data, "Data", MD5HashCodeGtr.getMD5HashCode("Test"))))
			Assert.Equal(100000, ((SongRecord)new BinaryFormatter().Deserialize(fs)).userEasyMaxScore);

		// (0, -4.3) is the middle button; it leads to SongSelection and restores time.
		Assert.Contains("scene SongSelection", Do("click 0 -4.3\nwait 0.6"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("EasyScore (-3.00, -1.00) \"100.0000%\"", Do("click 0 0\nwait 1\nshow"));

		// Playing easy again without touching for 37 s ends in a miss, so NiceTry shows and no new
		// record.
		Do("click -3 -2.5\nwait 37");
		shown = Do("show");
		Assert.Contains("NiceTry", shown);
		Assert.DoesNotContain("NewRecord", shown);
		Assert.Contains("scene GamePlay", Do("click -4 -4.3\nwait 0.6"));
		Assert.Contains("scene Title", Do("wait 37\nclick 4 -4.3\nwait 0.6"));
		// The worse runs leave the best score of 100000 in place.
		using (FileStream fs = File.OpenRead(Path.Combine(Data, "Data", MD5HashCodeGtr.getMD5HashCode("Test"))))
			Assert.Equal(100000, ((SongRecord)new BinaryFormatter().Deserialize(fs)).userEasyMaxScore);
	}

	[Fact]
	public void BattleResultsShowBothPlayersAndKeepNoRecord()
	{
		NewData();
		StartPlay(true);
		Assert.Equal("0.0000%", Get<Text>("ScoreText_P2").text);
		// 132 s passes the 131-s song; both players missed all 156 notes and score 0%, and no
		// record is offered in battle.
		Do("wait 132");
		string shown = Do("wait 2.5\nshow");
		Assert.Contains("scene Grading_2P", Output.ToString());
		foreach (string seen in new[] { "MissCountL (-1.50, -1.00) \"156\"", "MissCountR (3.50, -1.00) \"156\"", "PerfectCountR (3.50, 2.00) \"0\"",
			"MaxChainCountL (-1.50, -2.00) \"0\"", "ScorePercentL (-6.50, -3.30) \"0.0000%\"", "ScorePercentR (6.50, -3.30) \"0.0000%\"",
			"RankTextL (-6.50, -2.00) [RankD]", "RankTextR (6.50, -2.00) [RankD]", "RetryButton (-4.00, -4.30) [RetryButton] collider",
			"SongSelectionButton (0.00, -4.30) [SongSelectionButton] collider", "HomeButton (4.00, -4.30) [HomeButton] collider" })
			Assert.Contains(seen, shown);
		Assert.DoesNotContain("NewRecord", shown);
		Assert.Contains("scene BattleMode", Do("click -4 -4.3\nwait 0.6"));
		// Retry replays the battle and, after another full run, gives the same counts.
		Assert.Contains("MissCountR (3.50, -1.00) \"156\"", Do("wait 137\nshow"));
	}

	[Fact]
	public void TempoPracticeWakesAClickOnEachPointInTurnAndJudgesATouch()
	{
		NewData(false);
		Run("Tempo");
		List<float> woke = new List<float>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		// 150 frames cover the first five wakes, which go through the four points left to right
		// and then start again at -4.5.
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			foreach (GameObject alias in Engine.Objects.Where(o => o.name == "NoteAlias(Clone)" && seen.Add(o)))
				woke.Add(alias.transform.position.x);
		}
		Assert.Equal(new[] { -4.5f, -1.5f, 1.5f, 4.5f, -4.5f }, woke);

		// A click on the first point 1.2 s in is judged PERFECT; the first bar is left half
		// transparent and stops while the next keeps moving right.
		Run("Tempo", "wait 1.2\nclick -4.5 0.5");
		Assert.Equal("PERFECT", SpriteOf("TempoGradeText"));
		GameObject[] bars = Engine.Objects.Where(o => o.name == "TempoBar(Clone)").ToArray();
		Assert.Equal(0.5f, bars[0].GetComponent<SpriteRenderer>().material.color.a);
		float x = bars[0].transform.position.x, next = bars[1].transform.position.x;
		Do("wait 0.2");
		Assert.Equal(x, bars[0].transform.position.x);
		Assert.True(bars[1].transform.position.x > next);
	}

	[Fact]
	public void SongToolsWriteTheGloriousPackageThatTheGameReadsBack()
	{
		NewData();
		Run("Title", "click -2.5 -3\nwait 0.6");
		// Only Glorious is in the bank, although the tools also write a record for Pray.
		Assert.Equal(1, SongBank.songBank.getNumOfSong());
		SongProfile profile = SongBank.songBank.getSong(0).songProfile;
		Assert.Equal(("Glorious", "SilverP", 140f, 131, 156, 200020), (profile.songName, profile.artist, profile.songBPM, profile.duration, profile.easyFullCombo, profile.easyMaxScore));
		// The profile's code is the uppercase hex MD5 of the UTF-8 name, the same form used to
		// name record files.
		Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("Glorious"))), profile.hashCode);
		using (FileStream fs = File.OpenRead(Path.Combine(Data, "Songs", "Glorious", "Glorious.nt")))
		{
			NoteTable table = (NoteTable)new BinaryFormatter().Deserialize(fs);
			Assert.Equal((6 - 2) * 4 + 1 - 3, table.easyNoteTable[0].when);
			Assert.Equal(GameConfig.NoteTypes.HOLD, table.easyNoteTable[0].which);
			Assert.Equal(2, table.normalNoteTable.Length);
		}
		using (FileStream fs = File.OpenRead(Path.Combine(Data, "Data", Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("Pray"))))))
		{
			SongRecord record = (SongRecord)new BinaryFormatter().Deserialize(fs);
			// The Pray record, read by that same name form, holds 10, 20 and 30 as its easy,
			// normal and hard bests.
			Assert.Equal((10, 20, 30), (record.userEasyMaxScore, record.uerNormalMaxScore, record.userHardMaxScore));
		}
	}
}
