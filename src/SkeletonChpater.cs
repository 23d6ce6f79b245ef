/*
 * Chapter subtype that adds a serializable skeletonId, empty by default.
 */
using UnityEngine;

[System.Serializable]
public class SkeletonChpater : Chapter
{
    public string skeletonId = string.Empty;
}
