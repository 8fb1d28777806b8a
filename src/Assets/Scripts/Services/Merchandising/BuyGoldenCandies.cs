/*
 * Buys a set number of golden candies with gems through the scene's PlayerState, or opens a
 * message panel when the player can't afford them.
 */
using UnityEngine;

public class BuyGoldenCandies : MonoBehaviour
{
    public int goldenCandies; 
    public int cost;
    public GameObject BuyCandiesMessage;
    PlayerState player;

	private void Start()
	{
		player = FindObjectOfType<PlayerState>();
	}
	
	void Update () {
        
	}
 
	public void BuyGoldenCandy()
	{
		// Gems are spent only when the balance covers the full cost.
		if(player.GetGems() >= cost) {
            player.SpendGems(cost);
            player.BuyGoldenCandies(goldenCandies);
        }
        else{
			OpenCandiesMessage();
        }
    }
     
	public void OpenCandiesMessage()
	{
		BuyCandiesMessage.SetActive(value:true);
    }
}
