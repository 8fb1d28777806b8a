/*
 * On each finger press, casts a 2D ray from the touch point and, unless the first collider hit on
 * LayerMask belongs to this object, moves the object to a fixed far position.
 */
using UnityEngine;
using Lean;

public class DisableIfFingerDownDoesntTouch : MonoBehaviour
{
    public LayerMask LayerMask = -5;

    void OnEnable()
    {
        LeanTouch.OnFingerDown += OnFingerDown;
    }

    void OnFingerDown(LeanFinger finger)
    {
        var ray = finger.GetRay();

        // Only the first hit counts, so another collider in front of this object also moves it
        // away.
        var hit = Physics2D.Raycast(ray.origin, ray.direction, float.PositiveInfinity, LayerMask);

        if (hit.collider == null
        ||  hit.collider.gameObject != gameObject)
        {
            gameObject.transform.position = new Vector3(1000f, 1000f, 0.0f);
        }
    }

    void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
    }
}
