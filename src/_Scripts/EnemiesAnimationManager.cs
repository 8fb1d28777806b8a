/*
 * Plays a pooled enemy's Spine animations and ties its health events to its time on screen.
 * SetAnimatorOverrideController resets state, removes earlier subscriptions, hooks the screen
 * enter and leave events and starts "running". Entering the screen subscribes damage, skin
 * changes, the hurt sound and death; leaving removes them, so Hurt does nothing offscreen. OnDying
 * plays "dying" and drops candies, and when that animation completes OnDead unhooks everything and
 * returns the enemy to the "Enemies" pool. Update mirrors the enemy to match its horizontal
 * movement.
 */
using UnityEngine;
using DG.Tweening;

public class EnemiesAnimationManager : MonoBehaviour
{
	public string animationsFolderName;

	public Mirror UIMirrorComponent;

    Chronos.Timeline time;

	/// <summary>
	/// Linked to Health.Hurt only while the enemy is on screen and alive.
	/// </summary>
	public System.Action<float> HurtEnemy;

	float previousX;

	bool turnIt;

    Spine.AnimationState animationState;

	Mirror myMirror;

	AudioClip woundSound;

    AudioClip dieSound;

	/// <summary>
	/// Stops a second death, and blocks freezing and transforming during the dying animation.
	/// </summary>
	bool isDying;

	bool isTransformed;

	/// <summary>
	/// Handlers are removed before being added again; removing a handler that is not subscribed
	/// does nothing, so reuse from the pool leaves one subscription of each. The skin is first
	/// matched to the current health.
	/// </summary>
	public void SetAnimatorOverrideController()
	{
		isDying = false;
		isTransformed = false;

		GetComponent<Health>().OnHealthChange -= GetComponent<ChangeSpineAnimationSkin>().ChangeSkinByPercentage;
		GetComponent<Health>().OnDead -= OnDying;

		GetComponent<ChangeSpineAnimationSkin>().ChangeSkinByPercentage(GetComponent<Health>().fullHealth, GetComponent<Health>().health);

		GetComponent<ElementOutsideScreen>().OnGoInside -= OnGoInsideScreen;
		GetComponent<ElementOutsideScreen>().OnGoOutside -= OnGoOutsideScreen;

		HurtEnemy -= GetComponent<Health>().Hurt;


		GetComponent<ElementOutsideScreen>().OnGoInside += OnGoInsideScreen;
		GetComponent<ElementOutsideScreen>().OnGoOutside += OnGoOutsideScreen;

        // Turns off every timer, including a freeze left over from a previous life.
        foreach (var item in GetComponents<TimeBasedDispatcher>()) {
            item.enabled = false;
        }

        animationState = GetComponent<Spine.Unity.SkeletonAnimation>().state;
		animationState.SetAnimation(0, "running", true);
        animationState.Complete -= animationSpineComplete;
        animationState.Complete += animationSpineComplete;
        GetComponent<EnemyControlBaby>().SetBones();
	}


    public void SetAudio()
    {      
        dieSound = Resources.Load(animationsFolderName + "Audio/snd-enemy-die", typeof(AudioClip)) as AudioClip;
		woundSound = Resources.Load(animationsFolderName + "Audio/snd-enemy-wonded", typeof(AudioClip)) as AudioClip;

    }

	private void Start()
	{
		previousX = transform.position.x;

		myMirror = GetComponent<Mirror>();
		animationState = GetComponent<Spine.Unity.SkeletonAnimation>().state;
        time = GetComponent<Chronos.Timeline>();
    }

    /// <summary>
    /// Once isDying is set the dying clip is the one playing, so its completion finishes the death.
    /// </summary>
    void animationSpineComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if(isDying) {
            OnDead();
        }
    }

	private void Update()
	{
        // Stops mirroring while the timeline is paused or running backwards.
        if (time.timeScale <= 0) {
            return;
        }

		// Approximately ignores tiny changes; moving left mirrors both the skeleton and the UI.
		if(!Mathf.Approximately(previousX, transform.position.x))
		{
			turnIt = transform.position.x < previousX;

			myMirror.SetMirrorX(turnIt);
			UIMirrorComponent.SetMirrorX(turnIt);

			previousX = transform.position.x;
		}
	}

	/// <summary>
	/// Damage is unhooked right away, so hits during the dying animation are ignored.
	/// </summary>
	public void OnDying(GameObject enemy)
	{
		if(isDying)
			return;

        isDying = true;
        animationState.SetAnimation(0, "dying", false);
  
		HurtEnemy -= GetComponent<Health>().Hurt;

		Singleton<SoundManager>.Instance.RandomizeSfx(dieSound);

		GetComponent<ThrowLoots>().ThrowLoot("Candies", transform.position, GetComponent<ThrowLoots>().dispatchedLote);
		FindObjectOfType<CandyCollector>().TimeToGetCandies(enemy);
    }

	/// <summary>
	/// Everything is unhooked before the pool takes the object back, so the next use starts with no
	/// handlers.
	/// </summary>
	void OnDead()
	{
		isDying = false;
        
		HurtEnemy -= GetComponent<Health>().Hurt;
        GetComponent<Health>().OnDead -= OnDying;
		GetComponent<Health>().OnHealthChange -= PlayHurtSound;

		GetComponent<EnemyControlBaby>().ReleaseBaby();
		GetComponent<Health>().OnHealthChange -= GetComponent<ChangeSpineAnimationSkin>().ChangeSkinByPercentage;
		EntityFactory.sharedEntityFactory().returnObject(this.gameObject, "Enemies");
	}

    public void OnEndPath()
    {
		HurtEnemy -= GetComponent<Health>().Hurt;
		GetComponent<Health>().OnDead -= OnDying;
        GetComponent<EnemyControlBaby>().ResetBaby();
    }

	void PlayHurtSound(float fullhealth, float currentHealth)
	{
		Singleton<SoundManager>.Instance.RandomizeSfx(woundSound);
	}

	/// <summary>
	/// Paired with OnGoOutsideScreen, which removes the same four handlers.
	/// </summary>
	void OnGoInsideScreen(object obj)
	{
		GetComponent<Health>().OnHealthChange += GetComponent<ChangeSpineAnimationSkin>().ChangeSkinByPercentage;
		GetComponent<Health>().OnHealthChange += PlayHurtSound;
		GetComponent<Health>().OnDead += OnDying;

		HurtEnemy += GetComponent<Health>().Hurt;
	}

	void OnGoOutsideScreen(object obj)
	{		
		GetComponent<Health>().OnHealthChange -= GetComponent<ChangeSpineAnimationSkin>().ChangeSkinByPercentage;
		GetComponent<Health>().OnHealthChange -= PlayHurtSound;		
		GetComponent<Health>().OnDead -= OnDying;

		HurtEnemy -= GetComponent<Health>().Hurt;
	}

	/// <summary>
	/// Loops "transformed" and pauses the DOTween tweens on the transform; ignored while dying or
	/// already transformed.
	/// </summary>
	public void TransformEnemy()
	{
		if(isTransformed || isDying)
			return;

		isTransformed = true;
		animationState.SetAnimation(0, "transformed", true);
		transform.DOPause();
	}

	/// <summary>
	/// Uses the last TimeBasedDispatcher with id "Freeze" and sets its minimum and maximum to
	/// freezeTime, so FreezeEnemy(2) gives exactly 2. An enabled dispatcher is restarted through
	/// OnEnable; a disabled one is enabled.
	/// </summary>
	public void FreezeEnemy(float freezeTime)
	{
		if(isDying || isTransformed)
			return;

        TimeBasedDispatcher freezeDispatcher = null;
        foreach (var item in GetComponents<TimeBasedDispatcher>()) {
            if (item.id == "Freeze")
                freezeDispatcher = item;
        }

        if (freezeDispatcher != null) {
            freezeDispatcher.maxTime = freezeDispatcher.minTime = freezeTime;
            if (freezeDispatcher.enabled)
                freezeDispatcher.OnEnable();
            else
                freezeDispatcher.enabled = true;
        }

        animationState.SetAnimation(0, "frozen", true);
        transform.DOPause();
    }

    /// <summary>
    /// Disables the freeze timer and resumes "running" and the tweens, unless the enemy is dying or
    /// transformed.
    /// </summary>
    public void UnfreezeEnemy() {
        if (isDying || isTransformed)
            return;

        TimeBasedDispatcher freezeDispatcher = null;
        foreach (var item in GetComponents<TimeBasedDispatcher>()) {
            if (item.id == "Freeze")
                freezeDispatcher = item;
        }

        if (freezeDispatcher != null) {
            freezeDispatcher.enabled = false;
        }

        animationState.SetAnimation(0, "running", true);
        transform.DOPlay();
    }

	public void Hurt(float damage)
	{
		if(HurtEnemy != null)
			HurtEnemy(damage);
	}
}
