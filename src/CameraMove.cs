using UnityEngine;

/// <summary>
/// Tweens the camera to targetPos and targetAngles over one second, then hands control to
/// SmoothFollow.
/// </summary>
public class CameraMove : MonoBehaviour {
	/// <summary>
	/// The target position.
	/// </summary>
	public Vector3 targetPos;
	/// <summary>
	/// The target angles.
	/// </summary>
	public Vector3 targetAngles;
	/// <summary>
	/// The is anim done.
	/// </summary>
	private bool isAnimDone = false;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		isAnimDone = false;
		// Move and rotate both run for 1.0s with the same ease and both name MovementComplete as
		// their completion callback.
		iTween.MoveTo(gameObject, iTween.Hash("time",1.0f,
		                                      "islocal", true, 
		                                      "x", targetPos.x,
		                                      "y", targetPos.y,
		                                      "z", targetPos.z,
		                                      "easetype", iTween.EaseType.easeOutSine,
		                                      "onCompleteTarget", gameObject,
		                                      "onComplete", "MovementComplete"));
		iTween.RotateTo(gameObject, iTween.Hash("time",1.0f,
		                                      "islocal", true, 
		                                      "x", targetAngles.x,
		                                      "y", targetAngles.y,
		                                      "z", targetAngles.z,
		                                      "easetype", iTween.EaseType.easeOutSine,
		                                      "onCompleteTarget", gameObject,
		                                      "onComplete", "MovementComplete"));
	}
	/// <summary>
	/// Raises the completed event.
	/// </summary>
	void MovementComplete()
	{
		// SmoothFollow stays off until this runs, so it cannot fight the intro tween.
		isAnimDone = true;
		gameObject.GetComponent<SmoothFollow>().enabled = true;
	}
	/// <summary>
	/// Gets a value indicating whether this instance is anim done.
	/// </summary>
	/// <value><c>true</c> if this instance is anim done; otherwise, <c>false</c>.</value>
	public bool IsAnimDone
	{
		get{
			return isAnimDone;
		}
	}
}
