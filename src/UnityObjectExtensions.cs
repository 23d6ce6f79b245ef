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
	/// The first object of that exact name, depth first from gameObject; null when none.
	/// </summary>
	public static GameObject GetChildGameObjectWithName(this GameObject gameObject, string name, bool includeInactive)
	{
		Transform found = DorteVan.RZExtensions.FindInChildren(gameObject.transform, name);
		return found != null ? found.gameObject : null;
	}
}
