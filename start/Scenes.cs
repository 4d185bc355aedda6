/*
 * The game's scenes, built as the Unity editor's scenes would hold them: each builder creates the
 * objects with the game's own components and fills every public field that the scripts read.
 * Clickable objects get a collider on the layer that reaches them: ClickEvent's 14 and 15, or
 * TouchingEvent's note and menu layers. Objects whose Awake or Start hides them are built active,
 * objects that a script shows later are built inactive, and the mothers that scripts copy sit
 * under an inactive holder, as prefab assets would. Where one script's Start uses another's, the
 * used one is built first. Art is a blank placeholder: sprites and sound clips with a name and a
 * size.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene from code, one static builder per scene name, with small helpers at the end
/// that create objects, colliders and named placeholder sprites. The builders only create objects
/// and fill fields; the components' own Awake and Start do the rest once the engine runs them.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Registers each builder under the scene name the game loads by. GamePlay and BattleMode share
	/// one builder and differ only in the battle flag, so a change to play affects both.
	/// </summary>
	public static void register(TextWriter output)
	{
		add(output, "Company", company);
		add(output, "Download", download);
		add(output, "Title", title);
		add(output, "SongSelection", songSelection);
		add(output, "GamePlay", () => play(false));
		add(output, "BattleMode", () => play(true));
		add(output, "Grading", grading);
		add(output, "Grading_2P", grading2P);
		add(output, "Tempo", tempo);
	}

	static void add(TextWriter output, string name, Action build)
	{
		// The registered action writes a "scene NAME" line before building, so in the output each
		// scene change comes ahead of anything the new scene's objects print.
		Engine.AddScene(name, () =>
		{
			output.WriteLine("scene " + name);
			build();
		});
	}

	static void company()
	{
		shown("CompanyLogo", 0f, 0f).AddComponent<CompanyFadeInOut>();
	}

	static void download()
	{
		// The progress bar is an Image with no sprite or text, so Program's show lists no line for
		// it; the status text shows there with its text.
		DownloadManager manager = add<DownloadManager>("DownloadManager", 0f, 0f);
		manager.statusText = text("StatusText", 0f, -2f);
		manager.progressBar = add<Image>("ProgressBar", 0f, -3f);
	}

	static void title()
	{
		SoundEffects soundEffects = sounds();
		add<GamePlaySongInfo>("GamePlaySongInfo", 0f, 0f);
		add<GameSetting>("GameSetting", 0f, 0f);
		add<ClickEvent>("ClickEvent", 0f, 0f);
		GameObject resolution = obj("Resolution", 7f, -4.7f);
		// The resolution display writes into a GUIText on its own object, which Program's show
		// prints along with its text.
		resolution.AddComponent<ResolutionGUI>().resolutionText = resolution.AddComponent<GUIText>();
		SceneFadeInOut fade = doors(false);
		Transform holder = prefabs();

		// The title mask starts shown. fadeIn first fills in the FADE_IN defaults (factor 0.1,
		// final alpha 1), and these three lines override them to fade out toward alpha 0 at 0.05.
		SpriteFadeIn mask = fadeIn(shown("TitleMask", 0f, 0f));
		mask.move_state = GameConfig.MOVE_STATE.FADE_OUT;
		mask.finalAlphaValue = 0f;
		mask.fadeInFactor = 0.05f;

		TitleAnimate animate = add<TitleAnimate>("TitleAnimate", 0f, 0f);
		// Each finger's sprite has the same name as its object. The hold and click points are
		// empty transforms placed on the fingers, at (-5, -1) and (5, -1).
		animate.greenFinger = pumping("GreenFinger", -5f, -1f, "GreenFinger");
		animate.redFinger = pumping("RedFinger", 5f, -1f, "RedFinger");
		animate.titleText = pumping("TitleText", 0f, 2f, "TitleText");
		animate.holdTransform = obj("HoldPoint", -5f, -1f).transform;
		animate.clickTransform = obj("ClickPoint", 5f, -1f).transform;
		animate.clickedHintAlias = hintAliasMother(holder);
		animate.mask = mask;

		TitleButton single = titleButton("SingleButton", -2.5f, GameConfig.GameMode.SINGLE, fade, soundEffects);
		TitleButton battle = titleButton("BattleButton", 2.5f, GameConfig.GameMode.BATTLE, fade, soundEffects);
		// Each title button gets the other as anotherButton. This cross link needs both buttons to
		// exist, so it is set after both calls.
		single.anotherButton = battle;
		battle.anotherButton = single;
	}

	static TitleButton titleButton(string name, float x, GameConfig.GameMode mode, SceneFadeInOut fade, SoundEffects soundEffects)
	{
		// The button's object, sprite and SpritePumping share one name. Its 4 by 1.2 box is on
		// layer 14, which ClickEvent reaches; it lies outside TouchingEvent's mask of layers 8 and
		// 9.
		TitleButton button = pumping(name, x, -3f, name).gameObject.AddComponent<TitleButton>();
		box(button.gameObject, 4f, 1.2f, 14);
		button.buttonType = mode;
		button.sceneFadeInOut = fade;
		button.spritePumping = button.GetComponent<SpritePumping>();
		button.soundEffect = soundEffects;
		return button;
	}

	static void songSelection()
	{
		// SoundEffects is added but not kept, because none of the parts built here takes it.
		sounds();
		add<ClickEvent>("ClickEvent", 0f, 0f);
		add<SongBank>("SongBank", 0f, 0f);
		SceneFadeInOut fade = doors(true);

		SongProfileHandler handler = add<SongProfileHandler>("SongProfileHandler", 0f, 0f);
		handler.musicPlayer = add<AudioSource>("MusicPlayer", 0f, 0f);
		// The no-image fallback is a 1753 by 1008 placeholder; the size only sets the texture and
		// the sprite's rect.
		handler.noImage = art("NoImage", 1753, 1008);
		handler.scrathcher = shown("Scratcher", 6.5f, 0f).AddComponent<Scratcher>();
		handler.upBanner = shown("UpBanner", 0f, 4.5f).AddComponent<Banner>();
		handler.buttomBanner = shown("BottomBanner", 0f, -4.5f).AddComponent<Banner>();
		// The menu and back buttons sit on the same spot, (-7.8, 4.5), with equal boxes. The back
		// button starts inactive, so when the scene loads only the menu button's collider is there
		// to be hit.
		handler.menuButton = ssButton("MenuButton", -7.8f, 4.5f, SS_Buttons.ButtonType.MENU, fade);
		handler.homeButton = ssButton("HomeButton", -7.8f, -4.5f, SS_Buttons.ButtonType.HOME, fade);
		handler.backButton = ssButton("BackButton", -7.8f, 4.5f, SS_Buttons.ButtonType.BACK, fade);
		handler.backButton.gameObject.SetActive(false);
		handler.blackMask = shown("BlackMask", 0f, 0f);
		handler.blackMask.SetActive(false);
		handler.songImage = loading("SongImage", 0f, 1.2f);
		handler.loadingAnimate = loading("LoadingAnimate", 0f, 0f);
		handler.loadingText = loading("LoadingText", 0f, -1f);
		// The line's Image is added to the same object as LineFadeInOut and assigned to its
		// lineImage.
		handler.line = add<LineFadeInOut>("Line", 0f, -0.6f);
		handler.line.lineImage = handler.line.gameObject.AddComponent<Image>();
		handler.line.totalDelayingFrames = 5;
		handler.easyScore = textAnimate("EasyScore", -3f, -1.5f);
		handler.hardScore = textAnimate("HardScore", 3f, -1.5f);
		// Each difficulty box is assigned to two handler fields, so both names refer to one
		// component on one object.
		handler.easyDifficultyBox = handler.boxEasy = difficultyBox("EasyBox", -3f, GameConfig.Difficulty.EASY, fade);
		handler.hardDifficultyBox = handler.boxHard = difficultyBox("HardBox", 3f, GameConfig.Difficulty.HARD, fade);

		// Seven list boxes, each holding its own copies of the four level icon sets. The labels
		// are separate root objects that are given the box's transform to follow.
		SongListBox[] listBoxes = new SongListBox[7];
		for (int i = 0; i < listBoxes.Length; i++)
		{
			GameObject go = shown("ListBox" + i, 0f, 0f);
			box(go, 6f, 1.5f, 15);
			SongListBox listBox = go.AddComponent<SongListBox>();
			listBox.listBoxID = i;
			listBox.numOfListBox = listBoxes.Length;
			listBox.listBoxImages = arts("ListBoxG", "ListBoxR");
			listBox.easyLevelIcons_G = numbered("EasyLevelG", 10);
			listBox.hardLevelIcons_G = numbered("HardLevelG", 10);
			listBox.easyLevelIcons_R = numbered("EasyLevelR", 10);
			listBox.hardLevelIcons_R = numbered("HardLevelR", 10);
			listBox.easyLevelIcon = shown("EasyLevel" + i, 1.8f, -0.4f, go.transform).GetComponent<SpriteRenderer>();
			listBox.hardLevelIcon = shown("HardLevel" + i, 2.5f, -0.4f, go.transform).GetComponent<SpriteRenderer>();
			listBox.songTitle = label("SongTitle" + i, go.transform, -1f, 0.4f);
			listBox.songAritst = label("SongArtist" + i, go.transform, -1f, 0f);
			listBox.songBPM_Buration = label("SongBpmDuration" + i, go.transform, -1f, -0.4f);
			listBoxes[i] = listBox;
		}
		for (int i = 0; i < listBoxes.Length; i++)
		{
			// Links the boxes into a ring. Adding Length before the modulo keeps the index
			// non-negative, so box 0's lastListBox is box 6 and box 6's nextListBox is box 0.
			listBoxes[i].lastListBox = listBoxes[(i + listBoxes.Length - 1) % listBoxes.Length];
			listBoxes[i].nextListBox = listBoxes[(i + 1) % listBoxes.Length];
		}
		handler.songListBoxes = listBoxes;
	}

	static SS_Buttons ssButton(string name, float x, float y, SS_Buttons.ButtonType type, SceneFadeInOut fade)
	{
		GameObject go = shown(name, x, y);
		box(go, 1.2f, 1.2f, 14);
		SS_Buttons button = go.AddComponent<SS_Buttons>();
		button.buttonType = type;
		button.sceneFadeInOut = fade;
		return button;
	}

	static LoadingAnimate loading(string name, float x, float y)
	{
		// The loading visuals get their sprite and LoadingAnimate first and are switched off
		// before returning, so they start hidden but already wired.
		GameObject go = shown(name, x, y);
		LoadingAnimate animate = go.AddComponent<LoadingAnimate>();
		animate.spriteRenderer = go.GetComponent<SpriteRenderer>();
		go.SetActive(false);
		return animate;
	}

	static TextAnimate textAnimate(string name, float x, float y)
	{
		// Each text animation owns a Text on its own object. These settings are shared by the
		// score texts here and by the song title in both grading scenes.
		TextAnimate animate = add<TextAnimate>(name, x, y);
		animate.text = animate.gameObject.AddComponent<Text>();
		animate.move_state = GameConfig.MOVE_STATE.FROM_THE_BOTTOM;
		animate.totalDelayingFrames = 5;
		animate.totalMovingFrames = 10;
		animate.fadeInFactor = 0.1f;
		animate.movingFactor = 0.05f;
		return animate;
	}

	static DifficultyBox difficultyBox(string name, float x, GameConfig.Difficulty difficulty, SceneFadeInOut fade)
	{
		GameObject go = shown(name, x, -3.5f);
		box(go, 3f, 1.2f, 14);
		DifficultyBox difficultyBox = go.AddComponent<DifficultyBox>();
		difficultyBox.difficulty = difficulty;
		difficultyBox.move_state = GameConfig.MOVE_STATE.FROM_THE_BOTTOM;
		difficultyBox.totalDelayingFrames = 10;
		difficultyBox.totalMovingFrames = 10;
		difficultyBox.fadeInFactor = 0.1f;
		difficultyBox.movingFactor = 0.1f;
		difficultyBox.sceneFadeInOut = fade;
		return difficultyBox;
	}

	static Text label(string name, Transform target, float x, float y)
	{
		// The label is built at the origin and handed its target box and an offset, such as (-1,
		// 0.4) for the title.
		Text label = text(name, 0f, 0f);
		ListBoxLabel follow = label.gameObject.AddComponent<ListBoxLabel>();
		follow.targetObject = target;
		follow.relativePosition = new Vector3(x, y, 0f);
		return label;
	}

	// GamePlay, or BattleMode with a board for each player.
	static void play(bool battle)
	{
		SoundEffects soundEffects = sounds();
		// The TouchingEvent is kept so that every OptionMenuButton can reach it; its setLayerMask
		// narrows touches to notes, to the menu, or both.
		TouchingEvent touchingEvent = add<TouchingEvent>("TouchingEvent", 0f, 0f);
		SceneFadeInOut fade = doors(true);
		Transform holder = prefabs();
		NoteAlias noteAlias = noteAliasMother(holder);
		ClickedHint clickedHint = clickedHintMother(holder, soundEffects);
		// The slide segment mother sits under the inactive holder. SlideNote acts only on copies
		// whose isAlias is set, so this mother stays idle in any case.
		SlideNote slideNote = shown("SlideNote", 0f, 0f, holder).AddComponent<SlideNote>();

		AudioSource music = add<AudioSource>("MusicPlayer", 0f, 0f);
		GameObject shadowMask = shown("ReadyShadowMask", 0f, 0f);
		shadowMask.SetActive(false);
		OptionMenuButton pause = shown("PauseButton", 8.2f, 4.4f).AddComponent<OptionMenuButton>();
		// The pause button has a round collider of radius 0.5 on the menu layer, which
		// TouchingEvent's default mask includes.
		circle(pause.gameObject, 0.5f, TouchingEvent.menuLayer);
		OptionMenuButton resume = menuButton("ResumeButton", 1.5f, OptionMenuButton.ButtonType.RESUME, "ResumeTransitionIn");
		OptionMenuButton retry = menuButton("RetryButton", 0f, OptionMenuButton.ButtonType.RETRY, "RetryTransitionIn");
		OptionMenuButton back = menuButton("BackToMenuButton", -1.5f, OptionMenuButton.ButtonType.BACK_TO_MENU, "BackToTransitionIn");
		AnimationManager pauseAlias = animated("PauseAlias", 8.2f, 4.4f, "PauseAliasTransitionIn", "TransitionOut");
		AnimationManager line = animated("MenuLine", 0f, -2.5f, "LineTransitionIn", "LineTransitionOut");
		AnimationManager readyHint = animated("ReadyHint", 0f, 0f, "ReadyHint");
		// Every menu button, pause included, gets the same set of references. Pause has no
		// AnimationManager of its own; the three animations are read from resume, retry and back.
		foreach (OptionMenuButton button in new[] { pause, resume, retry, back })
		{
			button.readyShadowMask = shadowMask;
			button.musicPlayer = music;
			button.touchingEvent = touchingEvent;
			button.retryButtonAnimation = retry.GetComponent<AnimationManager>();
			button.resumeButtonAnimation = resume.GetComponent<AnimationManager>();
			button.backToMenuButtonAnimation = back.GetComponent<AnimationManager>();
			button.readyHintAnimation = readyHint;
			button.pauseAliasAnimation = pauseAlias;
			button.line = line;
			button.sceneFadeInOut = fade;
			button.soundEffect = soundEffects;
		}
		// Each menu animation is given the pause button, which is the one OptionMenuButton built
		// without an AnimationManager.
		foreach (AnimationManager animation in new[] { resume.GetComponent<AnimationManager>(), retry.GetComponent<AnimationManager>(), back.GetComponent<AnimationManager>(), pauseAlias, line, readyHint })
			animation.pauseMenuButton = pause;

		// In battle the difficulty sprite, song name and level move to the top centre, which
		// leaves the two sides free for each player's score and grade texts.
		SpriteChooser difficulty = shown("Difficulty", battle ? -1.2f : -7.8f, 4.1f).AddComponent<SpriteChooser>();
		difficulty.images = arts("Easy", "Normal", "Hard");

		NoteBank noteBank = add<NoteBank>("NoteBank", 0f, 0f);
		noteBank.pauseMenuButton = pause;
		noteBank.difficultySprite = difficulty;
		noteBank.musicPlayer = music;
		noteBank.songNameGUI = text("SongName", battle ? 0f : -6f, 4.6f);
		noteBank.levelGUI = text("Level", battle ? 0f : -6f, 4.1f);
		noteBank.songTimeProgressBar = add<Image>("SongTime", 0f, 4.95f);
		noteBank.beatHint_L = shown("BeatHintL", -8.5f, 0f).AddComponent<BeatHint>();
		noteBank.beatHint_R = shown("BeatHintR", 8.5f, 0f).AddComponent<BeatHint>();
		// Player 1's board uses the left node positions in battle and the full set otherwise.
		// board also hands back the slide detector through noteBank's field.
		noteBank.tapPoints = board("", battle ? SlideDetector.nodePos_L : SlideDetector.nodePos, 1, noteAlias, clickedHint, slideNote, out noteBank.slideDetector_mother);

		// Score is built before Grader, because Grader's Start returns early and leaves maxScore
		// and fullCombo unset when Score.Instance is null.
		Score score = add<Score>("Score", 0f, 0f);
		score.scoreGUI = text("ScoreText", battle ? -4.4f : 6f, 4.6f);
		add<ScoreCounter>("ScoreCounter", 0f, 0f);
		Grader grader = add<Grader>("Grader", 0f, 0f);
		// In single play gradingAnimation_P2 and both energy bars stay null. Grader.grading skips
		// a null grade text, and it uses the energy bars only when GamePlaySongInfo's game mode is
		// BATTLE.
		grader.gradingAnimation = gradeText("GradeText", battle ? -4.4f : 0f);
		if (!battle) return;

		noteBank.tapPoints_P2 = board("P2", SlideDetector.nodePos_R, 2, noteAlias, clickedHint, slideNote, out noteBank.slideDetector_mother_2P);
		score.scoreGUI_P2 = text("ScoreText_P2", 4.4f, 4.6f);
		grader.gradingAnimation_P2 = gradeText("GradeText_P2", 4.4f);
		// Each energy bar is stored on both Grader and NoteBank. Player 1's chooser targets player
		// 2, and player 2's targets player 1.
		grader.energyBar_P1 = noteBank.energyBar_P1 = energyBar("", -8.3f, noteBank, 2);
		grader.energyBar_P2 = noteBank.energyBar_P2 = energyBar("P2", 8.3f, noteBank, 1);
	}

	static OptionMenuButton menuButton(string name, float y, OptionMenuButton.ButtonType type, string transitionIn)
	{
		// Each menu button gets its own transition-in clip plus shared TransitionOut and Selected
		// clips, and a 3 by 1 box on the menu layer. The animation and the button share one object
		// and are linked through menuButton_self.
		AnimationManager animation = animated(name, 0f, y, transitionIn, "TransitionOut", "Selected");
		box(animation.gameObject, 3f, 1f, TouchingEvent.menuLayer);
		OptionMenuButton button = animation.gameObject.AddComponent<OptionMenuButton>();
		button.buttonType = type;
		animation.menuButton_self = button;
		return button;
	}

	static AnimationManager animated(string name, float x, float y, params string[] clips)
	{
		AnimationManager animation = shown(name, x, y).AddComponent<AnimationManager>();
		foreach (string clip in clips)
			animation.animation.AddClip(new AnimationClip { name = clip, length = clip == "ReadyHint" ? 1.5f : 0.25f }, clip);
		return animation;
	}

	// Nine tap points at the node positions, and the slide mother parked at node 9, under a board
	// parent that has a parent of its own.
	static TapPoint[] board(string player, Vector3[] nodePos, int player_ID, NoteAlias noteAlias, ClickedHint clickedHint, SlideNote slideNote, out SlideDetector slideDetector)
	{
		// Notes is created under Board, so the tap points' positions are local to Notes.
		Transform notes = obj("Notes" + player, 0f, 0f, obj("Board" + player, 0f, 0f).transform).transform;
		TapPoint[] tapPoints = new TapPoint[GameConfig.numOfTapNotes];
		// Player 1's points are named TapPoint_0 onward and player 2's TapPointP2_0 onward.
		// nodePos must hold at least numOfTapNotes entries, plus an index 9 for the slide.
		for (int i = 0; i < tapPoints.Length; i++)
		{
			GameObject go = shown("TapPoint" + player + "_" + i, nodePos[i].x, nodePos[i].y, notes);
			circle(go, 0.8f, TouchingEvent.noteLayer);
			tapPoints[i] = go.AddComponent<TapPoint>();
			tapPoints[i].player_ID = player_ID;
			tapPoints[i].position_ID = i;
			tapPoints[i].noteAlias_mother = noteAlias;
			tapPoints[i].clickedHint_mother = clickedHint;
		}
		GameObject slide = shown("Slide" + player, nodePos[9].x, nodePos[9].y, notes);
		// The slide's circle of radius 2 shares the note layer with the tap points' 0.8 circles.
		// TouchingEvent messages every collider under a touch, so a press inside both circles
		// reaches both.
		circle(slide, 2f, TouchingEvent.noteLayer);
		slideDetector = slide.AddComponent<SlideDetector>();
		slideDetector.player_ID = player_ID;
		slideDetector.slideNote_mother = slideNote;
		slideDetector.noteAlias_mother = noteAlias;
		slideDetector.clickedHint_mother = clickedHint;
		return tapPoints;
	}

	static GradingAnimation gradeText(string name, float x)
	{
		GradingAnimation grade = shown(name, x, 3.2f).AddComponent<GradingAnimation>();
		// The sprites follow gradeLevel's order, MISS through NONE, so the index Grader passes to
		// setGradeText picks the matching one: PERFECT is 3 and gets the "PERFECT" sprite.
		grade.sprites = arts(Enum.GetNames(typeof(Grader.gradeLevel)));
		grade.scaleFactor = new Vector3(0.02f, 0.02f, 0f);
		grade.scaleFrames = 5;
		grade.stayingFrames = 10;
		grade.fadeFactor = 0.1f;
		return grade;
	}

	// The player's energy bar, launching a mischief on the other player's notes.
	static EnergyBar energyBar(string player, float x, NoteBank noteBank, int target_ID)
	{
		// The mischief hint sits at -x/2, on the other player's side: with player 1's bar at -8.3
		// it lands at 4.15. The launch text at x/2 stays on the player's own side, at -4.15.
		SpriteZoomIn zoom = shown("MischiefHint" + player, -x / 2f, 0f).AddComponent<SpriteZoomIn>();
		zoom.spriteRenderer = zoom.GetComponent<SpriteRenderer>();
		zoom.zoomInFactor = new Vector3(0.01f, 0.01f, 0f);
		zoom.fadeInFactor = 0.05f;
		MischiefChooser chooser = add<MischiefChooser>("MischiefChooser" + player, 0f, 0f);
		chooser.evilNoteSprites = numbered("EvilNote", 4);
		chooser.speedUpSprites = numbered("SpeedUp", 4);
		chooser.fadeAwaySprites = numbered("FadeAway", 4);
		chooser.spriteZoomIn = zoom;
		chooser.noteBank = noteBank;
		chooser.player_ID = target_ID;
		ProgressBar progress = shown("EnergyProgress" + player, x, -2.8f).AddComponent<ProgressBar>();
		progress.progressBarImage = arts("EnergyProgress");
		SpritePumping launchText = pumping("LaunchText" + player, x / 2f, -4.6f, "Launch");
		EnergyBar energy = shown("EnergyBar" + player, x, -4.2f).AddComponent<EnergyBar>();
		// The bar itself takes touches, through a circle of radius 0.6 on the note layer.
		circle(energy.gameObject, 0.6f, TouchingEvent.noteLayer);
		energy.statusImages = arts("EnergyCharging", "EnergyFull", "EnergyLaunched");
		// The bar's renderer is set here to the first status image, EnergyCharging.
		energy.GetComponent<SpriteRenderer>().sprite = energy.statusImages[0];
		energy.progressBar = progress;
		energy.launchText = launchText;
		energy.mischiefChooser = chooser;
		return energy;
	}

	static void grading()
	{
		SoundEffects soundEffects = sounds();
		add<TouchingEvent>("TouchingEvent", 0f, 0f);
		SceneFadeInOut fade = doors(true);
		AnimationScheduler scheduler = add<AnimationScheduler>("AnimationScheduler", 0f, 0f);
		// The scheduler receives each part already wrapped in a SpriteFadeIn that fades in to
		// alpha 1 at 0.1; the three buttons are wrapped through their objects.
		scheduler.songInfoDisplayer = songInfoDisplayer();
		scheduler.statisticFrame = fadeIn(shown("StatisticFrame", 3.5f, 0f));
		scheduler.rankCircle = rankCircle("", 1, -5f);
		scheduler.perfect_box = fadeIn(shown("PerfectBox", 2f, 2f));
		scheduler.good_box = fadeIn(shown("GoodBox", 2f, 1f));
		scheduler.bad_box = fadeIn(shown("BadBox", 2f, 0f));
		scheduler.miss_box = fadeIn(shown("MissBox", 2f, -1f));
		scheduler.maxChain_box = fadeIn(shown("MaxChainBox", 2f, -2f));
		scheduler.perfect_score = count("PerfectCount", 5f, 2f);
		scheduler.good_score = count("GoodCount", 5f, 1f);
		scheduler.bad_score = count("BadCount", 5f, 0f);
		scheduler.miss_score = count("MissCount", 5f, -1f);
		scheduler.maxChain_score = count("MaxChainCount", 5f, -2f);
		scheduler.next = fadeIn(shown("Next", 7.5f, -3.2f));
		// In the single-player grading scene the buttons stay active and get a fade; grading2P
		// switches its buttons off instead.
		scheduler.retryButton = fadeIn(gradingButton("RetryButton", -4f, GradingMenu.Options.RETRY, fade, soundEffects).gameObject);
		scheduler.songSelectionButton = fadeIn(gradingButton("SongSelectionButton", 0f, GradingMenu.Options.SONG_SELECTION, fade, soundEffects).gameObject);
		scheduler.homeButton = fadeIn(gradingButton("HomeButton", 4f, GradingMenu.Options.HOME, fade, soundEffects).gameObject);
	}

	static void grading2P()
	{
		SoundEffects soundEffects = sounds();
		add<TouchingEvent>("TouchingEvent", 0f, 0f);
		SceneFadeInOut fade = doors(true);
		AnimationScheduler_P2 scheduler = add<AnimationScheduler_P2>("AnimationScheduler_P2", 0f, 0f);
		scheduler.songInfoDisplayer = songInfoDisplayer();
		scheduler.statisticFrame = fadeIn(shown("StatisticFrame", 0f, 0f));
		scheduler.rankCircle_L = rankCircle("L", 1, -6.5f);
		scheduler.rankCircle_R = rankCircle("R", 2, 6.5f);
		scheduler.perfect_bar_L = fadeIn(shown("PerfectBarL", -3.5f, 2f));
		scheduler.good_bar_L = fadeIn(shown("GoodBarL", -3.5f, 1f));
		scheduler.bad_bar_L = fadeIn(shown("BadBarL", -3.5f, 0f));
		scheduler.miss_bar_L = fadeIn(shown("MissBarL", -3.5f, -1f));
		scheduler.maxChain_bar_L = fadeIn(shown("MaxChainBarL", -3.5f, -2f));
		scheduler.perfect_score_L = count("PerfectCountL", -1.5f, 2f);
		scheduler.good_score_L = count("GoodCountL", -1.5f, 1f);
		scheduler.bad_score_L = count("BadCountL", -1.5f, 0f);
		scheduler.miss_score_L = count("MissCountL", -1.5f, -1f);
		scheduler.maxChain_L = count("MaxChainCountL", -1.5f, -2f);
		scheduler.perfect_bar_R = fadeIn(shown("PerfectBarR", 1.5f, 2f));
		scheduler.good_bar_R = fadeIn(shown("GoodBarR", 1.5f, 1f));
		scheduler.bad_bar_R = fadeIn(shown("BadBarR", 1.5f, 0f));
		scheduler.miss_bar_R = fadeIn(shown("MissBarR", 1.5f, -1f));
		scheduler.maxChain_bar_R = fadeIn(shown("MaxChainBarR", 1.5f, -2f));
		scheduler.perfect_score_R = count("PerfectCountR", 3.5f, 2f);
		scheduler.good_score_R = count("GoodCountR", 3.5f, 1f);
		scheduler.bad_score_R = count("BadCountR", 3.5f, 0f);
		scheduler.miss_score_R = count("MissCountR", 3.5f, -1f);
		scheduler.maxChain_R = count("MaxChainCountR", 3.5f, -2f);
		scheduler.retryButton = gradingButton("RetryButton", -4f, GradingMenu.Options.RETRY, fade, soundEffects);
		scheduler.songSelectionButton = gradingButton("SongSelectionButton", 0f, GradingMenu.Options.SONG_SELECTION, fade, soundEffects);
		scheduler.homeButton = gradingButton("HomeButton", 4f, GradingMenu.Options.HOME, fade, soundEffects);
		// These buttons are built active, wired, and only then switched off.
		foreach (GradingMenu button in new[] { scheduler.retryButton, scheduler.songSelectionButton, scheduler.homeButton })
			button.gameObject.SetActive(false);
	}

	static SongInfoDisplayer songInfoDisplayer()
	{
		SongInfoDisplayer displayer = add<SongInfoDisplayer>("SongInfoDisplayer", 0f, 0f);
		displayer.banner = fadeIn(shown("SongBanner", 0f, 4.3f));
		displayer.songImage = fadeIn(shown("SongImage", -5f, 2f));
		displayer.titleText = textAnimate("SongTitle", 0f, 4.3f);
		return displayer;
	}

	// One player's percent and rank; the circle, message and record badge show in single play only.
	static RankCircle rankCircle(string side, int player_ID, float x)
	{
		// The circle, messages, badge and rank text are separate root objects at the same x.
		// Switching the RankCircle object off at the end hides only that object, not them.
		RankCircle rank = add<RankCircle>("RankCircle" + side, x, -2f);
		rank.player_ID = player_ID;
		rank.rankSprites = arts("RankS", "RankA", "RankB", "RankC", "RankD", "RankFull");
		rank.scoreCircle = fadeIn(shown("ScoreCircle" + side, x, -2f));
		rank.congratulate = fadeIn(shown("Congratulate" + side, x, -0.5f));
		rank.niceTry = fadeIn(shown("NiceTry" + side, x, -0.5f));
		rank.newRecordIcon = fadeIn(shown("NewRecord" + side, x + 2f, -1f));
		rank.rankText = shown("RankText" + side, x, -2f).AddComponent<SpriteZoomIn>();
		rank.rankText.spriteRenderer = rank.rankText.GetComponent<SpriteRenderer>();
		rank.rankText.zoomInFactor = new Vector3(0.1f, 0.1f, 0f);
		rank.rankText.fadeInFactor = 0.1f;
		rank.rankText.zoomInFrames = 10;
		// The percent object holds both a Text and an Image, and both are handed to
		// ScoreTextForPercent.
		rank.scoreText = add<ScoreTextForPercent>("ScorePercent" + side, x, -3.3f);
		rank.scoreText.targetText = rank.scoreText.gameObject.AddComponent<Text>();
		rank.scoreText.progressBar = rank.scoreText.gameObject.AddComponent<Image>();
		rank.gameObject.SetActive(false);
		return rank;
	}

	static ScoreGUIText count(string name, float x, float y)
	{
		ScoreGUIText count = add<ScoreGUIText>(name, x, y);
		count.scoreText = count.gameObject.AddComponent<Text>();
		return count;
	}

	static GradingMenu gradingButton(string name, float x, GradingMenu.Options option, SceneFadeInOut fade, SoundEffects soundEffects)
	{
		GameObject go = shown(name, x, -4.3f);
		box(go, 3f, 0.9f, TouchingEvent.menuLayer);
		GradingMenu menu = go.AddComponent<GradingMenu>();
		menu.option = option;
		menu.sceneFadeInOut = fade;
		menu.soundEffects = soundEffects;
		return menu;
	}

	static void tempo()
	{
		SoundEffects soundEffects = sounds();
		add<TouchingEvent>("TouchingEvent", 0f, 0f);
		// This Grader has no grade texts and no energy bars. TapPoint still reports each grade to
		// TempoGrader whenever TempoGrader.Instance is set.
		add<Grader>("Grader", 0f, 0f);
		Transform holder = prefabs();
		NoteAlias noteAlias = noteAliasMother(holder);
		ClickedHint clickedHint = clickedHintMother(holder, soundEffects);

		GameObject bar = obj("TempoGrader", 0f, -3f);
		bar.AddComponent<SpriteRenderer>().sprite = art("TempoGrader", 800, 40);
		TempoGrader grader = bar.AddComponent<TempoGrader>();
		grader.motherTempoBar = shown("TempoBar", 0f, 0f, holder).AddComponent<TempoBar>();
		grader.gradingText = pumping("TempoGradeText", 0f, -2f, "BAD", "EARLY", "PERFECT", "LATE", "MISS");

		InfNoteBank noteBank = add<InfNoteBank>("InfNoteBank", 0f, 0f);
		// InfNoteBank's tapPoints array must already exist when the component is added, since its
		// length is read at once. Point i sits at -4.5 + 3i, so four points would lie at -4.5,
		// -1.5, 1.5 and 4.5; player_ID keeps its default of 1.
		for (int i = 0; i < noteBank.tapPoints.Length; i++)
		{
			GameObject go = shown("TapPoint_" + i, -4.5f + 3f * i, 0.5f);
			circle(go, 0.8f, TouchingEvent.noteLayer);
			TapPoint tapPoint = noteBank.tapPoints[i] = go.AddComponent<TapPoint>();
			tapPoint.position_ID = i;
			tapPoint.noteAlias_mother = noteAlias;
			tapPoint.clickedHint_mother = clickedHint;
		}
	}

	// ---- the mothers that scripts copy ----

	static Transform prefabs()
	{
		// The holder is inactive, so every mother parented to it is inactive in the hierarchy and
		// left out of Program's show, which lists only activeInHierarchy objects.
		GameObject holder = obj("Prefabs", 0f, 0f);
		holder.SetActive(false);
		return holder.transform;
	}

	static ClickedHintAlias hintAliasMother(Transform holder)
	{
		return shown("ClickedHintAlias", 0f, 0f, holder).AddComponent<ClickedHintAlias>();
	}

	static ClickedHint clickedHintMother(Transform holder, SoundEffects soundEffects)
	{
		ClickedHint hint = shown("ClickedHint", 0f, 0f, holder).AddComponent<ClickedHint>();
		// Each call also adds a fresh ClickedHintAlias mother under the same holder and gives it
		// to this hint.
		hint.clickedHintAliasMother = hintAliasMother(holder);
		hint.soundEffect = soundEffects;
		return hint;
	}

	static NoteAlias noteAliasMother(Transform holder)
	{
		NoteAlias alias = shown("NoteAlias", 0f, 0f, holder).AddComponent<NoteAlias>();
		// The alias gets its own renderer and the three note sprites; TapPoint chooses among them
		// through setAliasType.
		alias.spriteRenderer = alias.GetComponent<SpriteRenderer>();
		alias.clickNote = art("ClickNote");
		alias.holdNote = art("HoldNote");
		alias.nodeNote = art("NodeNote");
		return alias;
	}

	// ---- parts that many scenes hold ----

	static SoundEffects sounds()
	{
		SoundEffects soundEffects = add<SoundEffects>("SoundEffects", 0f, 0f);
		soundEffects.audioSource = soundEffects.gameObject.AddComponent<AudioSource>();
		string[] names = Enum.GetNames(typeof(SoundEffects.SOUND_EFFECTS));
		// One silent clip for each SOUND_EFFECTS name, in enum order. At 22050 samples and 44100
		// Hz on two channels, each clip lasts half a second.
		soundEffects.soundEffects = Array.ConvertAll(names, name => AudioClip.Create(name, 22050, 2, 44100, false));
		return soundEffects;
	}

	// The scene-fade doors, closed; started, they open and the fade hides itself.
	static SceneFadeInOut doors(bool startSceneAtLoaded)
	{
		// The doors start 2.5 units above and below the centre. Only the title passes false for
		// startSceneAtLoaded; every other scene passes true.
		SceneFadeInOut fade = add<SceneFadeInOut>("SceneFade", 0f, 0f);
		fade.upDoor = shown("UpDoor", 0f, 2.5f);
		fade.downDoor = shown("DownDoor", 0f, -2.5f);
		fade.translateInFrames = 15;
		fade.startSceneAtLoaded = startSceneAtLoaded;
		return fade;
	}

	static SpriteFadeIn fadeIn(GameObject go)
	{
		SpriteFadeIn fade = go.AddComponent<SpriteFadeIn>();
		fade.move_state = GameConfig.MOVE_STATE.FADE_IN;
		fade.fadeInFactor = 0.1f;
		fade.finalAlphaValue = 1f;
		return fade;
	}

	static SpritePumping pumping(string name, float x, float y, params string[] sprites)
	{
		SpritePumping pumping = shown(name, x, y).AddComponent<SpritePumping>();
		pumping.sprites = arts(sprites);
		return pumping;
	}

	// ---- objects, colliders and placeholder art ----

	static GameObject obj(string name, float x, float y, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// Parenting without keeping the world position, then setting localPosition, makes x and y
		// relative to the parent, or world coordinates when parent is null.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static T add<T>(string name, float x, float y) where T : Component
	{
		return obj(name, x, y).AddComponent<T>();
	}

	static GameObject shown(string name, float x, float y, Transform parent = null)
	{
		GameObject go = obj(name, x, y, parent);
		// Every shown object gets a sprite named after it. Two objects with the same name get
		// look-alike placeholders, each with its own texture.
		go.AddComponent<SpriteRenderer>().sprite = art(name);
		return go;
	}

	static Text text(string name, float x, float y)
	{
		return add<Text>(name, x, y);
	}

	static void box(GameObject go, float width, float height, int layer)
	{
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		// The layer decides which input script reaches the object: TouchingEvent reaches layers 8
		// and 9, ClickEvent 14 and 15.
		go.layer = layer;
	}

	static void circle(GameObject go, float radius, int layer)
	{
		go.AddComponent<CircleCollider2D>().radius = radius;
		go.layer = layer;
	}

	static Sprite art(string name, int width = 100, int height = 100)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		// The sprite covers the whole texture with its pivot at the centre; only the texture
		// carries the name.
		return Sprite.Create(texture, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
	}

	static Sprite[] arts(params string[] names)
	{
		return Array.ConvertAll(names, name => art(name));
	}

	static Sprite[] numbered(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		// Numbering starts at 1, so numbered("EvilNote", 4) gives EvilNote1 to EvilNote4.
		for (int i = 0; i < count; i++) sprites[i] = art(name + (i + 1));
		return sprites;
	}
}
