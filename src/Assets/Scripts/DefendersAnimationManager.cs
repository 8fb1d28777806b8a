/*
 * Plays a defender's Spine animations and loads its sounds. SetAnimatorOverrideController
 * subscribes to the skeleton's completion event and starts a looping idle_front. The completion
 * handler plays a "boring" clip after every third idle loop, and after an attack finishes it
 * returns to idle and raises AttackAnimationComplete. AttackAnimation picks the front or back clip
 * and mirrors the defender toward lookAtObjective. SetAudio builds its paths from
 * animationsFolderName, so that name must be set before it runs.
 */
using UnityEngine;

[RequireComponent(typeof(Mirror))]
public class DefendersAnimationManager : MonoBehaviour
{
    /// <summary>
    /// Raised each time attacking_front or attacking_back finishes.
    /// </summary>
    public System.Action AttackAnimationComplete;

    /// <summary>
    /// Optional target; when set, AttackAnimation mirrors the defender toward it.
    /// </summary>
    public Transform lookAtObjective;
    public string animationsFolderName;

    /// <summary>
    /// Picks the front or back clips; SetAnimatorOverrideController resets it to true.
    /// </summary>
    public bool isLookingDown = true;
    public float offsetLookingY = 1f;

	bool mustLookDown;

    Mirror mirror;

    AudioClip defenderSetup;

    Chronos.Timeline time;

    int boredCounter;
    /// <summary>
    /// Idle loops counted before a boring clip plays, so it plays on the third completion.
    /// </summary>
    int boredTimes = 3;

    Spine.AnimationState skeletonAnimationState;

    private void Start()
    {
        mirror = GetComponent<Mirror>();
        time = GetComponent<Chronos.Timeline>();

        SetAnimatorOverrideController();
        SetAudio();
    }

    /// <summary>
    /// Reads the animation on track 0, not the trackIndex passed in.
    /// </summary>
    void OnSkeletonAnimationStateComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        string name = state.GetCurrent(0).animation.Name;

        switch(name)
        {
            case "idle_front":
                {
                    boredCounter++;
                    if(boredCounter >= boredTimes)
                    {
                        // Objects named "ContortionistSpine" or "TheContortionist" skip the boring
                        // clip; the idle is still queued and the counter restarts.
                        if(this.name != "ContortionistSpine" && this.name != "TheContortionist")
                        {
                            skeletonAnimationState.SetAnimation(0, "boring_front", false);    
                        }
                        //workaround
                        skeletonAnimationState.AddAnimation(0, "idle_front", true, 0);
                        boredCounter = 0;
                    }
                    break;
                }
            case "idle_back":
                {
                    boredCounter++;
                    if(boredCounter >= boredTimes)
                    {
                        //workaround
                        if(this.name != "ContortionistSpine" && this.name != "TheContortionist")
                        {
                            skeletonAnimationState.SetAnimation(0, "boring_back", false);
                        }
                        skeletonAnimationState.AddAnimation(0, "idle_back", true, 0);
                        boredCounter = 0;
                    }
                    break;
                }
            case "attacking_front":
                {
                    // Switches back to the looping idle on the same side before raising the event.
                    skeletonAnimationState.SetAnimation(0, "idle_front", true);
                    OnAttackAnimationComplete();
                    break;
                }
            case "attacking_back":
                {
                    skeletonAnimationState.SetAnimation(0, "idle_back", true);
                    OnAttackAnimationComplete();
                    break;
                }
        }


    }

    /// <summary>
    /// Stops completion handling while the defender is disabled.
    /// </summary>
    void OnDisable()
    {
        if(skeletonAnimationState != null)
            skeletonAnimationState.Complete -= OnSkeletonAnimationStateComplete;
    }

    void OnAttackAnimationComplete()
    {
        if(AttackAnimationComplete != null)
        {
            AttackAnimationComplete();
        }
    }

    public void SetAnimatorOverrideController()
	{
        // The state is fetched again because it changes when the skeleton is re-initialised.
        skeletonAnimationState = GetComponent<Spine.Unity.SkeletonAnimation>().state;
        skeletonAnimationState.Complete += OnSkeletonAnimationStateComplete;

        isLookingDown = true;
        skeletonAnimationState.SetAnimation(0, "idle_front", true);
        boredCounter = 0;
	}

    public void SetAudio()
    {
        // Resources.Load with an "as" cast gives null when no clip exists at the path.
        GetComponent<Attack>().attackSound = Resources.Load(animationsFolderName + "Audio/snd-defender-attack", typeof(AudioClip)) as AudioClip;
        defenderSetup = Resources.Load(animationsFolderName + "Audio/snd-defender-setup", typeof(AudioClip)) as AudioClip;
    }

    public void OnDefenderSetup()
    {
        Singleton<SoundManager>.Instance.PlaySingle(defenderSetup);
    }

    /// <summary>
    /// Front-facing defenders mirror when the target is to the right; back-facing ones mirror when
    /// it is to the left.
    /// </summary>
    public void AttackAnimation()
    {
        if (isLookingDown)
        {
            skeletonAnimationState.SetAnimation(0, "attacking_front", false);
        }
        else
        {
            skeletonAnimationState.SetAnimation(0, "attacking_back", false);
        }
        if (lookAtObjective)
        {
            if (((lookAtObjective.position.x > transform.position.x) && isLookingDown) || ((lookAtObjective.position.x < transform.position.x) && !isLookingDown))
            {
                GetComponent<Mirror>().SetMirrorX(true);
            }
            else
            {
                GetComponent<Mirror>().SetMirrorX(false);
            }
        }

        // Restarts the idle count, so a boring clip waits for three idle loops after each attack.
        boredCounter = 0;
    }

    private void Update()
    {
    }
}
