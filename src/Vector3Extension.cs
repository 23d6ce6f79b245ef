/*
 * Vector helpers: piecewise interpolation across a list of points, and rotation about a single
 * axis by an angle in radians.
 */
using UnityEngine;

public static class Vector3Extension {
    public static Vector3 MultiPointLerp(this Vector3 vec, float mu, params Vector3[] points) {
        mu = Mathf.Clamp01(mu);

        // The 0.001 keeps mu = 1 in the last segment. With three points, mu 1 gives 1.999, so i =
        // 1 and the result lies between points[1] and points[2] at 0.999. mu 0 gives i 0, and Lerp
        // clamps the small negative fraction. One point returns that point; no points returns
        // zero.
        float multiplier = (points.Length - 1) * mu - 0.001f;

        int i = (int)multiplier;
        multiplier = multiplier - (int)multiplier;
        if (i >= 0 && i < points.Length - 1) {
            return Vector3.Lerp(points[i], points[i + 1], multiplier);
        } else if (i > 0 && i < points.Length) {
            return Vector3.Lerp(points[i - 1], points[i], multiplier);
        } else if (i >= 0 && i < points.Length) {
            return points[i];
        }

        return Vector3.zero;
    }

    public static Vector3 RotateX(this Vector3 v, float angle) {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float ty = v.y;
        float tz = v.z;
        v.y = (cos * ty) - (sin * tz);
        v.z = (cos * tz) + (sin * ty);
        return v;
    }
    public static Vector3 RotateY(this Vector3 v, float angle) {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float tx = v.x;
        float tz = v.z;
        // Example: (1, 0, 0) turned by pi/2 gives (0, 0, -1). v is a copy, so the caller's vector
        // is unchanged.
        v.x = (cos * tx) + (sin * tz);
        v.z = (cos * tz) - (sin * tx);
        return v;
    }
    public static Vector3 RotateZ(this Vector3 v, float angle) {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float tx = v.x;
        float ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (cos * ty) + (sin * tx);
        return v;
    }
}
