/*
 * Fills the hero slot bar from a chosen list of defender infos and stops slot dragging when the
 * game is won or lost. SetupSlotsByInfo turns each info into a HeroSlotInfo whose cooldown and
 * price come from the hero's current level, then gives the i-th entry to the i-th slot. Start
 * disables the slots past the selected count, so only a setup done before Start sets how many
 * slots stay enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HeroesStand : MonoBehaviour {

    public Wallet wallet;
    public GameController gameController;
	public SpawnDefender spawnDefender;
	public List<HeroSlot> heroSlots;
	private List<HeroSlotInfo> _selectedHeroes;
	private HeroSlot _slot;

	private void Awake() {
		_selectedHeroes = new List<HeroSlotInfo>();
	}

	private void Start() {
		DisableSlotsIfNecesary ();
	}

	public void SetupSlotsByInfo(DefenderInfos.DefendersInfo[] selectedDefenders) {
		_selectedHeroes.Clear ();
		int count = selectedDefenders.Length;
		for (int i = 0; i < count; ++i) {
			HeroSlotInfo info = new HeroSlotInfo ();
			// The defender's name must match an AllCards member exactly, or Enum.Parse throws.
			PlayerState.PlayerInventory.Card.AllCards defender = (PlayerState.PlayerInventory.Card.AllCards)System.Enum.Parse(typeof(PlayerState.PlayerInventory.Card.AllCards), selectedDefenders[i].name);
			int level = CardLevelController.Instance.GetHeroLevel (defender);
			// The hero's level indexes upgrades directly, so level 2 reads upgrades[2]; the array
			// needs an entry for every reachable level.
			info.cooldownTime = selectedDefenders [i].upgrades [level].coolDown;
			info.price = selectedDefenders [i].upgrades [level].costToBuy;
			info.heroCard = defender;
			_selectedHeroes.Add (info);
		}

		SetupSlots ();
	}

	private void SetupSlots() {
		foreach (HeroSlotInfo slotInfo in _selectedHeroes) {
			// IndexOf gives the entry's position, so entry i goes to heroSlots[i]; more heroes
			// than slots runs past the list.
			_slot = heroSlots [_selectedHeroes.IndexOf (slotInfo)];
			_slot.Initialize(wallet, slotInfo, spawnDefender);
		}
	}

	private void DisableSlotsIfNecesary() {
		// For example, 2 selected heroes and 4 slots disable slots 2 and 3.
		if (_selectedHeroes.Count < heroSlots.Count) {
			for (int i = _selectedHeroes.Count; i < heroSlots.Count; ++i)
				heroSlots [i].DisableSlot ();
		}
	}

	private void OnEnable() {
		gameController.onWin += DisableSlots;
		gameController.onLose += DisableSlots;
	}


	private void OnDisable() {
		if (gameController != null) {
			gameController.onWin -= DisableSlots;
			gameController.onLose -= DisableSlots;
		}
	}

	/// <summary>
	/// Two overloads let one name subscribe to events with and without an int argument; each
	/// event's delegate type picks one.
	/// </summary>
	private void DisableSlots(int babies) {
        foreach (HeroSlot slot in heroSlots)
        {
            slot.DisableDrag();
        }
	}

    private void DisableSlots()
    {
        foreach (HeroSlot slot in heroSlots)
        {
            slot.DisableDrag();
        }
    }
}
