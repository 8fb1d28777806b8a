/*
 * Turns a drag from a hero card into a placed defender. When a SimpleDrag starts, StartDrag reads
 * the hero's level and, by defender type, either subscribes a spawn handler to OnEndDrag or hands
 * the drag to SpawnDefender.SpawnDragDefender. Each OnEndDrag handler spawns the entity through
 * EntityFactory on drop. It charges the wallet the cost from that level's upgrade entry, places
 * the entity at the mouse's world point and passes it to SpawnDefender.OnReleaseDefender.
 */
using UnityEngine;

public class DragHero : MonoBehaviour {

    public bool dragEnabled = true;
	public SpawnDefender spawner;
	public PlayerState.PlayerInventory.Card.AllCards defender;
	private int level;
	private Wallet wallet;
	private SimpleDrag drag;

	/// <summary>
	/// StartDrag is only hooked when a SimpleDrag is present. Without one, the drag handlers are
	/// never used.
	/// </summary>
	private void Start() {
		wallet = FindObjectOfType<Wallet> ();
		drag = GetComponent<SimpleDrag> ();
		if (drag != null) {
			drag.OnStartDrag += StartDrag;
		}
	}

	/// <summary>
	/// The handler unsubscribes itself first, so each drag spawns one defender. The next StartDrag
	/// subscribes it again.
	/// </summary>
	private void SpawnLion() {
		drag.OnEndDrag -= SpawnLion;
		GameObject lion = EntityFactory.sharedEntityFactory ().spawnObject ("TheLion");
		// The level read at drag start indexes the upgrades array. For example, level 2 charges
		// upgrades[2].costToBuy.
		wallet.BuyDefender (InfoContainer.Instance.GetDefenderInfo ("TheLion").upgrades [level].costToBuy);
		lion.GetComponent<TheLionController> ().SetInfo ("TheLion", level);
		Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		lion.transform.position = position;
		SpawnDefender.Instance.OnReleaseDefender(lion, null);
		// OnDefenderSpawn is replaced with an empty action after release, dropping whatever
		// callback was set.
		SpawnDefender.Instance.OnDefenderSpawn = () => { };
	}

	/// <summary>
	/// This follows the lion flow, through TheLionController, and also calls SetPath after release.
	/// </summary>
	private void SpawnBear() {
		drag.OnEndDrag -= SpawnBear;
		GameObject lion = EntityFactory.sharedEntityFactory ().spawnObject ("TheBear");
		wallet.BuyDefender (InfoContainer.Instance.GetDefenderInfo ("TheBear").upgrades [level].costToBuy);
		lion.GetComponent<TheLionController> ().SetInfo ("TheBear", level);
		Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		lion.transform.position = position;
		SpawnDefender.Instance.OnReleaseDefender(lion, null);
		SpawnDefender.Instance.OnDefenderSpawn = () => { };
		lion.GetComponent<TheLionController> ().SetPath ();
	}

	private void SpawnKangaroo() {
		drag.OnEndDrag -= SpawnKangaroo;
		GameObject lion = EntityFactory.sharedEntityFactory ().spawnObject ("TheKangaroo");
		wallet.BuyDefender (InfoContainer.Instance.GetDefenderInfo ("TheKangaroo").upgrades [level].costToBuy);
		lion.GetComponent<TheLionController> ().SetInfo ("TheKangaroo", level);
		Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		lion.transform.position = position;
		SpawnDefender.Instance.OnReleaseDefender(lion, null);
		SpawnDefender.Instance.OnDefenderSpawn = () => { };
	}

	/// <summary>
	/// The contortionist is spawned when the drag starts, not on drop. The object and the drag go
	/// to SpawnDragDefender, and no OnEndDrag handler is added here.
	/// </summary>
	private void SpawnContortionist() {
		GameObject lion = EntityFactory.sharedEntityFactory ().spawnObject ("TheContortionist");
		spawner.SpawnDragDefender ("TheContortionist", drag, lion);
	}

	/// <summary>
	/// The fortune teller and ringmaster handlers skip the SetInfo call made for the lion, bear and
	/// kangaroo.
	/// </summary>
	private void SpawnFortuneTeller() {
		drag.OnEndDrag -= SpawnFortuneTeller;
		GameObject lion = EntityFactory.sharedEntityFactory ().spawnObject ("TheFortuneTeller");
		wallet.BuyDefender (InfoContainer.Instance.GetDefenderInfo ("TheFortuneTeller").upgrades [level].costToBuy);
		Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		lion.transform.position = position;
		SpawnDefender.Instance.OnReleaseDefender(lion, null);
		SpawnDefender.Instance.OnDefenderSpawn = () => { };
	}

	private void SpawnRingmaster() {
		drag.OnEndDrag -= SpawnRingmaster;
		GameObject lion = EntityFactory.sharedEntityFactory ().spawnObject ("TheRingmaster");
		wallet.BuyDefender (InfoContainer.Instance.GetDefenderInfo ("TheRingmaster").upgrades [level].costToBuy);
		Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		lion.transform.position = position;
		SpawnDefender.Instance.OnReleaseDefender(lion, null);
		SpawnDefender.Instance.OnDefenderSpawn = () => { };
	}

	/// <summary>
	/// When dragEnabled is false, nothing is subscribed, so the drop does nothing.
	/// </summary>
	private void StartDrag() {
		if (!dragEnabled) return;
		level = CardLevelController.Instance.GetHeroLevel (defender);
		switch (defender)
		{
		case PlayerState.PlayerInventory.Card.AllCards.TheLion:
			drag.OnEndDrag += SpawnLion;
			break;
		case PlayerState.PlayerInventory.Card.AllCards.TheFortuneTeller:
			drag.OnEndDrag += SpawnFortuneTeller;
			break;
		case PlayerState.PlayerInventory.Card.AllCards.TheRingmaster:
			drag.OnEndDrag += SpawnRingmaster;
			break;
		case PlayerState.PlayerInventory.Card.AllCards.TheKangaroo:
			drag.OnEndDrag += SpawnKangaroo;
			break;
		case PlayerState.PlayerInventory.Card.AllCards.TheContortionist:
			SpawnContortionist ();
			break;
		case PlayerState.PlayerInventory.Card.AllCards.TheBear:
			drag.OnEndDrag += SpawnBear;
			break;
		// Any other defender goes to SpawnDragDefender by its enum name, with no object spawned
		// here.
		default:
			spawner.SpawnDragDefender (defender.ToString(), drag, null);
			break;
		}

	}
}
