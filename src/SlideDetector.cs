/*
 * Drives one slide note from setup to removal: setSlide decodes a packed code into a list of grid
 * node indices, and FixedUpdate then steps a stage counter from 0 to 3. Stage 0 spawns one
 * SlideNote per path segment, and stage 1 waits out an optional delay and spawns a NoteAlias.
 * Stage 2 spins, grows and brightens the sprite, and stage 3 glides it from node to node while
 * counting the frames since the last touch. touchMoving resets that counter and credits the
 * current segment; after 25 untouched frames every remaining segment fails and the object fades
 * out. setSlide must run first, because stage starts at -1 and FixedUpdate does nothing until
 * then.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SlideDetector : MonoBehaviour
{
    public int player_ID = 1;
    public SlideNote slideNote_mother;
    public NoteAlias noteAlias_mother;
    public ClickedHint clickedHint_mother;

    private NoteAlias noteAlias;
    /// <summary>
    /// Added to the sprite's scale on every frame of the spin; SPEEDUP doubles it.
    /// </summary>
    private Vector3 scaleFactor = new Vector3(0.012f, 0.012f, 0f);
    private ClickedHint clickedHint;
    private CircleCollider2D circleCoillder;
    private SpriteRenderer spriteRenderer;
    private Color color;
    private Color colorFactor;
    private int slidePathID;
    /// <summary>
    /// Index into slidePath of the node being moved toward; nextDirection increments it, so during
    /// stage 3 the active segment is nowSlideTo - 2.
    /// </summary>
    private int nowSlideTo = 1;
    private int[] slidePath;
    private SlideNote[] slideNotes;
    private Vector3[] nodePos_alias;
    private int stepPerSlide;
    private Vector3 movingFactor;
    /// <summary>
    /// Frames since the last touchMoving call.
    /// </summary>
    private int missTouchingCounter;
    private int delayingFrames = 0;
    private int rotatingFrames = 0;
    private float degreePerFrame;
    private int movingFrames;
    private int stage = -1;
    private GameConfig.Mischief mischief = GameConfig.Mischief.NONE;

    /// <summary>
    /// Each row lists node indices in travel order; rows 0 and 1 hold the same nodes in opposite
    /// order, as do rows 2 and 3, and -1 pads the shorter rows.
    /// </summary>
    public static int[,] slidePathBank = { { 1, 12, 13,  5, 15, 16, 4, 17, 18, 3, 20, 10 },
                                           { 1, 10, 20,  3, 18, 17, 4, 16, 15, 5, 13, 12 },
                                           { 6, 19,  0, 11,  2, 14, 8, -1, -1, -1, -1, -1},
                                           { 8, 14,  2, 11,  0, 19, 6, -1, -1, -1, -1, -1} };

    // Button Array position in your game view
    public static Vector3[] nodePos = { new Vector3(-4.1f,  1.5f, 0f), new Vector3( 0f , 0.4f, 0f), new Vector3( 4.1f,   1.5f, 0f), new Vector3(-4.1f, -0.6f, 0f), new Vector3(0f, -1.7f, 0f), new Vector3( 4.1f, -0.6f, 0f), new Vector3(-4.1f, -2.7f, 0f), new Vector3(0f, -3.8f  , 0f), new Vector3( 4.1f, -2.7f, 0f), new Vector3(-9.9f, -9.9f, 0f),
                                        new Vector3(-4.1f,  3.6f, 0f), new Vector3( 0f , 3.6f, 0f), new Vector3( 4.1f,   3.6f, 0f), new Vector3( 8.2f,  1.5f, 0f), new Vector3(8.2f, -0.6f, 0f), new Vector3( 8.2f, -2.7f, 0f), new Vector3(4.1f, -4.8f, 0f), new Vector3(-4.1f, -4.8f, 0f), new Vector3(-8.2f, -2.7f, 0f), new Vector3(-8.2f, -0.6f, 0f), new Vector3(-8.2f, 1.5f, 0f) };

    /// <summary>
    /// Node positions for BATTLE mode, indexed the same way as nodePos.
    /// </summary>
    public static Vector3[] nodePos_L = new Vector3[]{ new Vector3(-2.41f,  2.02f, 0f), new Vector3(-3.42f  , 0f, 0f), new Vector3(-2.41f,  -2.02f, 0f), new Vector3(-4.43f, 2.02f, 0f), new Vector3(-5.44f, 0f, 0f), new Vector3(-4.43f,  -2.02f, 0f), new Vector3(-6.44f, 2.02f, 0f), new Vector3(-7.44f  , 0f, 0f), new Vector3(-6.44f,  -2.02f, 0f), new Vector3(-9.9f, -9.9f, 0f),
                                                       new Vector3(-0.4f,   2.02f, 0f), new Vector3(-0.4f,    0f, 0f), new Vector3(-0.4f  ,  -2.02f, 0f), new Vector3(-2.41f, -3.93f, 0f), new Vector3(-4.43f, -3.93f, 0f), new Vector3(-6.44f, -3.93f, 0f), new Vector3(-8.45f, -2.02f, 0f), new Vector3(-8.45f, 2.02f, 0f), new Vector3(-6.44f, 4.04f, 0f), new Vector3(-4.43f, 4.04f, 0f), new Vector3(-2.41f, 4.04f, 0f) };

    public static Vector3[] nodePos_R = new Vector3[]{ new Vector3( 2.41f, -2.02f, 0f), new Vector3(3.42f   , 0f, 0f), new Vector3(2.41f,    2.02f, 0f), new Vector3(4.43f,  -2.02f, 0f), new Vector3(5.44f, 0f, 0f), new Vector3(4.43f ,   2.02f, 0f), new Vector3(6.44f,  -2.02f, 0f), new Vector3(7.44f   , 0f, 0f), new Vector3(6.44f ,   2.02f, 0f), new Vector3(-9.9f, -9.9f, 0f),
                                                       new Vector3(0.4f,  -2.02f , 0f), new Vector3(0.4f,    0f, 0f), new Vector3(0.4f  ,   2.02f, 0f), new Vector3(2.41f,   4.04f, 0f), new Vector3(4.43f,  4.04f, 0f), new Vector3(6.44f,  4.04f, 0f), new Vector3(8.45f,   2.02f, 0f), new Vector3(8.45f,  -2.02f, 0f), new Vector3(6.44f,  -3.93f, 0f), new Vector3(4.43f, -3.93f, 0f), new Vector3(2.41f, -3.93f, 0f) };

    void Awake()
    {
        circleCoillder = gameObject.collider2D as CircleCollider2D;
        // Touches cannot register until the spin-in finishes and stage 2 turns the collider on.
        circleCoillder.enabled = false;
        spriteRenderer = renderer as SpriteRenderer;
        color = GameConfig.colorNodeFadeIn;
        spriteRenderer.material.color = color;
        spriteRenderer.transform.localScale -= scaleFactor * rotatingFrames;
        spriteRenderer.transform.eulerAngles = Vector3.zero;
        clickedHint_mother.gameObject.SetActive(true);
    }

    // GenerateSlidePath
    public void setSlide(int slidePathID, int code, GameConfig.Mischief mischief)
    {
        setMischief(mischief);
        // The code packs decimal digits: the last digit is stepPerSlide, the next two are the
        // segment count, and the rest is the start column; e.g. 3052 gives step 2, 5 segments,
        // column 3.
        stepPerSlide = code % 10;
        code /= 10;
        int numOfSlide = code % 100;
        code /= 100;
        int fromNodeOrder      = code;
        
        
        // Both modes build the same path; only the position table picked in createSlideNote
        // differs.
        switch(GamePlaySongInfo.Instance.gameMode)
            {
                case GameConfig.GameMode.SINGLE:
                        slidePath = generateSlidePath(slidePathID, fromNodeOrder, numOfSlide);
                break;
                case GameConfig.GameMode.BATTLE:
                        slidePath = generateSlidePath(slidePathID, fromNodeOrder, numOfSlide);
                break;
            } 


        // One SlideNote per segment, so a path of n + 1 nodes yields n notes.
        slideNotes = new SlideNote[slidePath.Length - 1];
        this.slidePathID = slidePathID;
        stage = 0;
    }

    private void setMischief(GameConfig.Mischief mischief)
    {
        this.mischief = mischief;

        switch (mischief)
        {
            case GameConfig.Mischief.SPEEDUP:
                // SPEEDUP delays the alias 24 frames and spins in half the frames with double
                // growth, so the total scale gain matches the 48-frame spin (24 * 0.024 = 48 *
                // 0.012).
                delayingFrames = 24;
                rotatingFrames = 24;
                scaleFactor = new Vector3(0.024f, 0.024f, 0f);
                break;

            case GameConfig.Mischief.FADEAWAY:
            case GameConfig.Mischief.NONE:
                delayingFrames = 0;
                rotatingFrames = 48;
                break;
        }
        // Spreads each channel's gap to 1 evenly over the spin so it reaches 1 on the last frame;
        // the spin likewise totals 90 degrees, e.g. 90 / 48 = 1.875 per frame.
        colorFactor.r = (1f - GameConfig.colorNodeFadeIn.r) / rotatingFrames;
        colorFactor.g = (1f - GameConfig.colorNodeFadeIn.g) / rotatingFrames;
        colorFactor.b = (1f - GameConfig.colorNodeFadeIn.b) / rotatingFrames;
        degreePerFrame = 90.0f / rotatingFrames;
    }

    private int[] generateSlidePath(int slidePathID, int fromNodeOrder, int numOfSlide)
    {
        ArrayList path = new ArrayList();
        // The start node comes first, followed by numOfSlide more, so the result holds numOfSlide
        // + 1 nodes.
        path.Add(slidePathBank[slidePathID, fromNodeOrder]);

        int index = fromNodeOrder + 1;
        for (int i = 0; i < numOfSlide; i++)
        {
            // Wraps to column 0 at the row's end or its first -1; e.g. row 2 from column 5 with 3
            // segments gives 14, 8, 6, 19.
            if (index == slidePathBank.GetLength(1) || slidePathBank[slidePathID, index] == -1)
            {
                index = 0;
            }
            path.Add(slidePathBank[slidePathID, index]);
            index++;
        }

        return (int[])path.ToArray(typeof(int));
    }

    private void createSlideNote()
    {

        switch(GamePlaySongInfo.Instance.gameMode)
            {
                case GameConfig.GameMode.SINGLE:
                        nodePos_alias = nodePos;
                break;
                case GameConfig.GameMode.BATTLE:
                        // Player 1 uses the left table, any other ID the right one.
                        if(player_ID == 1){ nodePos_alias = nodePos_L;}
                        else{ nodePos_alias = nodePos_R;}
                break;
            } 

        SlideNote slideNote;
        for (int i = 1; i < slidePath.Length; i++)
        {
            slideNote = Instantiate(slideNote_mother) as SlideNote;
            slideNote.transform.SetParent(transform.parent.transform.parent);
            // Each note spans path[i-1] to path[i]; positions are multiplied by the prefab's world
            // scale, the same factor nextDirection uses, so the glide follows the notes.
            slideNote.setDirection(nodePos_alias[slidePath[i - 1]] * slideNote_mother.transform.lossyScale.x, nodePos_alias[slidePath[i]] * slideNote_mother.transform.lossyScale.x, slideNote_mother.transform.lossyScale.x);
            slideNote.setFrames(i - 1, stepPerSlide, mischief);
            slideNote.isAlias = true;
            slideNote.player_ID = player_ID;
            slideNotes[i - 1] = slideNote;
        }
    }

    private void nextDirection()
    {
        // Past the last node: deactivating triggers OnDisable, which destroys this object.
        if (nowSlideTo == slidePath.Length)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Snaps to the segment start so per-frame drift does not build up across segments.
            transform.position = nodePos_alias[slidePath[nowSlideTo - 1]] * slideNote_mother.transform.lossyScale.x;
            // Integer arithmetic; e.g. stepPerSlide 2 with framePerBeats at 48 gives 2 * 48 / 4 =
            // 24 frames per segment.
            movingFrames = stepPerSlide * (int)GameConfig.framePerBeats / 4;
            movingFactor = (nodePos_alias[slidePath[nowSlideTo]] - nodePos_alias[slidePath[nowSlideTo - 1]]) / movingFrames * slideNote_mother.transform.lossyScale.x;
            nowSlideTo++;
        }
    }

    private void touchMoving()
    {
        missTouchingCounter = 0;
        // Keeps the index nowSlideTo - 2 below slideNotes.Length once the last node has been
        // passed.
        if (nowSlideTo < slideNotes.Length + 2)
        {
            slideNotes[nowSlideTo - 2].touchSuccess();
        }
    }

    private void setSlideMiss()
    {
        // Fails the current segment and every later one; earlier segments keep their result.
        for (int i = nowSlideTo - 2; i < slideNotes.Length; i++)
        {
            slideNotes[i].touchFailed();
        }
    }

    void FixedUpdate()
    {
        switch (stage)
        {
            case 0:   // createSlideNode
                createSlideNote();
                spriteRenderer.transform.position = nodePos_alias[slidePath[0]] * slideNote_mother.transform.lossyScale.x;
                stage = 1;
                break;

            case 1:   // createAlias
                // Decrementing before the test means the alias appears after delayingFrames + 1
                // frames: on the first frame with 0, on the 25th with SPEEDUP.
                delayingFrames--;
                if (delayingFrames < 0)
                {
                    noteAlias = Instantiate(noteAlias_mother, transform.position, transform.rotation) as NoteAlias;
                    noteAlias.transform.parent = transform.parent;
                    noteAlias.transform.localScale = Vector3.one;
                    if (mischief == GameConfig.Mischief.FADEAWAY)
                    {
                        noteAlias.setAliasType(GameConfig.NoteTypes.SLIDE, rotatingFrames, rotatingFrames, scaleFactor, true);
                    }
                    else
                    {
                        noteAlias.setAliasType(GameConfig.NoteTypes.SLIDE, rotatingFrames, rotatingFrames, scaleFactor);
                    }
                    noteAlias.gameObject.SetActive(true);
                    stage = 2;
                }
                break;

            case 2:   // noteAlias
                // rotatingFrames now counts the spin down and ends at 0.
                rotatingFrames--;
                spriteRenderer.transform.Rotate(Vector3.forward * degreePerFrame);
                spriteRenderer.transform.localScale += scaleFactor;
                color.r += colorFactor.r;
                color.g += colorFactor.g;
                color.b += colorFactor.b;
                // For FADEAWAY, alpha drops by 0.3 per frame over the last 19 spin frames and is
                // clamped to 0.05, so a faint sprite remains; otherwise it rises by 0.1 per frame
                // until it reaches at least 1.
                if (mischief == GameConfig.Mischief.FADEAWAY && rotatingFrames < 20)
                {
                    color.a -= 0.3f;
                    if (color.a < 0f)
                    {
                        color.a = 0.05f;
                    }
                }
                else
                {
                    if (color.a < 1f)
                    {
                        color.a += 0.1f;
                    }
                }
                spriteRenderer.material.color = color;
                if (rotatingFrames == 0)
                {
                    // With the spin done, the alias is removed, the first segment starts, the
                    // glide turns at 15 / stepPerSlide degrees per frame, and touches can
                    // register.
                    DestroyImmediate(noteAlias.gameObject);
                    noteAlias = null;
                    nextDirection();
                    degreePerFrame = 15f / stepPerSlide;
                    circleCoillder.enabled = true;
                    stage = 3;
                }
                break;

            case 3:   // gameplay
                movingFrames--;
                if (movingFrames < 1)
                {
                    // A hint with sound marks the reached node only if the last touch came within
                    // stepPerSlide * 4 frames; e.g. stepPerSlide 2 needs a touch in the last 8
                    // frames.
                    if (missTouchingCounter < stepPerSlide * 4)
                    {
                        clickedHint = Instantiate(clickedHint_mother, transform.position, transform.rotation) as ClickedHint;
                        clickedHint.transform.parent = transform.parent;
                        clickedHint.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                        clickedHint.gameObject.SetActive(true);
                        clickedHint.setDestoryItself();
                        clickedHint.playSoundEffect = true;
                    }
                    nextDirection();
                }
                transform.position += movingFactor;
                // Rows 0 and 2 turn one way and rows 1 and 3 the other, matching their opposite
                // travel orders.
                if (slidePathID == 0 || slidePathID == 2)
                {
                    transform.Rotate(Vector3.back * degreePerFrame);
                }
                else
                {
                    transform.Rotate(Vector3.forward * degreePerFrame);
                }
                missTouchingCounter++;
                // At exactly 25 untouched frames, touches stop registering and the remaining
                // segments fail once.
                if (missTouchingCounter == 25)
                {
                    circleCoillder.enabled = false;
                    setSlideMiss();
                }
                // After that, alpha drops by 0.12 and scale grows by 0.1 per frame, so a fully
                // opaque sprite deactivates after about 9 frames.
                if (missTouchingCounter > 25)
                {
                    color.a -= 0.12f;
                    if (color.a < 0f)
                    {
                        gameObject.SetActive(false);
                    }
                    spriteRenderer.material.color = color;
                    spriteRenderer.transform.localScale += new Vector3(0.1f, 0.1f, 0f);
                }
                break;
        }
    }

    /// <summary>
    /// Any deactivation, whether at the path end or after the fade-out, destroys the object.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject);
    }
}
