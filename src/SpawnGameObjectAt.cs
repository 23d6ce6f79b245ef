/*
 * Instantiates objectToSpawn once at Start and optionally parents it under spawnAsChild with
 * identity local position and rotation and unit scale. It then disables itself.
 */
using UnityEngine;

public class SpawnGameObjectAt : MonoBehaviour
{
	public Transform spawnAsChild;
    public GameObject objectToSpawn;
	
	void Start () 
	{
        GameObject newObject = null;

        if (objectToSpawn != null) {
            newObject = Instantiate(objectToSpawn);
        }
		
		if (spawnAsChild != null && newObject != null) 
		{
			newObject.transform.parent = spawnAsChild;
			newObject.transform.localPosition = Vector3.zero;
			newObject.transform.localScale = Vector3.one;
			newObject.transform.localRotation = Quaternion.identity;
		}
        enabled = false;
	}
}
