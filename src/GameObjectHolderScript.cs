/*
 * Holds a MeshRenderer reference in ToDisable; Start and Update are empty.
 */
using UnityEngine;

public class GameObjectHolderScript : MonoBehaviour 
{
	public MeshRenderer ToDisable;

	void Start () 
	{
		
	}

	void Update () 
	{
		
	}
}
