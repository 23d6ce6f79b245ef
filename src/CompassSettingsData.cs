/*
 * Holds tuning values in five parallel bands: very far, far, close, very close and invisible. Each
 * band has a distance, a size multiplier and an alpha, and a base width and height sit alongside
 * them. The Range attributes limit each value in the inspector.
 */
using UnityEngine;

public class CompassSettingsData : ScriptableObject
{

    [Range (0f, 1000f)] public float veryFarDistance;
    [Range (0f, 1000f)] public float farDistance;
	[Range (0f, 1000f)] public float closeDistance;
	[Range (0f, 1000f)] public float veryCloseDistance;
	[Range (0f, 1000f)] public float invisibleDistance;

    /// <summary>
    /// These are ints under float Range bounds, so the inspector shows whole-number sliders from 0
    /// to 100.
    /// </summary>
    [Range(0f, 100f)] public int baseWidth;
    [Range(0f, 100f)] public int baseHeight;

    [Range(0f, 2f)] public float veryFarSizePercentage;
    [Range(0f, 2f)] public float farSizePercentage;
    [Range(0f, 2f)] public float closeSizePercentage;
    [Range(0f, 2f)] public float veryCloseSizePercentage;
    [Range(0f, 2f)] public float invisibleSizePercentage;

    [Range(0f, 1f)] public float veryFarDistanceAlpha;
    [Range(0f, 1f)] public float farDistanceAlpha;
    [Range(0f, 1f)] public float closeDistanceAlpha;
    [Range(0f, 1f)] public float veryCloseDistanceAlpha;
    [Range(0f, 1f)] public float invisibleDistanceAlpha;

}
