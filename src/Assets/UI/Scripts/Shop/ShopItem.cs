/*
 * A shop entry that shows the sprites and labels for one offer. Buy charges the player through
 * PlayerState, grants the amount by item type and then calls the window's OnSell.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	public Image background, flavorImage, icon;
	public Text amountLabel, priceLabel;

	public PlayerState playerState;

	public PlayerElements itemType;

	private int amount;
	private Button button;
	private float price;
	private ShopWindowController context;
	public void Initialize(Sprite background, int amount, Sprite icon, float price, PlayerElements itemType, PlayerState playerState, ShopWindowController context, Sprite flavorImage)
	{
		// Sets and shows the optional flavor image, then runs the main overload.
		this.flavorImage.sprite = flavorImage;
		this.flavorImage.gameObject.SetActive(true);
		Initialize(background, amount, icon, price, itemType, playerState, context);
	}

	public void Initialize(Sprite background, int amount, Sprite icon, float price, PlayerElements itemType, PlayerState playerState, ShopWindowController context)
	{
		this.background.sprite = background;
		this.amount = amount;
		this.amountLabel.text = amount.ToString();
		this.icon.sprite = icon;
		this.itemType = itemType;
		this.playerState = playerState;
		this.context = context;

		// Golden candies and gems show a two-decimal currency price and store a cost of 0; other
		// types show a whole number that is also the cost.
		if(itemType == PlayerElements.GoldenCandy || itemType == PlayerElements.Gems)
		{
			this.priceLabel.text = price.ToString("c2");
			this.price = 0;
		}
		else
		{
			this.priceLabel.text = price.ToString("n0");
			this.price = price;
		}
	}

	/// <summary>
	/// Sets data only; sprites, labels and price are left as they were.
	/// </summary>
	public void Initialize(int amount, float price, PlayerElements itemType, PlayerState playerState, ShopWindowController context)
	{
		this.amount = amount;
		this.itemType = itemType;
		this.playerState = playerState;
		this.context = context;
	}

	public void Buy()
	{
		// Gems items charge gems and all others charge golden candies. The cost is truncated, so
		// 12.9 becomes 12, and a failed spend returns before anything is granted.
		if(itemType == PlayerElements.Gems)
		{
			if(!playerState.SpendGems((int) price))
				return;
		}
		else
		{
			if(!playerState.SpendGoldenCandies((int) price))
				return;
		}

		switch(itemType)
		{
			case PlayerElements.GoldenCandy:
				playerState.BuyGoldenCandies(amount);
				break;

			case PlayerElements.Gems:
				playerState.BuyGems(amount);
				break;

			case PlayerElements.Lives:
				playerState.BuyLives(amount);
				break;
		}

		context.OnSell();
	}
}
