/*
 * Base for gestures that cast a 2D ray from a finger's screen ray and accept it only when the
 * first hit is this object and no GUI is in use.
 */
using UnityEngine;
using Lean;

public abstract class Gesture : Dispatcher {
	
	[SerializeField]
	protected LayerMask layerMask = -5;
	
	public void Start () {
		// Only a zero mask is rebuilt from the layers of this object and its children.
		if(layerMask != 0){
			return;
		}

		Transform[] childTransforms = GetComponentsInChildren<Transform>();
		for(int i = 0, iLen = childTransforms.Length; i < iLen; i++){
			layerMask |= 1 << childTransforms[i].gameObject.layer;
		} 
	}

	public bool hit (LeanFinger finger) {
		Ray ray = finger.GetRay();
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, layerMask);
		return (hit && hit.collider.gameObject == this.gameObject && !LeanTouch.GuiInUse);
	}
}
