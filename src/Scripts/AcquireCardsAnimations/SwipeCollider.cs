/*
 * Detects a horizontal swipe across targetCollider. A press that starts beyond its left or right
 * edge arms the swipe, and moving the pointer past the opposite edge fires the static callback
 * once. A trail object follows the pointer and is hidden when the swipe completes or the press is
 * released.
 */
using UnityEngine;

public class SwipeCollider : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one handler, and it must be assigned before any swipe
    /// completes.
    /// </summary>
    public static System.Action callback;

    public enum dir
    {
        left,
        right
    }

    bool validFirtsTouch;
    public Collider targetCollider;

    dir direction;

    public GameObject trail;

    private void OnMouseDown()
    {
        // OnMouseDown fires only for presses on this object's own collider. Only the x position is
        // compared against targetCollider's bounds.
        Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (touchPos.x < targetCollider.bounds.min.x)
        {
            direction = dir.left;
            validFirtsTouch = true;
            trail.SetActive(true);
        }
        else if (touchPos.x > targetCollider.bounds.max.x)
        {
            direction = dir.right;
            validFirtsTouch = true;
            trail.SetActive(true);
        }
    }

    void Update()
    {
        var trailPos = Input.mousePosition;
        // Places the trail 10 units in front of the camera when converting the screen position to
        // world space.
        trailPos.z = 10;
        trail.transform.position = Camera.main.ScreenToWorldPoint(trailPos);

        if (validFirtsTouch)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (direction == dir.right && pos.x < targetCollider.bounds.min.x)
            {
                validFirtsTouch = false;
                callback.Invoke();
                trail.SetActive(false);
            }
            else if (direction == dir.left && pos.x > targetCollider.bounds.max.x)
            {
                validFirtsTouch = false;
                callback.Invoke();
                trail.SetActive(false);
            }
        }
    }

    private void OnMouseUp()
    {
        if (validFirtsTouch)
        {
            validFirtsTouch = false;
            trail.SetActive(false);
        }
    }
}
