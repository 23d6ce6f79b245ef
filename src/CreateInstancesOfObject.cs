/*
 * At start, clones ObjectToCopy at the position and rotation of each object with Tag; an empty Tag
 * spawns nothing.
 */
using UnityEngine;

public class CreateInstancesOfObject : MonoBehaviour 
{
	public GameObject ObjectToCopy = null;
	public float Distance = 2.5f;
	
	public string Tag = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
		if (Tag.Length > 0)
		{
			GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(Tag);
			
			foreach (GameObject item in taggedObjects)
			{
				// All three coordinates must be nonzero, so a tagged object at (3, 0, 5) gets no
				// copy.
				if (item != null && ObjectToCopy != null && item.transform.position.x != 0 && item.transform.position.y != 0 && item.transform.position.z != 0) 
				{
					Instantiate(ObjectToCopy, item.transform.position, item.transform.rotation);
				}
			}
		}	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
