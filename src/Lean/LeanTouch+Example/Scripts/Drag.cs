/*
 * Pans a camera controller's transform with one finger through LeanTouch events. The finger's
 * pixel movement is turned into world units using the controller's Width and Height, and the pan
 * keeps an inertia that decays after release. Dragging happens only while exactly one finger is
 * down.
 */
using DG.Tweening;
using Lean;
using UnityEngine;

public class Drag : MonoBehaviour
{
	private Vector2 drag;

	private Vector2 dragInertia;

	private Vector2 move;

	/// <summary>
	/// Fingers down, counted from the down and up events.
	/// </summary>
	private int fingers = 0;

	private LeanFinger finger;

	public CameraController controller;

	private float width = 0;

	private float height = 0;

	// MonoBehaviour implementation
	protected void Start()
	{
		LeanTouch.OnFingerDown += OnFingerDown;
		LeanTouch.OnFingerUp += OnFingerUp;
	}

	protected void OnDestroy()
	{
		LeanTouch.OnFingerDown -= OnFingerDown;
		LeanTouch.OnFingerUp -= OnFingerUp;
	}

	protected void Update()
	{
		// Ignore?
		if (LeanTouch.GuiInUse) return;

		width = controller.Width;
		height = controller.Height;

		// Pinch count is checked within the finger event
		if (this.finger != null)
		{
			// Negated so the view follows the finger: 100 px on a 1000 px screen with width 20
			// moves the camera 2 units the other way.
			drag.Set(-(this.finger.ScreenPosition.x - this.finger.LastScreenPosition.x) / Screen.width * (width),
					  (-(this.finger.ScreenPosition.y - this.finger.LastScreenPosition.y) / Screen.height) * (height));

			// Blends 60% of the old inertia with 40% of this frame's drag.
			dragInertia.Set(dragInertia.x * 0.6f + drag.x * 0.4f, dragInertia.y * 0.6f + drag.y * 0.4f);

			move.Set(drag.x, drag.y);
		}
		else
		{
			// Apply inertia over time
			dragInertia.Set(dragInertia.x * 0.85f, dragInertia.y * 0.85f);

			move.Set(dragInertia.x, dragInertia.y);
		}

		// Apply current movement through the control
		controller.transform.Translate(move.x, move.y, 0.0f);
	}
	
	/// <summary>
	/// A second finger clears the tracked finger, so no drag is applied.
	/// </summary>
	public void OnFingerDown(LeanFinger finger)
	{
		this.fingers++;

        if (this.fingers == 1)
			this.finger = finger;
		else
			this.finger = null;
	}
	
	public void OnFingerUp(LeanFinger finger)
	{
		this.fingers--;

		if (this.fingers == 1)
			this.finger = finger;
		else
			this.finger = null;
	}
}
