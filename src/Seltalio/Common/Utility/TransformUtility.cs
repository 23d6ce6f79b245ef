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
			return DorteVan.RZExtensions.FindInChildren(root, name);
		}
	}
}
