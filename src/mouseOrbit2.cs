/*
 * Keeps a camera orbiting behind a target. Each frame it builds a frame turned by angle around Y
 * and combined with the target's transform, and places the desired camera spot and look point in
 * it. It then pulls the spot in front of any collider between it and the target, and eases
 * position and rotation toward them.
 */
using System;
using UnityEngine;

public class mouseOrbit2 : MonoBehaviour {
    public float positioningSpeed = 4;
    public float rotationSpeed    = 7;
    public Vector3 localOffset    = new Vector3(0, 2, -4);
    public Vector3 relativeFocusPoint = new Vector3(0, 1, 3);
    public Transform target;
    public float angle;

    void Update () {
        angle = angle % 360f;
        float ra = angle * Mathf.Deg2Rad;

        Vector3 direction   = new Vector3(Mathf.Cos(ra), 0, Mathf.Sin(ra));

        Quaternion rotation = Quaternion.LookRotation(direction, Vector3.up);
        Matrix4x4 local     = Matrix4x4.TRS(-direction, rotation, Vector3.one);
        // MultiplyVector drops translation, so only the rotation and scale of this product reach
        // the two points below.
        Matrix4x4 global    = local * target.localToWorldMatrix;

        Vector3 lookPos     = target.position + global.MultiplyVector(relativeFocusPoint);
        Vector3 offsetPos   = target.position + global.MultiplyVector(localOffset);

        // The look direction uses the camera's position from before this frame's move.
        Vector3 vecToLook   = Vector3.Normalize(lookPos - transform.position);
        Quaternion lookrot  = Quaternion.LookRotation(vecToLook, Vector3.up);
        TestOcclusionDistance(target.position + Vector3.up * 1.5f, ref offsetPos);

        transform.position  = Vector3.Lerp(transform.position, offsetPos, Time.deltaTime * positioningSpeed);
        transform.rotation  = Quaternion.Lerp(transform.rotation, lookrot, Time.deltaTime * rotationSpeed);
    }

    void TestOcclusionDistance(Vector3 src, ref Vector3 position)
    {
        RaycastHit hitLine;

        if (Physics.Linecast(src, position, out hitLine))
        {
            position = hitLine.point;
        }
    }
}
