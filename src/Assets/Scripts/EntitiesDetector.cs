/*
 * Reports 2D trigger enters and exits to the OnEnterEnemy and OnExitEnemy subscribers, passing the
 * other object's transform.
 */
using UnityEngine;

public class EntitiesDetector : MonoBehaviour {

    public string colliderTag = "";

    public delegate void OnEnterEnemyDelegate(Transform target);
    public delegate void OnExitEnemyDelegate(Transform target);

    public OnEnterEnemyDelegate OnEnterEnemy;
    public OnEnterEnemyDelegate OnExitEnemy;

    void OnTriggerEnter2D(Collider2D other)
    {
        // An empty colliderTag accepts every collider; otherwise only objects with that tag get
        // through.
        if (this.colliderTag != "" && !other.gameObject.CompareTag(colliderTag))
            return;        

        if (OnEnterEnemy != null)
            OnEnterEnemy(other.gameObject.transform);       
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (this.colliderTag != "" && !other.gameObject.CompareTag(colliderTag))
            return;

        if (OnExitEnemy != null)
            OnExitEnemy(other.gameObject.transform);
    }
}
