using UnityEngine;
using System;

/*This script store user's record manipulated in the game.*/

[Serializable]
public class SongRecord {
	/* new hash code method requires previous records to be removed. */ 
	public int userEasyMaxScore;
	public int uerNormalMaxScore;
	public int userHardMaxScore;
	
	public SongRecord(int easyScore, int normalScore, int hardScore){
		this.userEasyMaxScore = easyScore;
		this.uerNormalMaxScore = normalScore;
		this.userHardMaxScore = hardScore;
	}
}
