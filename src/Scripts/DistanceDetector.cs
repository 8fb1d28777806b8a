/*
 * Tracks colliders with a given tag inside this object's 2D trigger and picks the nearest one each
 * frame. When the nearest object changes, NewNearObject is called with the new object and the old
 * one. When the nearest object leaves, it is called with null and the leaving object, and the
 * choice is recomputed at once. OnEnable and Clear reset the tracked state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//Detecta varios objetos en radio y su distancia al centro.
public class DistanceDetector : MonoBehaviour {
	List<Collider2D> objectsDetected = new List<Collider2D>();
	public Vector3 nearPosition = Vector3.zero;
	public Action<GameObject, GameObject> NewNearObject;
	public string tagToDetect;
	public GameObject nearObject;

	private void OnEnable() {
		objectsDetected.Clear ();
		nearObject = null;
		nearPosition = Vector3.zero;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!other.gameObject.CompareTag (tagToDetect))
			return;

		objectsDetected.Add (other);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (!other.gameObject.CompareTag (tagToDetect))
			return;
		
		// Exits of non-nearest objects only drop them from the list. No callback fires.
		if (other.gameObject != nearObject) {
			objectsDetected.Remove (other);
			return;
		}

		if (NewNearObject != null)
			NewNearObject (null, other.gameObject);

		objectsDetected.Remove (other);
		nearPosition = Vector3.zero;
		nearObject = null;
		// Recomputing right away picks a new nearest object and reports it, this time as (new,
		// null).
		Update ();
	}

	/// <summary>
	/// Unlike OnEnable, Clear also removes every NewNearObject subscriber.
	/// </summary>
	public void Clear() {
		objectsDetected.Clear ();
		nearObject = null;
		nearPosition = Vector3.zero;
		NewNearObject = null;
	}

	private void Update() {
		// Pressing P pauses the editor through Debug.Break.
		if (Input.GetKeyDown (KeyCode.P))
			Debug.Break ();
		
		if (objectsDetected.Count == 0)
			return;

		Vector2 a = new Vector2(transform.position.x, transform.position.y);
		// Objects farther than 10000 units are never chosen. Because of <=, ties go to the later
		// entry in the list.
		float min = 10000;
		float distance;
		Collider2D other;
		GameObject oldNearObject = nearObject;
		for (int i = 0; i < objectsDetected.Count; i++) {
			other = objectsDetected [i];
			distance = Vector2.Distance(a, new Vector2(other.transform.position.x, other.transform.position.y));
			if(distance <= min) {
				nearPosition = other.transform.position;
				nearObject = other.gameObject;
				min = distance;
			}
			Debug.DrawLine (transform.position, other.transform.position, Color.green);
		}

		// The callback fires only when the nearest object actually changed, passing (new,
		// previous).
		if (nearObject != oldNearObject && NewNearObject != null)
			NewNearObject (nearObject, oldNearObject );

		Debug.DrawLine (transform.position, nearPosition, Color.red);
	}
}
