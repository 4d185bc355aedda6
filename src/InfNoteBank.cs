/*
 * Emits a click note every 0.6 s, cycling lanes 0 to 3 and opening a grading bar for each lane. It
 * also sets the fixed step so that one 0.6 s beat spans GameConfig.framePerBeats steps.
 */
using UnityEngine;

public class InfNoteBank : MonoBehaviour
{
	// Seconds.
	private float stepTime;
	private int stepCounter;
	private int tapPointAssignID;

	public TapPoint[] tapPoints= new TapPoint[4];

	void Start()
	{
		stepTime = 0.15f;
		Time.fixedDeltaTime = ( 0.6f / GameConfig.framePerBeats ); 
		stepCounter = 0;
    }
	
	void Update()
	{
		if( Time.timeSinceLevelLoad > ( stepTime * stepCounter ) )
		{
			// Four 0.15 s steps make the 0.6 s gap.
			stepCounter += 4;

			tapPoints[tapPointAssignID].wakeUpPrepareNote(
				GameConfig.NoteTypes.CLICK, 0, GameConfig.Mischief.NONE );
			TempoGrader.Instance.createNewBar( tapPointAssignID );

			if( tapPointAssignID + 1 == tapPoints.Length )
				tapPointAssignID = 0;
			else
				++tapPointAssignID;		
		}
	}
}
