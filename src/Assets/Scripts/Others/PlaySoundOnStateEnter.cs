/*
 * Animator state behaviour that plays its clip through SoundManager whenever the state is entered.
 */
using UnityEngine;

public class PlaySoundOnStateEnter : StateMachineBehaviour {

	public AudioClip sound;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		SoundManager.Instance.PlaySingle(sound);
	}
}
