using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GamePlaySongInfo : MonoBehaviour {
	
	//This script will be an instance for cross-level communication passing song information.
	//Please initiate this in the "Song Selection" level.
	//After some calculations, pass them into the final grading level.
	
	public static GamePlaySongInfo Instance = null;
	
	public SongInformation songInfo;
	public int difficultySelected;
	public bool firstAssign = true;
	
	//New Things to Pass
	public bool isFullCombo;
	public bool isNewRecord;
	public bool isMaster;
	
	public bool isFullCombo_P2;
	public bool isNewRecord_P2;
	public bool isMaster_P2;
	
	public AudioClip audioClip;
	public Sprite songImage;
	public GameConfig.GameMode gameMode;
	
	//Problem: While loading new level, the informations in SCO are loaded after the SCO is awaken.
	void Awake(){
		if (Instance == null)
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}else if (Instance != this)
		{
			Destroy(gameObject);
		}
	}
	
	void OnLevelWasLoaded (int levelID){
		if(Application.loadedLevelName == "Grading" || Application.loadedLevelName == "Grading_2P")
		{
			int oldRecord = 0;
			int oldMaster = 0;
			int oldFC = 0;
			isNewRecord = false;
			isMaster = false;
			isFullCombo = false;
			isNewRecord_P2 = false;
			isMaster_P2 = false;
			isFullCombo_P2 = false;
			
			switch(difficultySelected)
			{
			case (int)GameConfig.Difficulty.EASY:
				oldRecord = songInfo.songRecord.userEasyMaxScore;
				oldMaster = songInfo.songProfile.easyMaxScore;
				oldFC = songInfo.songProfile.easyFullCombo;
				break;
			case (int)GameConfig.Difficulty.NORMAL:
				oldRecord = songInfo.songRecord.uerNormalMaxScore;
				oldMaster = songInfo.songProfile.normalMaxScore;
				oldFC = songInfo.songProfile.normalFullCombo;
				break;
			case (int)GameConfig.Difficulty.HARD:
				oldRecord = songInfo.songRecord.userHardMaxScore;
				oldMaster = songInfo.songProfile.hardMaxScore;
				oldFC = songInfo.songProfile.hardFullCombo;
				break;
			}
			
			if(ScoreCounter.instance.score > oldRecord)
			{
				if(gameMode == GameConfig.GameMode.SINGLE)
					storeNewRecord(difficultySelected, ScoreCounter.instance.score);
				isNewRecord = true;
			}
			
			if(ScoreCounter.instance.score == oldMaster)
			{
				isMaster = true;
			}
			
			if(ScoreCounter.instance.maxChain == oldFC)
			{
				isFullCombo = true;
			}
			
			if(gameMode == GameConfig.GameMode.BATTLE)
			{
				if(ScoreCounter.instance.score_P2 > oldRecord)
				{
					isNewRecord_P2 = true;
				}
			
				if(ScoreCounter.instance.score_P2 == oldMaster)
				{
					isMaster_P2 = true;
				}
			
				if(ScoreCounter.instance.maxChain_P2 == oldFC)
				{
					isFullCombo_P2 = true;
				}
			}
		}
	}
	
	//First and foremost we need to accept the new score.
	//Next, save the new record immediatelly to the binary file.
	//And last store it into the data bank so that the reselect stage menu could see the result.
	void storeNewRecord(int difficulty, int newMaxScoreRecord) 
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream fs = File.Open(songInfo.recordFilePath, FileMode.Open);
		
		switch(difficulty)
		{
			case (int)GameConfig.Difficulty.EASY:
				songInfo.songRecord.userEasyMaxScore = newMaxScoreRecord;
			break;
			case (int)GameConfig.Difficulty.NORMAL:
				songInfo.songRecord.uerNormalMaxScore = newMaxScoreRecord;
			break;
			case (int)GameConfig.Difficulty.HARD:
				songInfo.songRecord.userHardMaxScore = newMaxScoreRecord;
			break;
		}
		
		bf.Serialize(fs, songInfo.songRecord);
		fs.Close();
		
		SongBank.songBank.setNewRecord(songInfo.songPoolID, songInfo.songRecord);
	}
}
