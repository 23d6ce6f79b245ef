using System;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Layout helpers for the UI: rows of NGUI children, 3D models placed and sized over widgets
	/// or in a camera's view, and countdown texts.
	/// A model's size and centre are those of its renderers' bounds as its camera sees them; a
	/// model without renderers is placed by its own position and keeps its scale. Widgets are
	/// seen through the camera that draws their layer.
	/// </summary>
	public static class UIExtensions
	{
		public enum CenterAxis
		{
			Horizontal,
			Vertical,
			Both
		}

		#region rows of children

		/// <summary>
		/// Lines the active children up left to right, padding apart, centred on the parent;
		/// returns the width of the row.
		/// </summary>
		public static float CenterChildrenHorizontally(this Transform parent, float padding)
		{
			return LayOutRow(parent, padding, RowAlignment.Center);
		}

		/// <summary>
		/// Like CenterChildrenHorizontally, but the row starts at the parent's origin (left) or
		/// ends there (right).
		/// </summary>
		public static float AlignChildrenHorizontally(this Transform parent, float padding, bool left)
		{
			return LayOutRow(parent, padding, left ? RowAlignment.Left : RowAlignment.Right);
		}

		/// <summary>
		/// Lines the transforms up by the width of their widgets as seen from relativeTo (their
		/// common parent), centred on its origin; returns the width of the row.
		/// </summary>
		public static float CenterChildrenHorizontally(this Transform[] items, float padding, Transform relativeTo)
		{
			float[] lefts = new float[items.Length];
			float[] widths = new float[items.Length];
			float total = 0f;
			int shown = 0;
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] == null)
				{
					continue;
				}
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(relativeTo, items[i]);
				lefts[i] = bounds.min.x - items[i].localPosition.x;
				widths[i] = bounds.size.x;
				total += widths[i];
				shown++;
			}
			if (shown > 1)
			{
				total += padding * (shown - 1);
			}

			float cursor = -total * 0.5f;
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] == null)
				{
					continue;
				}
				Vector3 position = items[i].localPosition;
				position.x = cursor - lefts[i];
				items[i].localPosition = position;
				cursor += widths[i] + padding;
			}
			return total;
		}

		/// <summary>
		/// Centres the transforms on their parent's origin as if each were width wide: three
		/// items 45 wide with padding 8 sit at -53, 0 and 53.
		/// </summary>
		public static void CenterTransformsHorizontalFixedWidth(this Transform[] items, float width, float padding)
		{
			float step = width + padding;
			float first = -(items.Length - 1) * step * 0.5f;
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] == null)
				{
					continue;
				}
				Vector3 position = items[i].localPosition;
				position.x = first + i * step;
				items[i].localPosition = position;
			}
		}

		private enum RowAlignment
		{
			Left,
			Center,
			Right
		}

		private static float LayOutRow(Transform parent, float padding, RowAlignment alignment)
		{
			int count = parent.childCount;
			float[] lefts = new float[count];
			float[] widths = new float[count];
			float total = 0f;
			int shown = 0;
			for (int i = 0; i < count; i++)
			{
				Transform child = parent.GetChild(i);
				if (!child.gameObject.activeSelf)
				{
					continue;
				}
				// Bounds in the child's own space: min.x is how far its left edge lies from its origin.
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child, false);
				lefts[i] = bounds.min.x;
				widths[i] = bounds.size.x;
				total += widths[i];
				shown++;
			}
			if (shown > 1)
			{
				total += padding * (shown - 1);
			}

			float cursor = alignment == RowAlignment.Center ? -total * 0.5f : (alignment == RowAlignment.Left ? 0f : -total);
			for (int i = 0; i < count; i++)
			{
				Transform child = parent.GetChild(i);
				if (!child.gameObject.activeSelf)
				{
					continue;
				}
				Vector3 position = child.localPosition;
				position.x = cursor - lefts[i];
				child.localPosition = position;
				cursor += widths[i] + padding;
			}
			return total;
		}

		#endregion

		#region 3D models over the UI

		public static void CenterInViewport(this Transform model, Camera camera)
		{
			if (camera == null)
			{
				return;
			}
			Rect pixels = camera.pixelRect;
			MoveToScreenPoint(model, Renderers(model), camera, pixels.center);
		}

		/// <summary>
		/// Scales the model so that it covers fraction of the view: of its height (Vertical), of
		/// its width (Horizontal) or of whichever is reached first (Both). Its centre stays put.
		/// </summary>
		public static void FitToViewport(this Transform model, Camera camera, float fraction, CenterAxis axis = CenterAxis.Both)
		{
			if (camera == null)
			{
				return;
			}
			Rect pixels = camera.pixelRect;
			ScaleToScreenSize(model, Renderers(model), camera, new Vector2(pixels.width, pixels.height) * fraction, axis);
		}

		/// <summary>
		/// Moves the model so that its centre shows over the widget's centre; offset is in the
		/// widget's own units (up is positive).
		/// </summary>
		public static void CenterOnWidget(this Transform model, Camera camera, UIWidget widget, Vector2 offset = default(Vector2))
		{
			if (widget == null)
			{
				return;
			}
			Vector3[] corners = widget.localCorners;
			Vector3 localCenter = (corners[0] + corners[2]) * 0.5f + new Vector3(offset.x, offset.y, 0f);
			Vector3 worldPoint = widget.transform.TransformPoint(localCenter);
			MoveToWorldPointOf(model, Renderers(model), camera, worldPoint, CameraFor(widget.gameObject));
		}

		/// <summary>
		/// Scales the model so that it fits inside the widget, times scale; its centre stays put.
		/// </summary>
		public static void FitToWidget(this Transform model, Camera camera, UIWidget widget, float scale)
		{
			FitRenders(model, Renderers(model), camera, widget, scale);
		}

		/// <summary>
		/// Puts the model's own position (not its centre) over the widget's pivot point, keeping
		/// its distance from the 3D camera. A camera not given is the one that draws the model's
		/// (or the widget's) layer.
		/// </summary>
		public static void PositionOnWidget(this Transform model, UIWidget widget, Camera camera3D, Camera camera2D, UIWidget.Pivot pivot)
		{
			if (model == null || widget == null)
			{
				return;
			}
			Vector3[] corners = widget.worldCorners;
			Vector2 pivotOffset = NGUIMath.GetPivotOffset(pivot);
			Vector3 bottom = Vector3.Lerp(corners[0], corners[3], pivotOffset.x);
			Vector3 top = Vector3.Lerp(corners[1], corners[2], pivotOffset.x);
			Vector3 worldPoint = Vector3.Lerp(bottom, top, pivotOffset.y);

			Camera modelCamera = camera3D != null ? camera3D : CameraFor(model.gameObject);
			Camera uiCamera = camera2D != null ? camera2D : CameraFor(widget.gameObject);
			if (modelCamera == null || uiCamera == null)
			{
				model.position = worldPoint;
				return;
			}
			Vector3 screenPoint = uiCamera.WorldToScreenPoint(worldPoint);
			float depth = modelCamera.WorldToScreenPoint(model.position).z;
			model.position = modelCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
		}

		/// <summary>
		/// FitToWidget for the given renderers, seen by the camera that draws the model's layer.
		/// </summary>
		public static void FitRenderToWidget(this Transform model, UIWidget widget, Renderer[] renderers)
		{
			FitRenders(model, renderers, CameraFor(model.gameObject), widget, 1f);
		}

		/// <summary>
		/// Moves the model so that the centre of the renderers shows over the target.
		/// </summary>
		public static void CenterRenderOnTransform(this Transform model, Transform target, Renderer[] renderers)
		{
			if (target == null)
			{
				return;
			}
			MoveToWorldPointOf(model, renderers, CameraFor(model.gameObject), target.position, CameraFor(target.gameObject));
		}

		public static void CenterOnTransform(this Transform model, Transform target)
		{
			CenterRenderOnTransform(model, target, Renderers(model));
		}

		/// <summary>
		/// Moves the model, drawn by camera, so that its centre shows over the target.
		/// </summary>
		public static void CenterOnTransform(this Transform model, Transform target, Camera camera)
		{
			if (target == null)
			{
				return;
			}
			MoveToWorldPointOf(model, Renderers(model), camera, target.position, CameraFor(target.gameObject));
		}

		private static Renderer[] Renderers(Transform model)
		{
			return model.GetComponentsInChildren<Renderer>();
		}

		private static Camera CameraFor(GameObject gameObject)
		{
			return CamUtil.GetCameraForLayer(gameObject.layer);
		}

		private static Bounds RenderBounds(Transform model, Renderer[] renderers, out bool found)
		{
			found = false;
			Bounds bounds = new Bounds(model.position, Vector3.zero);
			if (renderers == null)
			{
				return bounds;
			}
			foreach (Renderer renderer in renderers)
			{
				if (renderer == null || !renderer.enabled)
				{
					continue;
				}
				if (found)
				{
					bounds.Encapsulate(renderer.bounds);
				}
				else
				{
					bounds = renderer.bounds;
					found = true;
				}
			}
			return bounds;
		}

		/// <summary>
		/// The on-screen rectangle of world-space bounds, and the depth of their centre.
		/// </summary>
		private static Rect ScreenRect(Bounds bounds, Camera camera, out float depth)
		{
			Vector3 min = bounds.min;
			Vector3 max = bounds.max;
			float left = float.MaxValue, bottom = float.MaxValue, right = float.MinValue, top = float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
				Vector3 screen = camera.WorldToScreenPoint(corner);
				left = Mathf.Min(left, screen.x);
				right = Mathf.Max(right, screen.x);
				bottom = Mathf.Min(bottom, screen.y);
				top = Mathf.Max(top, screen.y);
			}
			depth = camera.WorldToScreenPoint(bounds.center).z;
			return Rect.MinMaxRect(left, bottom, right, top);
		}

		private static void MoveToScreenPoint(Transform model, Renderer[] renderers, Camera camera, Vector2 screenPoint)
		{
			bool found;
			Bounds bounds = RenderBounds(model, renderers, out found);
			float depth = camera.WorldToScreenPoint(bounds.center).z;
			Vector3 target = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
			model.position += target - bounds.center;
		}

		/// <summary>
		/// Moves the model's centre over a world point seen by another camera; with a camera
		/// missing on either side, the centre goes to the point itself.
		/// </summary>
		private static void MoveToWorldPointOf(Transform model, Renderer[] renderers, Camera modelCamera, Vector3 worldPoint, Camera pointCamera)
		{
			if (model == null)
			{
				return;
			}
			if (modelCamera == null || pointCamera == null)
			{
				bool found;
				Bounds bounds = RenderBounds(model, renderers, out found);
				model.position += worldPoint - bounds.center;
				return;
			}
			Vector3 screenPoint = pointCamera.WorldToScreenPoint(worldPoint);
			MoveToScreenPoint(model, renderers, modelCamera, screenPoint);
		}

		private static void FitRenders(Transform model, Renderer[] renderers, Camera camera, UIWidget widget, float scale)
		{
			if (model == null || widget == null || camera == null)
			{
				return;
			}
			Camera uiCamera = CameraFor(widget.gameObject);
			Vector3[] corners = widget.worldCorners;
			Vector2 size;
			if (uiCamera != null)
			{
				Vector3 lowerLeft = uiCamera.WorldToScreenPoint(corners[0]);
				Vector3 upperRight = uiCamera.WorldToScreenPoint(corners[2]);
				size = new Vector2(Mathf.Abs(upperRight.x - lowerLeft.x), Mathf.Abs(upperRight.y - lowerLeft.y));
			}
			else
			{
				size = new Vector2(widget.width, widget.height);
			}
			ScaleToScreenSize(model, renderers, camera, size * scale, CenterAxis.Both);
		}

		private static void ScaleToScreenSize(Transform model, Renderer[] renderers, Camera camera, Vector2 wanted, CenterAxis axis)
		{
			bool found;
			Bounds before = RenderBounds(model, renderers, out found);
			if (!found)
			{
				return;
			}
			float depth;
			Rect rect = ScreenRect(before, camera, out depth);
			float widthFactor = rect.width > 1e-4f ? wanted.x / rect.width : float.PositiveInfinity;
			float heightFactor = rect.height > 1e-4f ? wanted.y / rect.height : float.PositiveInfinity;
			float factor;
			switch (axis)
			{
			case CenterAxis.Horizontal:
				factor = widthFactor;
				break;
			case CenterAxis.Vertical:
				factor = heightFactor;
				break;
			default:
				factor = Mathf.Min(widthFactor, heightFactor);
				break;
			}
			if (float.IsInfinity(factor) || factor <= 0f)
			{
				return;
			}

			model.localScale *= factor;
			Bounds after = RenderBounds(model, renderers, out found);
			model.position += before.center - after.center;
		}

		#endregion

		/// <summary>
		/// A countdown as hours:minutes:seconds ("01:05:09"); hours go past 24, and a negative
		/// span shows as "00:00:00".
		/// </summary>
		public static string MakeTimeString(this TimeSpan time)
		{
			if (time < TimeSpan.Zero)
			{
				time = TimeSpan.Zero;
			}
			return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
		}
	}
}
