using UnityEngine;

/// <summary>
/// GameObject and Component helpers used without a namespace import.
/// </summary>
public static class UnityObjectExtensions
{
	/// <summary>
	/// Adds the component to the component's GameObject.
	/// </summary>
	public static T AddComponent<T>(this Component component) where T : Component
	{
		return component.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Skinned meshes below the object keep animating (and keep their bounds current) while off
	/// screen, or stop doing so.
	/// </summary>
	public static void SetUpdateOffscreen(this GameObject gameObject, bool update)
	{
		foreach (SkinnedMeshRenderer skin in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
		{
			skin.updateWhenOffscreen = update;
		}
	}

	/// <summary>
	/// The first object below gameObject (depth first, the object itself excluded) with the
	/// exact name; inactive objects are searched only with includeInactive. Null when none.
	/// </summary>
	public static GameObject GetChildGameObjectWithName(this GameObject gameObject, string name, bool includeInactive)
	{
		Transform transform = gameObject.transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!includeInactive && !child.gameObject.activeSelf)
			{
				continue;
			}
			if (child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = GetChildGameObjectWithName(child.gameObject, name, includeInactive);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
