/*
 * Stand-in for the CN Controls asset's base controller: the axes it reports, the finger it
 * captures in its half of the screen (left when it sits left of its camera, else right), and the
 * event it raises when moved.
 */
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
	private int capturedFinger = -1;

	public Vector2 CurrentAxisValues { get; set; }

	public event Action<Vector3, CNAbstractController> ControllerMovedEvent;

	public Camera ParentCamera
	{
		get { return transform.parent.GetComponent<Camera>(); }
	}

	public float GetAxis(string axisName)
	{
		if (axisName == "Horizontal") return CurrentAxisValues.x;
		if (axisName == "Vertical") return CurrentAxisValues.y;
		return 0;
	}

	protected abstract void TweakControl(Vector2 touchPosition);

	/// <summary>Takes a touch that begins in this control's half of the screen.</summary>
	protected bool IsTouchCaptured(out Touch capturedTouch)
	{
		foreach (Touch touch in Input.touches)
		{
			bool leftHalf = touch.position.x < Screen.width / 2f;
			if (touch.phase == TouchPhase.Began && leftHalf == (transform.localPosition.x < 0))
			{
				capturedFinger = touch.fingerId;
				capturedTouch = touch;
				return true;
			}
		}
		capturedTouch = default;
		return false;
	}

	/// <summary>Tweaks the control for the finger it holds; on lift lets it go and zeroes the axes.</summary>
	protected bool TweakIfNeeded()
	{
		if (capturedFinger < 0) return false;
		foreach (Touch touch in Input.touches)
		{
			if (touch.fingerId != capturedFinger || touch.phase == TouchPhase.Ended) continue;
			TweakControl(touch.position);
			return true;
		}
		capturedFinger = -1;
		CurrentAxisValues = Vector3.zero;
		OnControllerMoved(Vector3.zero);
		return true;
	}

	protected void OnControllerMoved(Vector3 input)
	{
		if (ControllerMovedEvent != null) ControllerMovedEvent(input, this);
	}
}
