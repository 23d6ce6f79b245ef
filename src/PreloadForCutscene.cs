/*
 * At Start, loads a prefab from a Resources path, instantiates it under the given name at
 * positionToPlaceObject, then disables itself.
 */
using System;
using UnityEngine;

public class PreloadForCutscene : MonoBehaviour
{
    [Tooltip("Path/To/Object")]
    public string objectPath;
    [Tooltip("name for the object")]
    public string nameForObject;
    
    [HideInInspector]
    public GameObject loadedObject;

    private bool destroySelf = false;

    void Start()
    {
        loadedObject = Instantiate(Resources.Load(objectPath)) as GameObject;
        loadedObject.name = nameForObject;
        loadedObject.transform.position = positionToPlaceObject;
        if (destroySelf) {
            Destroy(gameObject);
        } else {
            enabled = false;
        }
    }

    public Vector3 positionToPlaceObject = Vector3.zero;

}
