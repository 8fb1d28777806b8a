/*
 * On Start, initializes every listed controller and then shows them either all at once or one
 * after another. In sequential mode each Show starts timeBetweenElements seconds after the
 * previous one. With three elements and 0.2 s, they start at 0, 0.2 and 0.4 s, and each slides for
 * transitionDuration. HideUIElements staggers Hide the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UIIntroOutroManager : MonoBehaviour 
{
	// --- PUBLIC TYPES ---
	public enum IntroType { Sequential, Simultaneous }

	// --- PUBLIC PROPERTIES ---
	public IntroType type;
	public float transitionDuration;
	public float timeBetweenElements;
	public List<UIIntroOutroController> UIElements;

	void Start () 
	{
		InitializeUIElements ();
		ShowUIElements ();
	}
		
	private void InitializeUIElements()
	{
		foreach(UIIntroOutroController element in UIElements)
		{
			element.Initialize ();
		}
	}

	private void ShowUIElements()
	{
		switch (type)
		{
		case IntroType.Sequential:
			// The coroutine is started by its name as a string, so renaming
			// ShowUIElementsSequentially breaks this call without a compile error.
			StartCoroutine ("ShowUIElementsSequentially");
			break;
		case IntroType.Simultaneous:
			ShowUIElementsSimultaneouslly ();
			break;
		}
	}

	private IEnumerator ShowUIElementsSequentially()
	{
		foreach(UIIntroOutroController element in UIElements)
		{
			element.Show (transitionDuration);
			yield return new WaitForSeconds(timeBetweenElements);
		}
	}

	private void ShowUIElementsSimultaneouslly()
	{
		foreach(UIIntroOutroController element in UIElements)
		{
			element.Show (transitionDuration);
		}
	}

	private IEnumerator HideUIElements()
	{
		foreach(UIIntroOutroController element in UIElements)
		{
			element.Hide (transitionDuration);
			yield return new WaitForSeconds(timeBetweenElements);
		}
	}
}
