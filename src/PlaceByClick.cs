/*
 * Serializable placement settings with no behaviour of their own. ObjectData describes one
 * placeable prefab: its up direction, offsets and flags. PlaceObjectData groups several of these
 * under a parent and a name, with rotation and surface-normal constraints. PlaceByClick holds the
 * groups and two selection options.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjectData
{
    public GameObject objectRef;
    public Vector3 upDir = Vector3.up;
    public Vector3 localOffset = Vector3.zero;
    public float hitNormalOffset = 0;
    public bool lastPlaced = false;
    public bool force = false;
    public bool ignore = false;
}

[System.Serializable]
public class PlaceObjectData
{
    public bool active = false;
    public Transform parent = null;
    public string name = "New Group";
    public List<ObjectData> objects = new List<ObjectData>(2);
    public bool expanded = true;
    public bool randomRotation = true;
    public bool constraintNormal;
    public Vector3 naturalNormal;
    public float maxNormalDeviation;
}

public class PlaceByClick : MonoBehaviour
{
    public List<PlaceObjectData> placeObjectDatas = new List<PlaceObjectData>(2);
    public bool selectActiveGroupMembers = true;
    public bool selectLastPlaced = true;
}
