/*
 * Drives the shared MouseOrbit camera while the player is near a clump. Very-near proximity turns
 * focus on, and Update then tilts the camera toward FOCUS_Y_ANGLE each frame; leaving proximity
 * returns the default to NORMAL_Y_ANGLE. When the clump is destroyed, it disables the aggro range
 * and all child colliders, drops focus and eases the camera down over CAMERA_ANIMATION_DURAITON
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class ClumpController : MonoBehaviour
{
    public Clump clump;
    public AggroRange aggroRange;

    private const float NORMAL_Y_ANGLE = 10;
    private const float FOCUS_Y_ANGLE = 70f;
    private const float DEGREES_PER_SECOND = 25;
    private const float CAMERA_ANIMATION_DURAITON = 2;
    bool _cameraFocus;

    private void Start()
    {
        aggroRange.OnVeryNearProximity += EnterFocusArea;
        aggroRange.OnLeaveProximity += LeaveFocusArea;
        clump.OnDestructClump += ReceiveDestruct;
    }

    void ReceiveDestruct(Clump clmp)
    {
        aggroRange.enabled = false;
        var colliders = GetComponentsInChildren<Collider>();
        foreach(Collider c in colliders) {
            c.enabled = false;
        }

        LeaveFocusArea();
        StartCoroutine(AnimateCameraDown());
    }

    private void EnterFocusArea()
    {
        _cameraFocus = true;
        // Stops a running AnimateCameraDown so it does not compete with the focus tilt.
        StopAllCoroutines();

    }

    void LeaveFocusArea()
    {
        if (_cameraFocus)
        {
            _cameraFocus = false;
            MouseOrbit.GetInstance().DefaultY = NORMAL_Y_ANGLE;
        }
    }

    void Update()
    {
        if (_cameraFocus)
        {
            MouseOrbit mouseOrbit = MouseOrbit.GetInstance();
            mouseOrbit.DefaultY = FOCUS_Y_ANGLE;
            // At 25 degrees per second, tilting from 10 to 70 degrees takes 2.4 seconds.
            mouseOrbit.SetTargetRotation(Mathf.MoveTowardsAngle(mouseOrbit.GetY(), FOCUS_Y_ANGLE, DEGREES_PER_SECOND * Time.deltaTime), mouseOrbit._TargetX);
        }
    }

    IEnumerator AnimateCameraDown()
    {
        var mouseOrbit = MouseOrbit.GetInstance();
        float start = mouseOrbit.GetY();
        float end = NORMAL_Y_ANGLE;
        // Eases by SmoothStep from the current tilt to NORMAL_Y_ANGLE, one step per frame.
        for (float t = 0; t < CAMERA_ANIMATION_DURAITON; t += Time.deltaTime)
        {
            mouseOrbit.SetTargetRotation(Mathf.SmoothStep(start, end, t / CAMERA_ANIMATION_DURAITON), mouseOrbit._TargetX);
            yield return null;
        }
    }
}
