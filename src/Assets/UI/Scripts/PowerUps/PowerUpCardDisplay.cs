/*
 * Keeps a label showing the count of one power-up type. While the component is enabled,
 * UpdateCounter is subscribed to the PlayerState change feed chosen by type, and disabling removes
 * it. If no PlayerState is assigned, it is looked up on the object named "GlobalManager".
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpCardDisplay : MonoBehaviour
{
	public PlayerState playerState;
	public Text counter; 

	public PowerUpType type;
	// Use this for initialization
	void Start ()
	{
	}

	protected void CheckForPlayerState(){
		// Searches only when the field is unset, so a PlayerState assigned in the inspector is
		// kept.
		if(playerState == null){
			GameObject 
				globalController = GameObject.Find("GlobalManager");

			playerState = globalController.GetComponent<PlayerState>();
		}
	}

	void OnEnable()
	{
		CheckForPlayerState();
		SubscribeToChanges(UpdateCounter);
	}

	protected void SubscribeToChanges(System.Action<int> method){
		switch(type)
		{
			case PowerUpType.Lion:
				playerState.SubscribeToLionPowerUpChanges(method);
				break;

			case PowerUpType.Ringmaster:
				playerState.SubscribeToRingmasterPowerUpChanges(method);
				break;
				
			case PowerUpType.FortuneTeller:
				playerState.SubscribeToFortuneTellerPowerUpChanges(method);
				break;

			// Any other type subscribes nothing, so the label is never updated.
			default:
				break;
		}
	}

	void OnDisable(){
		UnsubscribeFromChanges(UpdateCounter);
	}

	/// <summary>
	/// Mirrors SubscribeToChanges by type, but tolerates a missing PlayerState.
	/// </summary>
	protected void UnsubscribeFromChanges(System.Action<int> method){
		switch(type)
		{
			case PowerUpType.Lion:
				if(playerState != null)
					playerState.UnsubscribeFromLionPowerUpChanges(method);
				break;

			case PowerUpType.Ringmaster:
				if(playerState != null)
					playerState.UnsubscribeFromRingmasterPowerUpChanges(method);
				break;
				
			case PowerUpType.FortuneTeller:
				if(playerState != null)
					playerState.UnsubscribeFromFortuneTellerPowerUpChanges(method);
				break;

			default:
				break;
		}
	}

	protected void UpdateCounter(int newAmount)
	{
		counter.text = newAmount.ToString();
	}
}
