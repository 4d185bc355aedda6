/*
 * Holds one song's description as read from a .info file: title, artist, tempo, length,
 * per-difficulty levels, and the preview window. It also holds the max score and full-combo chain
 * values that gameplay results are compared with to set isMaster and isFullCombo, and the hash
 * that names the record file. Since it is binary-serialized, its field names and types form the
 * file format.
 */
using UnityEngine;
using System;

/*This script stores each parts of song record*/

[Serializable]
public class SongProfile{
	
	public string songName;
	public string artist;
	public float songBPM;
	public int duration;
	public int easyLevel;
	public int normalLevel;
	public int hardLevel;
	
	public int easyMaxScore;
	public int normalMaxScore;
	public int hardMaxScore;
	
	public int easyFullCombo;
	public int normalFullCombo;
	public int hardFullCombo;
	
	public string hashCode;
	
	public float previewStartTime;
	public float previewLength;
	
	public SongProfile(string name, string artist, float BPM, int duration
		,int easy,int normal,int hard
		,int easyMaxScore,int normalMaxScore,int hardMaxScore
		, int easyFullCombo,int normalFullCombo, int hardFullCombo
		, string hashStr
		, float start, float length){
		this.songName = name;
		this.artist = artist;
		this.songBPM = BPM;
		this.duration = duration;
		
		this.easyLevel = easy;
		this.normalLevel = normal;
		this.hardLevel = hard;
		
		this.easyMaxScore = easyMaxScore;
		this.normalMaxScore = normalMaxScore;
		this.hardMaxScore = hardMaxScore;
		
		this.easyFullCombo = easyFullCombo;
		this.normalFullCombo = normalFullCombo;
		this.hardFullCombo = hardFullCombo;
		
		this.hashCode = hashStr;
		
		// The argument order differs: start goes to previewStartTime and length to previewLength.
		this.previewLength = length;
		this.previewStartTime = start;
	}

}
