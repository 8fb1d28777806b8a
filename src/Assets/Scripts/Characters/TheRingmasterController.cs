/*
 * Runs a timed pooled character that throws candy loot at a steady pace and then removes itself.
 * OnEnable resets the counters and starts a chain of GenerateCandys coroutines. Each waits
 * timeCollecting/candysToGenerate seconds, throws one loot from the hat position and restarts
 * until the count is reached. Update counts the timer down on the Chronos timeline; past zero it
 * stops the coroutines, spawns an explosion, unspawns itself and shrinks before deactivating.
 */
using UnityEngine;
using System.Collections;

using Spine;
using Spine.Unity;
using DG.Tweening;

public class TheRingmasterController : MonoBehaviour {

	public int timeCollecting = 30;
	public int candysToGenerate = 5;
	private float timer;
	private bool isActive;
	private GameObjectPool pool;
	private Animator animator;
	private int candiesInScreen;
	public GameObject hatPosition;
	private Bone hatBone;
	private ThrowLoots candyGenerator;
	private Wallet wallet;
	private int generatedCandys;

	void OnEnable(){
		timer = 0;
		generatedCandys = 0;
		transform.DOKill(false);
		transform.localScale = Vector3.one;
		StartCoroutine(GenerateCandys());
		timer = timeCollecting;
		isActive = true;
		animator = GetComponent<Animator>();
		// Start runs after the first OnEnable, so hatBone is still null on first activation and
		// StartCollect runs only on later reuses.
		if(hatBone != null) {
			StartCollect();
		}
		int lvl = CardLevelController.Instance.GetHeroLevel(PlayerState.PlayerInventory.Card.AllCards.TheRingmaster);
		// Level 0 gives 2 candies; level 3 gives 5.
		candysToGenerate = 1 + (lvl + 1);
	}

	void Start() {
		pool = PoolManager.sharedManager ().getPoolByName ("Candies");
		candyGenerator = GetComponent<ThrowLoots>();
		wallet = FindObjectOfType<Wallet>();
		hatBone = GetComponent<SkeletonAnimator>().Skeleton.FindBone("candy");
		transform.position = new Vector3(transform.position.x,transform.position.y, 1);
	}

	public void StartCollect() {
		hatPosition.transform.localPosition = transform.position;
	}

	IEnumerator GenerateCandys() {
		StartCoroutine(ResetAnim());
		yield return new WaitForSeconds(((float)timeCollecting)/candysToGenerate);
		animator.SetBool("Collecting", false);
		candyGenerator.ThrowLoot("",hatPosition.transform.position, wallet.CalculateCost(1));
		generatedCandys++;
		print("generate 1");
		if(generatedCandys < candysToGenerate) {
			StartCoroutine(GenerateCandys());
		}
	}

	IEnumerator ResetAnim() {
		// With 30 seconds and 5 candies, Collecting turns on after 5 seconds, one second before
		// each throw.
		yield return new WaitForSeconds(((float)timeCollecting)/candysToGenerate - 1f);
		animator.SetBool("Collecting", true);
	}

	void Update() {
		if(!isActive)
			return;
		timer -= GetComponent<Chronos.Timeline>().deltaTime;
		if (timer < 0) {
			isActive = false;
			StopAllCoroutines();
			PoolManager.sharedManager().getPoolByName ("Explotion").Spawn (transform.position);
			PoolManager.sharedManager().getPoolByName("TheRingmaster").Unspawn(gameObject);

			transform.DOScale(Vector3.zero, 0.2f).OnComplete(()=> {
				gameObject.SetActive(false);
			});
		}
	}
}
