/*
 * Holds where one clump is placed and how many pieces it gets.
 */
using UnityEngine;

[System.Serializable]
public class ClumpSpawn
{
	public Vector3 position;
	public Quaternion rotation;
	public int population;
}
