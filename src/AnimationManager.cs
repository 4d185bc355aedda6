/*
 * Plays one clip at a time on the attached Animation component, stepping it by hand from real
 * elapsed time, then reacts to the finished clip by its name. PlayAniamtion sets up the clip state
 * and turns on the per-frame stepping in Update and AnimationUpdate. When the accumulated time
 * passes the clip length, OnAnimationCompleted shows or resumes menu buttons, enables a collider,
 * or deactivates this object. Start deactivates the object at once, so it stays hidden until
 * something activates it.
 */
using UnityEngine;


[RequireComponent(typeof(Animation))]
public class AnimationManager : MonoBehaviour
{
    public OptionMenuButton menuButton_self;
    public OptionMenuButton pauseMenuButton;

    private float _timeAtLastFrame = 0;
    private float _timeAtCurrentFrame = 0;
    private float deltaTime = 0;
    private AnimationState animationState;
    private bool isPlaying = false;
    private float _accumTime = 0;
    private string animationClipName;

    void Start()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Restarting the clock here keeps the first delta after reactivation from including the
        // time the object spent inactive.
        _timeAtLastFrame = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // Real time since startup is not affected by Time.timeScale, so the clip keeps advancing
        // even when game time is scaled or stopped.
        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;

        if (isPlaying == true)
        {
            AnimationUpdate();
        }
    }


    void AnimationUpdate()
    {
        _accumTime += deltaTime;
        animationState.normalizedTime = _accumTime / animationState.length;

        // The clip completes on the first frame that overshoots its length. For example, a 0.5 s
        // clip stepped in 0.2 s frames finishes on the third frame, at 0.6 s.
        if (_accumTime > animationState.length)
        {
            animationState.enabled = false;
            isPlaying = false;
            OnAnimationCompleted();
        }
    }

    public void PlayAniamtion(string clipName)
    {
        _accumTime = 0;
        animationState = animation[clipName];
        animationState.weight = 1.0f;
        animationState.blendMode = AnimationBlendMode.Blend;
        animationState.wrapMode = WrapMode.Once;
        animationState.normalizedTime = 0.0f;
        // normalizedTime is overwritten every frame from _accumTime, so the starting value here
        // only matters for the first frame.
        animationState.enabled = true;
        isPlaying = true;
        animationClipName = clipName;
    }

    internal void OnAnimationCompleted()
    {
        // ReadyHint and Selected need exact matches, while the transition clips match by
        // substring; ReadyHint is tested first.
        if (string.Compare(animationClipName, "ReadyHint") == 0)
        {
            pauseMenuButton.gameObject.SetActive(true);
            pauseMenuButton.doResume();

            gameObject.SetActive(false);
        }
        else if (animationClipName.Contains("TransitionIn"))
        {
            if (menuButton_self != null)
                menuButton_self.collider2D.enabled = true;
        }
        else if (string.Compare(animationClipName, "Selected") == 0)
        {
            switch (menuButton_self.buttonType)
            {
                case OptionMenuButton.ButtonType.RESUME:
                    gameObject.SetActive(false);

                    pauseMenuButton.gameObject.SetActive(true);
                    pauseMenuButton.doHintEffect();
                    break;

                case OptionMenuButton.ButtonType.RETRY:
                    menuButton_self.doRetry();                    
                    break;

                case OptionMenuButton.ButtonType.BACK_TO_MENU:
                    menuButton_self.doBackToMenu();
                    break;
            }
        }
        else if (animationClipName.Contains("TransitionOut"))
        {
            gameObject.SetActive(false);
        }
    }

}
