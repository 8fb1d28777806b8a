/*
 * Invokes the assigned onIntroFinish event when PlayIn runs, if set.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnIntroFinish : MonoBehaviour
{
	public UnityEvent onIntroFinish;

    private void PlayIn()
    {
		if(onIntroFinish != null)
			onIntroFinish.Invoke();
    }
}
