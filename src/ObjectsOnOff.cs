/*
 * Each instance is a unit cube in its own local space, scaled and placed by its transform. All
 * live instances sit in a static list. Each frame the camera position is tested against the cube.
 * On entering, the component enables the on objects and disables the off objects, and clears
 * isInside on every other registered volume so that re-entering them fires again.
 */
#define DEBUG_LEVEL_1

using System;
using System.Collections.Generic;
using UnityEngine;
using DorteVan;

public class ObjectsOnOff : MonoBehaviour
{
    public static List<ObjectsOnOff> objectsOnOffs = new List<ObjectsOnOff>();

    public Transform[] on;
    public Transform[] off;
    public bool isInside;
    public bool showBounds = true;

    private void Awake()
    {
        if (objectsOnOffs == null)
            objectsOnOffs = new List<ObjectsOnOff>();

        // Contains keeps a component from being listed twice.
        if (objectsOnOffs.Contains(this) == false)
            objectsOnOffs.Add(this);
    }

    private void OnDestroy()
    {
        objectsOnOffs.Remove(this);
    }

    void Update()
    {
        if (GameCamera.IsNull() == false)
            IsInside(GameCamera.camera.transform.position);
    }

    void OnDrawGizmos()
    {
        if (showBounds)
        {
            Gizmos.color = Color.green;
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }
    }

    void IsInside(Vector3 position)
    {
        Vector3 localPosition = transform.worldToLocalMatrix.MultiplyPoint3x4(position);

        // Inside means within ±0.5 on each local axis. Example: local (0.3,-0.4,0.1) is inside,
        // and (0.6,0,0) is outside.
        if (Mathf.Abs(localPosition.x) < 0.5f && Mathf.Abs(localPosition.y) < 0.5f && Mathf.Abs(localPosition.z) < 0.5f)
        {
            // Switching runs only on the outside→inside transition, not on every frame spent
            // inside.
            if (isInside == false)
            {
                for (int i = 0; i < on.Length; i++)
                    on[i].gameObject.SetActive(true);

                for (int i = 0; i < off.Length; i++)
                    off[i].gameObject.SetActive(false);

                // Walks backwards, so RemoveAt does not skip the next entry. Destroyed components
                // compare equal to null through Unity's overloaded ==.
                for (int i = objectsOnOffs.Count - 1; i > -1; i--)
                {
                    if (objectsOnOffs[i] != this)
                    {
                        if (objectsOnOffs[i] == null)
                        {
                            objectsOnOffs.RemoveAt(i);
                        }
                        else
                        {
                            objectsOnOffs[i].isInside = false;
                        }
                    }
                }
            }
            isInside = true;
        }
        else
        {
            isInside = false;
        }
    }
}
