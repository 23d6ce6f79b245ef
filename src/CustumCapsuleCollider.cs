/*
 * Keeps a static registry, allSpheres, of each currently enabled component, adding in OnEnable and
 * removing in OnDisable; each carries one SwepthSphere.
 */
using static DorteVan.Intersection;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;

[System.Serializable]
public class CustumCapsuleCollider : MonoBehaviour
{
    public static List<CustumCapsuleCollider> allSpheres = new List<CustumCapsuleCollider>();

    private void OnEnable()
    {
        allSpheres.Add(this);
    }

    private void OnDisable()
    {
        allSpheres.Remove(this);
    }

    public SwepthSphere sphere;
}
