/*
 * Calls ActionDetected once each time the animator reaches the end of the named state on the given
 * layer. The ended flag stops it from repeating while the state stays finished.
 */
using UnityEngine;

public class EndAnimatorStateDispatcher : Dispatcher
{
	private Animator animator;
	public int layer;
	private bool ended;

	public string endStateName = "";

	void OnEnable(){
		animator = GetComponent<Animator> ();
	}

	void Update () {
		base.Update ();

		bool atEnd = false;
		if (animator.GetCurrentAnimatorStateInfo (layer).IsName(endStateName)) {
			if (animator.GetCurrentAnimatorStateInfo (layer).normalizedTime >= 1) {
				atEnd = true;
				if (!ended)
					ActionDetected ();
			}
		}
		ended = atEnd;
	}
}
