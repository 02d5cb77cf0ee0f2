using UnityEngine;

/// <summary>
/// The main camera's views. It waits for CameraMove's intro, then follows from the back; the camera
/// button switches between the back and top views.
/// </summary>
public class KTCamera : MonoBehaviour
{
    public float backDistance = 10.0f;
    public float backHeight = 5.0f;
    public float topDistance = 4.0f;
    public float topHeight = 30.0f;
    Constants.CameraState state;
    CameraMove cameraMove;
    SmoothFollow smoothFollow;

    // ------------------------------------------------------------------------

    void Start ()
    {
        state = Constants.CameraState.kCameraStarting;
        cameraMove = GetComponent <CameraMove> ();
        smoothFollow = GetComponent <SmoothFollow> ();
    }

    // ------------------------------------------------------------------------

    void Update ()
    {
        if (state == Constants.CameraState.kCameraStarting && cameraMove.IsAnimDone) {
            SetView (Constants.CameraState.kCameraBack, backDistance, backHeight);
        }
    }

    // ------------------------------------------------------------------------

    void SetView (Constants.CameraState view, float distance, float height)
    {
        state = view;
        smoothFollow.distance = distance;
        smoothFollow.height = height;
    }

    // ------------------------------------------------------------------------
    // Methods
    // ------------------------------------------------------------------------

    public void SwitchCamera ()
    {
        // Ignored during the intro, while SmoothFollow is still off.
        if (state == Constants.CameraState.kCameraBack) {
            SetView (Constants.CameraState.kCameraTop, topDistance, topHeight);
        }
        else if (state == Constants.CameraState.kCameraTop) {
            SetView (Constants.CameraState.kCameraBack, backDistance, backHeight);
        }
    }

    // ------------------------------------------------------------------------
}
