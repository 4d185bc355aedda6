/*
 * Builds the list of installed songs and the player's saved scores for each when the first
 * instance awakes, and keeps it across scene loads. The Data folder is ensured before scanning,
 * because each song's record is looked up or created there. Each song gets its pool index as
 * songPoolID, which is the index getSong and setNewRecord take.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SongBank : MonoBehaviour {
	
	public static SongBank songBank = null;
	SongInformation[] songPool;
	
	void Awake(){
		//SongBank is a singleton class.
		Time.fixedDeltaTime = 1f/36f;
		if (songBank == null)
		{
			DontDestroyOnLoad(gameObject);
			songBank = this;
		}else if (songBank != this)
		{
			Destroy (gameObject);
			return;
		}
		
		findSongRecordDir();
		initializeSongBank();
	}
	
	void initializeSongBank(){
		/*check Songs folder and find folders, each of them should contain .info and .song file. When found, create new SongInformation and initialize it. */
		ArrayList songLists = new ArrayList();
		// The Songs folder must exist, or Directory.GetDirectories throws.
		string[] subDirs = Directory.GetDirectories(Application.persistentDataPath+"/Songs");
		foreach(string dir in subDirs)
		{
			//Each subDir correspond to a song package containing .info and .song files.
			DirectoryInfo subDirInfo = new DirectoryInfo(dir);
			FileInfo[] songDescriptionFile = subDirInfo.GetFiles("*.info");
			// Skipped folders take no index, so songPoolID stays equal to the array position.
			if(songDescriptionFile.Length == 0) continue;//This subdir doesn't contain any song description file.
			BinaryFormatter bf = new BinaryFormatter();
			// Only the first .info file found is read, and it must hold a
			// BinaryFormatter-serialized SongProfile.
			FileStream fs = File.Open(songDescriptionFile[0].FullName, FileMode.Open);
			SongInformation songInfo = new SongInformation();
			SongProfile songProfile = (SongProfile)bf.Deserialize(fs);
			fs.Close();
			songInfo.songProfile = songProfile;
			
			songInfo = loadSongRecord(songInfo);
			
			songInfo.songDirPath = dir;
			songInfo.songPoolID = songLists.Count;
			songLists.Add(songInfo);
		}
		
		songPool = (SongInformation[])songLists.ToArray(typeof(SongInformation));
	}
	
	
	void findSongRecordDir()
	{
		bool isDirExist = false; 
		string[] subDirs = Directory.GetDirectories(Application.persistentDataPath);
		
		foreach(string dir in subDirs)
		{
			if(string.Compare(Application.persistentDataPath + "/Data", dir)==0)
			{
				isDirExist = true;
				break;
			}
		}
		
		if(!isDirExist)
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/Data");
		}
	}
	
	/*Read the data bank, reconstruct the .dat binaries, and find out whereabouts of the data.*/
	SongInformation loadSongRecord(SongInformation songInfo)
	{
		BinaryFormatter bf = new BinaryFormatter();
		DirectoryInfo dataDirInfo = new DirectoryInfo(Application.persistentDataPath + "/Data");
		FileInfo[] recordFiles = dataDirInfo.GetFiles();
		
		bool isRecBankExist = false;
		string recordFilePath = string.Empty;
		foreach(FileInfo recordFile in recordFiles)
		{
			// A record file matches when its name without extension equals the profile's hashCode.
			if(string.Compare(songInfo.songProfile.hashCode, Path.GetFileNameWithoutExtension(recordFile.FullName))==0)
			{
				isRecBankExist = true;
				recordFilePath = recordFile.FullName;
				songInfo.recordFilePath = recordFilePath;
				break;
			}
		}
		
		FileStream fs;
		SongRecord songRecord;
		
		if(isRecBankExist)
		{
			fs = File.Open(recordFilePath, FileMode.Open);
			songRecord = (SongRecord)bf.Deserialize(fs);
		}else{
			// With no match, a file named by the hash alone is created and filled with a zero
			// record, so later runs find it and storeNewRecord can open it.
			fs = File.Open(Application.persistentDataPath + "/Data/" + songInfo.songProfile.hashCode, FileMode.Create);
			songInfo.recordFilePath = Application.persistentDataPath + "/Data/" + songInfo.songProfile.hashCode;
			songRecord = new SongRecord(0,0,0);
			bf.Serialize(fs, songRecord);
		}
		
		fs.Close();
		songInfo.songRecord = songRecord;
		
		return songInfo;
	}
	
	public SongInformation getSong(int index)
	{
		// index must be from 0 to getNumOfSong() - 1.
		return songPool[index];
	}
	
	public int getNumOfSong()
	{
		return songPool.Length;
	}
	
	public void setNewRecord(int index, SongRecord newRecord)
	{
		songPool[index].songRecord = newRecord;
	}
}
