/*
 * Finds the physic material of the nearest hit collider along a ray, ignoring the caller's own
 * transform and any collider without a shared material. The three overloads repeat one search; the
 * second and third start the ray at an offset, and the third also reports the transform that was
 * hit.
 */
using UnityEngine;

public static class PhysicsTools
{
	public static PhysicMaterial GetPhysicMaterial(Transform transform, Vector3 direction, float distance)
	{
		RaycastHit[] hits = Physics.RaycastAll(transform.position, direction, distance);
		// Initial closest value; only hits within 10000 units (10000 squared is 1E+08) can be
		// chosen.
		float closestSqrDistance = 1E+08f;
		int closestIndex = -1;
		for (int i = 0; i < hits.Length; i++)
		{
			// Hits on the caller's own transform are skipped.
			if (hits[i].transform != transform)
			{
				// Bare colliders are passed over, so a nearer collider without a material does not
				// hide a farther one that has one.
				if (!(hits[i].collider.sharedMaterial == null))
				{
					float sqrMagnitude = (hits[i].point - transform.position).sqrMagnitude;
					if (sqrMagnitude < closestSqrDistance)
					{
						closestSqrDistance = sqrMagnitude;
						closestIndex = i;
					}
				}
			}
		}
		PhysicMaterial result;
		// An index of -1 means no hit qualified, so null is returned.
		if (closestIndex != -1)
		{
			result = hits[closestIndex].collider.sharedMaterial;
		}
		else
		{
			result = null;
		}
		return result;
	}

	public static PhysicMaterial GetPhysicMaterial(Transform transform, Vector3 offset, Vector3 direction, float distance)
	{
		RaycastHit[] hits = Physics.RaycastAll(transform.position + offset, direction, distance);
		float closestSqrDistance = 1E+08f;
		int closestIndex = -1;
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].transform != transform)
			{
				if (!(hits[i].collider.sharedMaterial == null))
				{
					// Closeness is measured from the transform's position, not from the offset ray
					// origin.
					float sqrMagnitude = (hits[i].point - transform.position).sqrMagnitude;
					if (sqrMagnitude < closestSqrDistance)
					{
						closestSqrDistance = sqrMagnitude;
						closestIndex = i;
					}
				}
			}
		}
		PhysicMaterial result;
		if (closestIndex != -1)
		{
			result = hits[closestIndex].collider.sharedMaterial;
		}
		else
		{
			result = null;
		}
		return result;
	}

	public static PhysicMaterial GetPhysicMaterial(Transform transform, Vector3 offset, Vector3 direction, float distance, out Transform stepedOn)
	{
		// Set first so the out value is defined as null when nothing qualifies.
		stepedOn = null;
		RaycastHit[] hits = Physics.RaycastAll(transform.position + offset, direction, distance);
		float closestSqrDistance = 1E+08f;
		int closestIndex = -1;
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].transform != transform)
			{
				if (!(hits[i].collider.sharedMaterial == null))
				{
					float sqrMagnitude = (hits[i].point - transform.position).sqrMagnitude;
					if (sqrMagnitude < closestSqrDistance)
					{
						closestSqrDistance = sqrMagnitude;
						closestIndex = i;
					}
				}
			}
		}
		PhysicMaterial result;
		if (closestIndex != -1)
		{
			stepedOn = hits[closestIndex].transform;
			result = hits[closestIndex].collider.sharedMaterial;
		}
		else
		{
			result = null;
		}
		return result;
	}
}
