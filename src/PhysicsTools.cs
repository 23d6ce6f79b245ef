using UnityEngine;

public static class PhysicsTools
{
	/// <summary>
	/// Returns the material of the closest hit that has a shared material and is not the caller's
	/// own transform, or null when none qualifies.
	/// </summary>
	public static PhysicMaterial GetPhysicMaterial(Transform transform, Vector3 direction, float distance)
	{
		RaycastHit[] array = Physics.RaycastAll(transform.position, direction, distance);
		float num = 1E+08f;
		int num2 = -1;
		for (int i = 0; i < array.Length; i++)
		{
			// Hits on the caller's own transform are skipped.
			if (array[i].transform != transform)
			{
				if (!(array[i].collider.sharedMaterial == null))
				{
					// Squared distance avoids a square root; the start value 1E+08 only works for
					// hits closer than 10000 units.
					float sqrMagnitude = (array[i].point - transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						num2 = i;
					}
				}
			}
		}
		PhysicMaterial result;
		if (num2 != -1)
		{
			result = array[num2].collider.sharedMaterial;
		}
		else
		{
			result = null;
		}
		return result;
	}

	public static PhysicMaterial GetPhysicMaterial(Transform transform, Vector3 offset, Vector3 direction, float distance)
	{
		RaycastHit[] array = Physics.RaycastAll(transform.position + offset, direction, distance);
		float num = 1E+08f;
		int num2 = -1;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].transform != transform)
			{
				if (!(array[i].collider.sharedMaterial == null))
				{
					// Distance is measured from the transform, not from the offset ray origin, so
					// with a large offset the nearest hit may not be the first along the ray.
					float sqrMagnitude = (array[i].point - transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						num2 = i;
					}
				}
			}
		}
		PhysicMaterial result;
		if (num2 != -1)
		{
			result = array[num2].collider.sharedMaterial;
		}
		else
		{
			result = null;
		}
		return result;
	}

	public static PhysicMaterial GetPhysicMaterial(Transform transform, Vector3 offset, Vector3 direction, float distance, out Transform stepedOn)
	{
		stepedOn = null;
		RaycastHit[] array = Physics.RaycastAll(transform.position + offset, direction, distance);
		float num = 1E+08f;
		int num2 = -1;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].transform != transform)
			{
				if (!(array[i].collider.sharedMaterial == null))
				{
					float sqrMagnitude = (array[i].point - transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						num2 = i;
					}
				}
			}
		}
		PhysicMaterial result;
		if (num2 != -1)
		{
			// stepedOn stays null when no hit qualifies.
			stepedOn = array[num2].transform;
			result = array[num2].collider.sharedMaterial;
		}
		else
		{
			result = null;
		}
		return result;
	}
}
