/*
 * Writes fixed sample data with BinaryFormatter. One song profile goes to a path relative to the
 * working directory. Three song records go under persistentDataPath/Data, each in a file named by
 * MD5HashCodeGtr's result for the song title. The profile also holds that same hash for its title.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class SongInformationCtr {

   public static void createSongProfile()
   {
    BinaryFormatter formatter = new BinaryFormatter();
    
    SongProfile songProfile = new SongProfile("Glorious","SilverP",140f,131,3,2,6,200020,20000,544109,156,100,338, MD5HashCodeGtr.getMD5HashCode("Glorious"), 42f, 15f);
    // FileMode.Create overwrites any existing file. The folder must already exist, or File.Open
    // throws DirectoryNotFoundException.
    FileStream fs = File.Open ("./Songs/Glorious/Glorious.info",FileMode.Create);
    formatter.Serialize(fs, songProfile);
    fs.Close();
}

    public static void createSongRecord()
    {
        BinaryFormatter formatter = new BinaryFormatter();

        SongRecord songRecord = new SongRecord(10, 20, 30);
        // Records are looked up by hashing the same title string. The Data folder has to exist
        // beforehand.
        FileStream fs = File.Open(Application.persistentDataPath + "/Data/" + MD5HashCodeGtr.getMD5HashCode("Pray"), FileMode.Create);
        formatter.Serialize(fs, songRecord);
        fs.Close();

        // The same formatter and variable are reused, and each stream is closed before the next
        // one opens.
        songRecord = new SongRecord(20, 40, 60);
        fs = File.Open (Application.persistentDataPath + "/Data/" + MD5HashCodeGtr.getMD5HashCode("現状ディストラクション"), FileMode.Create);
        formatter.Serialize (fs, songRecord);
        fs.Close ();

        songRecord = new SongRecord(100, 200, 300);
        fs = File.Open (Application.persistentDataPath + "/Data/" + MD5HashCodeGtr.getMD5HashCode("Pacific Rim"), FileMode.Create);
        formatter.Serialize (fs, songRecord);
        fs.Close ();
    }
}
