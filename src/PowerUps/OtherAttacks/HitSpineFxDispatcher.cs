/*
 * Listens to the AttackCollision on the same object. When the hit collider belongs to an enemy
 * with an EnemiesAnimationManager, it spawns a pooled HitFx at that enemy and starts it with the
 * attack's name.
 */
using UnityEngine;

public class HitSpineFxDispatcher : MonoBehaviour {

	void OnEnable(){
        GetComponent<AttackCollision>().OnCollision -= PlayFx;
        GetComponent<AttackCollision>().OnCollision += PlayFx;
    }

    public void PlayFx(Collider2D collider)
    {
        if (collider.gameObject.GetComponentInParent<EnemiesAnimationManager>() != null)
        {
            string name = GetComponent<AttackManager>().infoName;
            // This list has to match the names HitSpineFxController.Init accepts; any other attack
            // spawns no effect.
            if (name != "Freeze" && name != "TheJuggler" && name != "TheOldStrongman" && name != "Magic") {
                return;
            }

            GameObject fx = EntityFactory.sharedEntityFactory().spawnObject("HitFx");
            fx.transform.position = collider.gameObject.transform.position;
            fx.GetComponent<HitSpineFxController>().Init(name);
        }
    }

    void OnDisable(){
        GetComponent<AttackCollision>().OnCollision -= PlayFx;
    }
}
