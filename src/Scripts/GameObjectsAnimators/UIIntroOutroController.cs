/*
 * Per-element component that builds a movement agent from its own RectTransform and positonOffset,
 * chosen by positionOnScreen, and has that agent move the element to its offset start. Show and
 * Hide pass the duration to the agent, with inEase or outEase. Initialize must run before Show or
 * Hide, because the agent only exists once Initialize has run.
 */
using UnityEngine;
using DG.Tweening;

public class UIIntroOutroController : MonoBehaviour
{
	// --- PUBLIC PROPERTIES ---
	public Ease inEase = Ease.Linear;
	public Ease outEase = Ease.Linear;

	// --- PUBLIC TYPES ---
	public enum UIElementPosition {Top, Bottom, Left, Right}

	// --- PRIVATE PROPERTIES ---
	private IUIIntroOutroElement agent;
	public UIElementPosition positionOnScreen;
	public float positonOffset; 

	public void Initialize()
	{
		CreateAgentAccordingToPosition ();
		agent.Initialize ();
	}

	/// <summary>
	/// The agent is built from the transform's current position, so that position is the one Show
	/// later returns to.
	/// </summary>
	private void CreateAgentAccordingToPosition()
	{
		switch (positionOnScreen) 
		{
		case UIElementPosition.Top:
			agent = new UITopElement (transform as RectTransform, positonOffset);
			break;
		case UIElementPosition.Bottom:
		    agent = new UIBottomElement (transform as RectTransform, positonOffset);
			break;
		case UIElementPosition.Left:
			agent = new UILeftElement (transform as RectTransform, positonOffset);
			break;
		case UIElementPosition.Right:
			agent = new UIRightElement (transform as RectTransform, positonOffset);
			break;
		default:
			break;
		}
	}

	public void Show(float transitionDuration)
	{
		agent.Show (transitionDuration, inEase);
	}

	public void Hide(float transitionDuration)
	{
		agent.Hide (transitionDuration, outEase);
	}
	
}
