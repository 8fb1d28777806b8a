/*
 * Each late update, even in edit mode, moves along local z by y minus z, making z equal y when
 * unrotated.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SetZOrder : MonoBehaviour {

	void LateUpdate(){
        transform.Translate(0, 0, (transform.position.y - transform.position.z));
    }
}
