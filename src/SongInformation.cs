/*This script keeps one song package found by SongBank: its profile, the user's record and where they lie.*/

public class SongInformation {
	public SongProfile songProfile;
	public SongRecord songRecord;
	public string songDirPath;
	public string recordFilePath;
	public int songPoolID;
}
