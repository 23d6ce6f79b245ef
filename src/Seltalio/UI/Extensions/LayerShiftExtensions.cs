using UnityEngine;

namespace Seltalio.UI.Extensions
{
	/// <summary>
	/// Moves UI between the screen layer (27) and the front layer (31), whose camera draws over
	/// every screen, for example while a panel slides in over others.
	/// </summary>
	public static class LayerShiftExtensions
	{
		private const int SCREEN_LAYER = 27;
		private const int FRONT_LAYER = 31;

		/// <summary>
		/// Objects on the screen layer go to the front layer; objects on other layers keep theirs.
		/// </summary>
		public static void ShiftLayerUp(this GameObject gameObject, bool includeChildren, bool refreshPanels)
		{
			Shift(gameObject, SCREEN_LAYER, FRONT_LAYER, includeChildren, refreshPanels);
		}

		/// <summary>
		/// Objects on the front layer go back to the screen layer.
		/// </summary>
		public static void ShiftLayerDown(this GameObject gameObject, bool includeChildren, bool refreshPanels)
		{
			Shift(gameObject, FRONT_LAYER, SCREEN_LAYER, includeChildren, refreshPanels);
		}

		private static void Shift(GameObject gameObject, int from, int to, bool includeChildren, bool refreshPanels)
		{
			if (gameObject == null)
			{
				return;
			}
			SetLayer(gameObject.transform, from, to, includeChildren);
			if (refreshPanels)
			{
				foreach (UIPanel panel in gameObject.GetComponentsInChildren<UIPanel>(true))
				{
					panel.RebuildAllDrawCalls();
				}
			}
		}

		private static void SetLayer(Transform transform, int from, int to, bool includeChildren)
		{
			if (transform.gameObject.layer == from)
			{
				transform.gameObject.layer = to;
			}
			if (!includeChildren)
			{
				return;
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				SetLayer(transform.GetChild(i), from, to, true);
			}
		}
	}
}
