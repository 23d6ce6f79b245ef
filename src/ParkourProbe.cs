/*
 * Tags geometry the hero can do parkour on with "ParkourEnabled". It also keeps a static list of
 * enabled probes, so IntersectingProbes can find one whose radius covers the hero.
 */
using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;

public class ParkourProbe : MonoBehaviour
{
	public bool showGizmoAlways = false;
    public float radius = 5.0f;
	public string preferredMove = string.Empty;

	void OnEnable()
	{
		bool hasCollider = GetComponents<BoxCollider>().Length > 0;
		hasCollider = hasCollider || GetComponents<SphereCollider>().Length > 0;
		hasCollider = hasCollider || GetComponents<CapsuleCollider>().Length > 0;
		hasCollider = hasCollider || GetComponents<MeshCollider>().Length > 0;
		hasCollider = hasCollider || GetComponentsInChildren<BoxCollider>().Length > 0;
		hasCollider = hasCollider || GetComponentsInChildren<SphereCollider>().Length > 0;
		hasCollider = hasCollider || GetComponentsInChildren<CapsuleCollider>().Length > 0;
		hasCollider = hasCollider || GetComponentsInChildren<MeshCollider>().Length > 0;
		// If this object or any child has one of the four collider types, this subtree is tagged.
		// If not, and the parent has at most three children, the parent's whole subtree is tagged
		// instead, and this object is part of it.
		if(hasCollider)
			SetTag(transform, "ParkourEnabled");
		else if(transform.parent != null && transform.parent.childCount <= 3)
			SetTag(transform.parent, "ParkourEnabled");
		else
			SetTag(transform, "ParkourEnabled");
        probes.Add(this);
	}

    void OnDisable()
    {
        probes.Remove(this);
    }

    /// <summary>
    /// Recurses through every descendant, so the whole subtree gets the tag.
    /// </summary>
    public static void SetTag(Transform transform, string tag)
    {
        if (transform != null)
        {
            transform.tag = tag;
            for (int i = 0; i < transform.childCount; i++)
                SetTag(transform.GetChild(i), tag);
        }
    }

    /// <summary>
    /// Probes are listed in the order they were enabled, and OnDisable takes them out again.
    /// </summary>
    public static List<ParkourProbe> probes = new List<ParkourProbe>(0);
    public static ParkourProbe IntersectingProbes()
    {
        if (probes.Count > 0)
        {
            Vector3 pos = Hero.ingameModel.transform.position;
            Vector2 pos2d = new Vector2(pos.x, pos.z);
            // The first probe in list order that matches is returned, not the nearest one.
            for (int i = 0; i < probes.Count; i++)
            {
                Vector3 ppos = probes[i].transform.position;
                Vector2 probePos = new Vector2(ppos.x, ppos.z);
                float radiusSqr = probes[i].radius * probes[i].radius;
                // Squared distances are compared on x and z only. With radius 5, a hero 3 and 4
                // units away gives 25, which is not below 25, so that probe is missed.
                if ((probePos - pos2d).sqrMagnitude < radiusSqr)
                    return probes[i];
            }
        }
        return null;
    }
}
