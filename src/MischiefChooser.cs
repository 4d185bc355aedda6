/*
 * Picks a mischief at random and shows its four hint sprites in turn through SpriteZoomIn. It then
 * hands the mischief to NoteBank for this player and hides itself. launchMischief starts the
 * sequence. FixedUpdate counts each sprite's frames down and calls nextSprite, and OnDisable
 * rewinds the counters for the next launch.
 */
using UnityEngine;
using System;

public class MischiefChooser : MonoBehaviour {

	public Sprite[] evilNoteSprites;
	public Sprite[] speedUpSprites;
	public Sprite[] fadeAwaySprites;
	public SpriteZoomIn spriteZoomIn;
	public NoteBank noteBank;
	public int player_ID;

	int[] hintInterval = {64, 48, 48, 48};
	int index;
	int spriteIndex;
	GameConfig.Mischief mischief;	// generate by random

	void Awake()
	{
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		gameObject.SetActive(false);
	}

	void FixedUpdate () {

		index--;
		if(index < 0)
			nextSprite();
		
	}

	public void launchMischief()
	{
		// The parity of a 0–99 roll chooses between FADEAWAY and SPEEDUP only.
		switch((int)(UnityEngine.Random.value * 100) % 2)
		{
			case 0:
				mischief = GameConfig.Mischief.FADEAWAY;
				break;

			case 1:
				mischief = GameConfig.Mischief.SPEEDUP;
				break;
		}

		spriteZoomIn.gameObject.SetActive(true);
		nextSprite();
	}

	void nextSprite()
	{
		if(spriteIndex == hintInterval.Length)
		{
			noteBank.setMischief(player_ID, mischief);
			spriteZoomIn.gameObject.SetActive(false);
			gameObject.SetActive(false);
			return;
		}

		index = hintInterval[spriteIndex];
		// Set before setSpriteAndReset so the starting zoom uses this sprite's frame count; the
		// four sprites last 64, 48, 48 and 48 steps.
		spriteZoomIn.zoomInFrames = index;

		switch(mischief)
		{
			case GameConfig.Mischief.EVILNOTE:
				spriteZoomIn.setSpriteAndReset(evilNoteSprites[spriteIndex]);
				break;

			case GameConfig.Mischief.SPEEDUP:
				spriteZoomIn.setSpriteAndReset(speedUpSprites[spriteIndex]);
				break;

			case GameConfig.Mischief.FADEAWAY:
				spriteZoomIn.setSpriteAndReset(fadeAwaySprites[spriteIndex]);
				break;
		}


		spriteIndex++;
	}

	void OnDisable()
	{
		index = 10;
		spriteIndex = 0;
	}
}
