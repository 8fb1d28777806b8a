/*
 * Builds the item rows of the shop window. SetupShop clears old items, turns the option string
 * into a PlayerElements value through ShopWindowOptions, and lays out either six golden-candy
 * items across two rows or the lives view with the ticket ringmaster. The power-up setups instead
 * fill the scroll view with nine items and set its scrollbar position. PlayerState falls back to
 * the object tagged "GlobalManager".
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	public PlayerElements shopType;

	public PlayerState playerState;

	public Transform itemContainer;
	public ScrollRect scrollRect;

	public HorizontalLayoutGroup firstRow, secondRow;

	public GameObject 
		videoItem, 
		shopItemPrefab,
		powerUpItemPrefab,
		ticketRingmaster,
		ticketRingmasterButton;

	public Text ticketRingmasterPriceLabel;

	public Sprite 
		GoldenCandyBackground, 
		GoldenCandyIcon,
		LionBackground,
		RingMasterBackgroupnd,
		FortuneTellerBackground;
	public Sprite lionIcon, ringmasterIcon, fortunetellerIcon;
	
	private void Start()
	{
		if(playerState == null)
			playerState = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<PlayerState>();
	}

	private void Parse()
	{

	}

	public void SetupShop(string shopOptions)
	{
		// Clearing first keeps repeated calls from stacking new items on top of old ones.
		ClearShop();

		shopType = ShopWindowOptions.ConvertStringToPlayerElements(shopOptions);

		// Any other type leaves the shop cleared with nothing rebuilt.
		switch (shopType)
		{
			case PlayerElements.GoldenCandy:
				SetupGoldenCandyShop();
				break;

			case PlayerElements.Lives:
				SetupLifeShop();
				break;
		}
	}

	private void ClearShop()
	{
		// Walks the children from last to first; items tagged VideoItem or RingMasterTicketStore
		// stay in the first row across rebuilds.
		for (int i = firstRow.transform.childCount - 1; i >= 0; i--)
		{
			if (ItemShouldBeDestroyedOnShopClear(i))
			{
				Destroy(firstRow.transform.GetChild(i).gameObject);
			}
		}

		for (int i = secondRow.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(secondRow.transform.GetChild(i).gameObject);
		}
		// The second row is hidden here; only the golden-candy layout turns it back on.
		secondRow.gameObject.SetActive(false);

		for (int i = scrollRect.content.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(scrollRect.content.transform.GetChild(i).gameObject);
		}
	}

	private bool ItemShouldBeDestroyedOnShopClear(int index)
	{
		return !firstRow.transform.GetChild(index).tag.Equals("VideoItem") && //Only if they are not video items
										!firstRow.transform.GetChild(index).tag.Equals("RingMasterTicketStore"); //Or a ticket ring master store
	}

	private void SetupLifeShop()
	{
		// Nothing is instantiated for lives; the kept first-row items and the ticket ringmaster
		// objects are shown.
		scrollRect.gameObject.SetActive(false);
		itemContainer.gameObject.SetActive(true);

		ticketRingmaster.SetActive(true);
		ticketRingmasterButton.SetActive(true);
	}

	private void SetupGoldenCandyShop()
	{
		scrollRect.gameObject.SetActive(false);
		ticketRingmasterButton.SetActive(false);
		ticketRingmaster.SetActive(false);
		itemContainer.gameObject.SetActive(true);
		secondRow.gameObject.SetActive(true);

		// Only the length of this array is used here: six entries give six items.
		float[] goldenCandyPrices = {
			0.99f,
			4.99f,
			9.99f,
			19.99f,
			49.99f,
			99.99f
		};

		// i is shared by both loops, so indices 0–2 go to the first row and 3–5 continue into the
		// second.
		int i = 0;
		for (; i < 3; i++)
		{
			ShopItem shopItem = Instantiate(shopItemPrefab).GetComponent<ShopItem>();

			//Attach it first container
			shopItem.transform.SetParent(firstRow.transform, false);
		}

		for (; i < goldenCandyPrices.Length; i++)
		{
			ShopItem shopItem = Instantiate(shopItemPrefab).GetComponent<ShopItem>();

			//Attach it second container
			shopItem.transform.SetParent(secondRow.transform, false);
		}
	}

	private void SetupPowerUpShop()
	{
		scrollRect.gameObject.SetActive(true);
		itemContainer.gameObject.SetActive(false);

		// Three loops of three put nine power-up items into the scroll content.
		for (int i = 0; i < 3; i++)
		{
			ShopItem shopItem = Instantiate(powerUpItemPrefab).GetComponent<ShopItem>();

			shopItem.transform.SetParent(scrollRect.content.transform, false);
		}

		for (int i = 0; i < 3; i++)
		{
			ShopItem shopItem = Instantiate(powerUpItemPrefab).GetComponent<ShopItem>();

			shopItem.transform.SetParent(scrollRect.content.transform, false);
		}

		for (int i = 0; i < 3; i++)
		{
			ShopItem shopItem = Instantiate(powerUpItemPrefab).GetComponent<ShopItem>();

			shopItem.transform.SetParent(scrollRect.content.transform, false);
		}
	}

	private void SetupRingMasterShop()
	{
		SetupPowerUpShop();
		// The three power-up shops share one list and differ only in the scrollbar value: 0, 0.5
		// or 1, which is one end, the middle or the other end.
		scrollRect.horizontalScrollbar.value = 0;
	}

	private void SetupLionShop()
	{
		SetupPowerUpShop();
		scrollRect.horizontalScrollbar.value = 0.5f;
	}

	private void SetupFortuneTellerShop()
	{
		SetupPowerUpShop();
		scrollRect.horizontalScrollbar.value = 1;
	}
}
