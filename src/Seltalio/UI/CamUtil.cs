using System.Collections.Generic;
using UnityEngine;

namespace Seltalio.UI
{
	public static class CamUtil
	{
		private static readonly Dictionary<int, Camera> _cameraForLayer = new Dictionary<int, Camera>();

		/// <summary>
		/// The camera that draws the layer: the main camera if it does, else the active camera
		/// with the highest depth whose culling mask has the layer; null when none does. The
		/// answer is remembered while that camera stays active and drawing the layer, so a camera
		/// switched on later does not take over a layer already answered (UIController asks for
		/// its layers while the loot camera is off).
		/// </summary>
		public static Camera GetCameraForLayer(int layer)
		{
			int mask = 1 << layer;
			Camera cached;
			if (_cameraForLayer.TryGetValue(layer, out cached) && Draws(cached, mask))
			{
				return cached;
			}

			Camera found = null;
			Camera main = Camera.main;
			if (Draws(main, mask))
			{
				found = main;
			}
			else
			{
				foreach (Camera camera in Camera.allCameras)
				{
					if (Draws(camera, mask) && (found == null || camera.depth > found.depth))
					{
						found = camera;
					}
				}
			}

			if (found != null)
			{
				_cameraForLayer[layer] = found;
			}
			else
			{
				_cameraForLayer.Remove(layer);
			}
			return found;
		}

		private static bool Draws(Camera camera, int layerMask)
		{
			return camera != null && camera.enabled && camera.gameObject.activeInHierarchy && (camera.cullingMask & layerMask) != 0;
		}
	}
}
