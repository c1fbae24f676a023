/*
 * Turns a finger slide into axis input by measuring how far the touch has moved in world space
 * since the last recorded point. Update stores the touch position only when TweakIfNeeded returns
 * false and IsTouchCaptured yields a touch. TweakControl takes the difference from
 * PreviousPosition, optionally normalizes it, publishes it through CurrentAxisValues and
 * OnControllerMoved, then stores the new point. Because both methods write PreviousPosition, each
 * delta covers only the motion since the last update or slide.
 */
using UnityEngine;

public class CNTouchpad : CNAbstractController
{
	#region Private variables.
	
	/// <summary>
	/// Serialized but hidden in the Inspector; it defaults to true, so deltas are unit length
	/// unless turned off.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private bool _isAlwaysNormalized = true;
	
	#endregion
	
	#region Public properties.

	/// <summary>
	/// Gets or sets a value indicating whether this instance's input is always normalized or not.
	/// </summary>
	/// <value><c>true</c> if this instance is always normalized; otherwise, <c>false</c>.</value>
	public bool IsAlwaysNormalized
	{
		get
		{
			return _isAlwaysNormalized;
		}
		set
		{
			_isAlwaysNormalized = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the previous position of the controller.
	/// </summary>
	/// <value>The previous position.</value>
	public Vector3 PreviousPosition
	{
		get;
		set;
	}
	
	#endregion


	#region Essential Unity methods.
	
	/// <summary>
	/// Update the instance of this controller every frame.
	/// </summary>
	protected virtual void Update()
	{
		// Control the controller while in case there's no on-the-fly resize and the user is performing a slide.
		if (TweakIfNeeded())
			return;
		Touch aTouch;
		if (!IsTouchCaptured(out aTouch))
			return;
		PreviousPosition = ParentCamera.ScreenToWorldPoint(aTouch.position);
	}
	
	#endregion


	#region Protected methods.
	
	/// <summary>
	/// Control the mobile input axes according to the user finger slide.
	/// </summary>
	/// <param name="touchPosition">The position where the user's finger ended the slide.</param>
	protected override void TweakControl(Vector2 touchPosition)
	{
		// Get the point where the user is touching.
		Vector3 aCurrentPosition = ParentCamera.ScreenToWorldPoint(touchPosition);
		
		// Compute the delta axis values by substracting the current position from the previous one.
		Vector3 aToReturn = aCurrentPosition - PreviousPosition;
		
		// If the user requested a normalized input...
		if (IsAlwaysNormalized)
			// ...normalize the delta axis input.
			aToReturn.Normalize();
		
		// Reset the current axis value. Otherwise, the effect of sliding the finger would be added with the effect of pressing the touchpad.
		CurrentAxisValues = aToReturn;
		// With normalization on, a slide from (0,0,0) to (3,4,0) gives (3,4,0) and is passed on as
		// (0.6,0.8,0); a zero-length slide stays zero.
		OnControllerMoved(aToReturn);
		
		// Get ready for the next slide!
		PreviousPosition = aCurrentPosition;
	}
	
	#endregion
}
