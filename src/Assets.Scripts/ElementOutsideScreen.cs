/*
 * Tracks whether this object's position lies inside the main camera's view rectangle, widened by
 * `bounds`, and raises events when that changes. The view limits are static. The first `Awake`
 * computes them, and every instance shares them. `Update` compares each frame with the previous
 * one. `isInside` starts false, so an object that begins on screen fires `OnGoInside` on its first
 * frame.
 */
using UnityEngine;

public class ElementOutsideScreen : MonoBehaviour
{
	public System.Action<object> OnGoOutside;
	public System.Action<object> OnGoInside;

	public Vector2 bounds;
	bool isInside;

	static float minX;
	static float maxX;
	static float minY;
	static float maxY;

	void Awake()
	{
		// All four limits are zero only before any instance has computed them. The rectangle is
		// centred on the world origin, not on the camera position. For example, orthographicSize 5
		// and aspect 16/9 give x limits of ±8.89 and y limits of ±5.
		if(minX == 0 && maxX == 0 && minY == 0 && maxY == 0)
		{
			float camOrtho = Camera.main.orthographicSize;
			float camAspectRatio = Camera.main.aspect;
			float halfCamWidth = camOrtho * camAspectRatio;
			float halfCamheight = camOrtho;
			
			minX = -halfCamWidth;
			maxX = halfCamWidth;
			minY = -halfCamheight;
			maxY = halfCamheight;
		}
	}

	void Update()
	{
		bool wasInside = isInside;
		isInside = CheckIfIsInside();

		// Only the frame on which the state changes raises an event. The game object is passed as
		// the argument.
		if(OnGoOutside != null && wasInside && !isInside)
		{
			OnGoOutside(this.gameObject);
		}
		if(OnGoInside != null && !wasInside && isInside)
		{
			OnGoInside(this.gameObject);
		}
	}
	
	/// <summary>
	/// `bounds` widens the rectangle on each side. With `bounds.x` 1, x must lie strictly between
	/// -9.89 and 9.89.
	/// </summary>
	public bool CheckIfIsInside()
	{
		if(transform.position.x > minX - bounds.x && transform.position.x < maxX + bounds.x
		   && transform.position.y > minY - bounds.y && transform.position.y < maxY + bounds.y)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Uses the bare camera rectangle with no margin, and returns false on the edges themselves.
	/// </summary>
	public static bool IsInside(Vector2 position)
	{
		if(position.x > minX && position.x < maxX && position.y > minY && position.y < maxY)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
