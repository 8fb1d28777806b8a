/*
 * Runs a summoned attacker that lunges at the first matching enemy its child "Area" detector
 * reports, optionally riding along a spawned path follower. Awake hooks the detector event, and
 * OnEnable resets the flags and picks an idle animation by object name. SetPath creates the
 * follower, and Update copies its position each frame and mirrors the sprite when it moves
 * sideways. EnemyDetected starts the attack animation and lunge tween, and a coroutine later
 * enables the body collider so OnTriggerEnter2D can deal damage. The follower's end-of-road event
 * calls TurnOffAttackingFlag, which returns the object to its pool or destroys it.
 */
using UnityEngine;

using Spine.Unity;
using DG.Tweening;
using System.Collections;

public class TheLionController : MonoBehaviour {

	public GameObject getPath;
	public float damage = 1000;
	public string colliderTag = "";

	/// <summary>
	/// True once a follower exists; the follower's OnDeath clears it so Update stops tracking it.
	/// </summary>
	private bool canGetPath;
	private bool isAttacking;

	public SkeletonAnimation spineAnimation;
	public AudioClip lionAttack;
	public AudioClip lionSetup;

	/// <summary>
	/// Gates damage in OnTriggerEnter2D; it is set when an attack starts and cleared again on
	/// enable.
	/// </summary>
	private bool hurting = false;
	private PathFollower _pathFollower;
	private float previousX;
	private bool turnIt = false;
	private Mirror myMirror;
	private Chronos.GlobalClock _globalClock;
	private bool _paused;

	private GameObject area;
	private EntitiesDetector enemiesDetector;
	private PolygonCollider2D _polygonCollider;

	void Awake(){
		area = transform.Find("Area").gameObject;
		area.SetActive(false);
		enemiesDetector = area.GetComponent<EntitiesDetector>();
		enemiesDetector.OnEnterEnemy += EnemyDetected;
		_polygonCollider = GetComponent<PolygonCollider2D>();
	}

	void OnEnable(){

		// The body collider stays off until the lunge is under way, so contact during setup deals
		// no damage.
		_polygonCollider.enabled = false;
		area.SetActive(true);
		_globalClock = FindObjectOfType<Chronos.GlobalClock>();
		isAttacking = false;

		Singleton<SoundManager>.Instance.PlaySingle(lionSetup);
		hurting = false;
		GetComponent<Mirror>().SetMirrorX(false);

		if (spineAnimation != null){
			// The name picks the animation set: TheBear uses back-facing clips, TheKangaroo
			// front-facing ones, and any other name the plain ones. EnemyDetected and
			// TurnOffAttackingFlag branch on the same names.
			if(name != "TheKangaroo" && name!= "TheBear"){
				spineAnimation.state.SetAnimation(0, "idle", true);
			} else if (name == "TheBear"){
				spineAnimation.state.SetAnimation(0, "idle_back", true);
			} else {
				spineAnimation.state.SetAnimation(0, "idle_front", true);
			}

			spineAnimation.DOPlay();
		}
	}
	public void SetInfo(string infoName, int level){
		DefenderInfos.DefendersInfo itemLion = InfoContainer.Instance.GetDefenderInfo(infoName);
		// The area is scaled equally on x and y from the level's entry, so level must be a valid
		// index into areasSize.
		area.transform.localScale = new Vector3(itemLion.areasSize[level].areaSize,itemLion.areasSize[level].areaSize,0);
	}

	public void SetPath(){
		if (getPath != null) {
			_pathFollower = Instantiate (getPath).GetComponent<PathFollower> ();
			_pathFollower.transform.position = transform.position;
			_pathFollower.enabled = true;
			_pathFollower.OnDeath += ()=> {
				canGetPath = false;
			};
			_pathFollower.OnDeathEndRoad += TurnOffAttackingFlag;
			canGetPath = true;
			// Baseline for the sideways-movement check in Update.
			previousX = transform.position.x;
			myMirror = GetComponent<Mirror>();

		}

	}

	void Update(){
		// While the global clock is paused, Spine playback is frozen and following is skipped. The
		// _paused flag makes the timescale change only when the pause state switches.
		if (_globalClock.paused) {
			if(!_paused)
				spineAnimation.state.TimeScale = 0;
			_paused = true;
			return;
		} else {
			if(_paused){
				spineAnimation.state.TimeScale = 1;
				_paused = false;
			}
		}

		if(canGetPath){
			if(FastForwardBtnController.fast){
				_pathFollower.multiplier = 1.2f;
			} else {
				_pathFollower.multiplier = 1.0f;
			}

			transform.localPosition = _pathFollower.transform.position;
			// For example, previousX 2 and a new x of 1.5 give turnIt true, which mirrors the
			// sprite to face left. When x is unchanged, the facing stays as it is.
			if(!Mathf.Approximately(previousX,transform.position.x)){
				turnIt = transform.position.x < previousX;
				myMirror.SetMirrorX(turnIt);
				previousX = transform.position.x;
			}
		}
	}

	void OnDisable(){
		StopAllCoroutines ();
		// Each attack adds this handler, so removing it here stops handlers from piling up across
		// pooled reuses.
		spineAnimation.state.Complete -= CompleteAnimation;
		area.SetActive(false);
		_polygonCollider.enabled = false;
	}

	void EnemyDetected(Transform other){
		// An empty colliderTag accepts every detected object.
		if (colliderTag != "" && !other.gameObject.CompareTag (colliderTag)) {
			return;
		}
		if (!isAttacking) {
			spineAnimation.state.Complete += CompleteAnimation;

			if(name != "TheKangaroo" && name!= "TheBear"){
				spineAnimation.state.SetAnimation(0, "attacking", true);
			} else if (name == "TheBear"){
				spineAnimation.state.SetAnimation(0, "attacking_back", true);
				if(_pathFollower)	
					_pathFollower.DestroyPathFollower();
			} else {
				spineAnimation.state.SetAnimation(0, "attacking_front", true);
			}

			// Flips the facing when the enemy is to the right.
			if (other.gameObject.transform.position.x > transform.position.x) {
				GetComponent<Mirror>().MirrorX();
			}

			hurting = true;

			// The lunge targets the enemy's position at detection time. It starts after 0.2 s and
			// lasts 0.46 s, so it ends at about 0.66 s.
			transform.DOMove (other.gameObject.transform.position, 0.46f).SetDelay (0.2f).SetEase (Ease.InOutQuad).OnComplete (() => {
				hurting = true;
				
			});
			// The coroutine timer starts now, so the collider switches on at 0.46 s, while the
			// delayed lunge is still moving.
			StartCoroutine(DoMoveCoroutine(0.46f));
			Singleton<SoundManager>.Instance.PlaySingle(lionAttack);
			isAttacking = true;
		}	
	}

	IEnumerator DoMoveCoroutine(float time){
		yield return new WaitForSeconds(time);
		_polygonCollider.enabled = true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (colliderTag != "" && !other.gameObject.CompareTag (colliderTag)) {
			return;
		}
		if (hurting) {
			// Damage goes to the EnemiesAnimationManager on the touched collider or one of its
			// parents.
			other.gameObject.GetComponentInParent<EnemiesAnimationManager> ().Hurt (damage);
		}

	}

	public void TurnOffAttackingFlag(){
		isAttacking = false;
		if (name != "TheKangaroo" && name != "TheBear") {
			// Other characters go back to the "TheLion" pool, where OnDisable and OnEnable reset
			// them for reuse. TheBear and TheKangaroo are destroyed.
			PoolManager.sharedManager().getPoolByName ("TheLion").Unspawn (this.gameObject);
		} else {
			Destroy (this.gameObject);
		}
	}

	private void CompleteAnimation(Spine.AnimationState state, int trackIndex, int loopCount){
		// Each completed loop of the attack animation dispatches one action, but only while an
		// attack is active.
		if (!isAttacking) {
			return;
		}

		GetComponent<ExternalDispatcher>().DispatchAction();
	}

}
