using UnityEngine;

namespace Seltalio.Common.Utility
{
	public static class TransformUtility
	{
		/// <summary>
		/// Depth-first search below root (root included) for a transform with the exact name;
		/// null when there is none.
		/// </summary>
		public static Transform FindChild(Transform root, string name)
		{
			if (root == null)
			{
				return null;
			}
			if (root.name == name)
			{
				return root;
			}
			for (int i = 0; i < root.childCount; i++)
			{
				Transform found = FindChild(root.GetChild(i), name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
