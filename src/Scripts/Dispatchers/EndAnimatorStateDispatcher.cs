using UnityEngine;

public class EndAnimatorStateDispatcher : Dispatcher
{
	private Animator animator;
	public int layer;

	public string endStateName = "";

	void OnEnable(){
		animator = GetComponent<Animator> ();
	}

	void Update () {
		base.Update ();

		if (animator.GetCurrentAnimatorStateInfo (layer).IsName(endStateName)) {
			if (animator.GetCurrentAnimatorStateInfo (layer).normalizedTime >= 1) {
				ActionDetected ();
			}
		}
	}
}
