using UnityEngine;

namespace Seltalio.Common.Extensions
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Puts the object and all its children, active or not, on the layer.
		/// </summary>
		public static void SetLayerRecursively(this GameObject gameObject, int layer)
		{
			NGUITools.SetLayer(gameObject, layer);
		}

		/// <summary>
		/// A copy of the object placed beside it: same parent, local position, rotation, scale,
		/// layer and name.
		/// </summary>
		public static GameObject Duplicate(this GameObject gameObject)
		{
			Transform original = gameObject.transform;
			GameObject copy = Object.Instantiate(gameObject);
			Transform transform = copy.transform;
			transform.parent = original.parent;
			transform.localPosition = original.localPosition;
			transform.localRotation = original.localRotation;
			transform.localScale = original.localScale;
			copy.layer = gameObject.layer;
			copy.name = gameObject.name;
			return copy;
		}

		/// <summary>
		/// The object's component of type T, added first when it has none.
		/// </summary>
		public static T GetOrAdd<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component == null)
			{
				component = gameObject.AddComponent<T>();
			}
			return component;
		}
	}
}
