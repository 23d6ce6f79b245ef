using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the lists of tiles and doors set in the inspector. This class has no behaviour of its own.
/// </summary>
public class VisibleDoors : MonoBehaviour 
{
    public List<GameObject> Tiles = new List<GameObject>();
    public List<GameObject> Doors = new List<GameObject>();

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
