/*
 * Drives a loot candy. Initialize points its MoveToTarget at a counter found by name and starts
 * the loot animation. SetCandyCounter can aim it at another target and start the move at once, and
 * CollectCandy stops the go-out animation.
 */
using UnityEngine;

public class CandyController : MonoBehaviour, ILootController
{
    #region variables
    public string candyCounterName = "Candies Counter";
    private Transform targetToMove;
    [SerializeField]  private bool isMovingToTarget = false;

    public bool IsMovingToTarget { get => isMovingToTarget; set => isMovingToTarget = value; }

    #endregion
    #region methods
    public void Initialize()
    {
        isMovingToTarget = false;
        SetCandyCounter();
        GetComponent<LootAnimation>().StartAnimation();
    }
    public void SetCandyCounter(Transform target = null,bool autocollect = false)
    {
        // Once the candy is moving, its target is locked, so later calls cannot redirect it.
        if (isMovingToTarget == true) return;


        if (target == null)
        {
            // GameObject.Find returns only an active object with exactly this name, and the search
            // runs on every call.
            targetToMove = GameObject.Find(candyCounterName).transform;
        }
        else
        {
            targetToMove = target;
        }
        GetComponent<MoveToTarget>().target = targetToMove;
        if (autocollect == true) GetComponent<MoveToTarget>().Excecute();
    }
    public void CollectCandy()
    {
        GetComponent<LootAnimation>().StopGoOutAnimation();
    }
    #endregion

}
