/*
 * Checks that GameSetting creates, recovers and round-trips its properties file, and that the
 * Grading scene ranks a score and shows its counts. Results are set straight on a new ScoreCounter
 * and the Grading scene is loaded for each case, so no song is played.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class SettingAndResultTests
{
	[Fact]
	public void GameSettingMakesDefaultsKeepsThemForAnUnreadableFileAndReadsSavedValuesBack()
	{
		string file = Path.Combine(NewData(false), "setting.properties");
		Run("Title");
		SettingProperties properties = GameSetting.Instance.properties;
		// A fresh data folder gives these defaults and writes them out to setting.properties.
		Assert.Equal((0f, false, true, true, true), (properties.noteAdjust, properties.enableGameplayBackground, properties.enablePreviewPartLooping, properties.enableTapPointSound, properties.enableBackgroundAnimation));
		Assert.Contains("\"enablePreviewPartLooping\":true", File.ReadAllText(file));

		File.WriteAllText(file, "{ not json");
		Run("Title");
		properties = GameSetting.Instance.properties;
		Assert.Equal((0f, false, true, true, true), (properties.noteAdjust, properties.enableGameplayBackground, properties.enablePreviewPartLooping, properties.enableTapPointSound, properties.enableBackgroundAnimation));
		// An unparsable file falls back to defaults and is left untouched rather than overwritten.
		Assert.Equal("{ not json", File.ReadAllText(file));

		File.WriteAllText(file, "{\"noteAdjust\":0.5,\"enableGameplayBackground\":true}");
		Run("Title");
		GameSetting.Instance.properties.enableTapPointSound = false;
		GameSetting.Instance.saveSetting();
		Run("Title");
		properties = GameSetting.Instance.properties;
		// Fields missing from the file keep their defaults. A saved change survives the next start
		// together with the values that were read.
		Assert.Equal((0.5f, true, true, false, true), (properties.noteAdjust, properties.enableGameplayBackground, properties.enablePreviewPartLooping, properties.enableTapPointSound, properties.enableBackgroundAnimation));
	}

	[Fact]
	public void ResultsRankThePercentByItsBandAndCountUpToTheExactNumber()
	{
		NewData(false);
		Song(1, At(10, 0, GameConfig.NoteTypes.CLICK));
		Run("Title", "click -2.5 -3\nwait 0.6");
		GamePlaySongInfo.Instance.songInfo = SongBank.songBank.getSong(0);
		GamePlaySongInfo.Instance.songImage = SongProfileHandler.profileHandler.noImage;
		ScoreCounter counter = new GameObject("ScoreCounter").AddComponent<ScoreCounter>();
		// Perfect is 7 and early plus late is also 7, so both count labels must read "7".
		counter.perfect_c = 7;
		counter.early_c = 2;
		counter.late_c = 5;
		// Each band is checked on both sides of its lower bound. For example, 94999 is still A
		// while 95000 is S, and only scores below 60000 show NiceTry.
		foreach ((int score, string rank, string message) in new[] { (100000, "RankFull", "Congratulate"), (95000, "RankS", "Congratulate"), (94999, "RankA", "Congratulate"),
			(90000, "RankA", "Congratulate"), (89999, "RankB", "Congratulate"), (80000, "RankB", "Congratulate"), (79999, "RankC", "Congratulate"),
			(60000, "RankC", "Congratulate"), (59999, "RankD", "NiceTry") })
		{
			counter.score = score;
			Application.LoadLevel("Grading");
			// Gives the count-up time to reach the exact number before the checks run.
			Do("wait 1.5");
			Assert.Equal(rank, SpriteOf("RankText"));
			Assert.True(Find(message).activeSelf);
			Assert.False(Find(message == "NiceTry" ? "Congratulate" : "NiceTry").activeSelf);
		}
		Assert.Equal("7", Get<UnityEngine.UI.Text>("PerfectCount").text);
		Assert.Equal("7", Get<UnityEngine.UI.Text>("GoodCount").text);
	}
}
