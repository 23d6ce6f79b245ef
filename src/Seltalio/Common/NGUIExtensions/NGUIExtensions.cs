using UnityEngine;

namespace Seltalio.Common.NGUIExtensions
{
	public static class NGUIExtensions
	{
		/// <summary>
		/// Instantiates the prefab as a child of parent, on parent's layer (NGUITools.AddChild).
		/// </summary>
		public static GameObject AddChild(this GameObject parent, GameObject prefab)
		{
			return NGUITools.AddChild(parent, prefab);
		}
	}
}
