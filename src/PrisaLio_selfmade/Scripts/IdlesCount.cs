/*
 * Counts repeated entries into the Idle animator state in the IdlesCount integer, and resets it to
 * zero when any other state with this behaviour is entered.
 */
using UnityEngine;

public class IdlesCount : StateMachineBehaviour
{
    int idlesCountHash = Animator.StringToHash("IdlesCount");

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!stateInfo.IsName("Idle"))
        {
            animator.SetInteger(idlesCountHash, 0);

        }
        else
        {
            animator.SetInteger(idlesCountHash, animator.GetInteger(idlesCountHash)+1);

        }

    }
}
