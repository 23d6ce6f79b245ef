using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Stacks the active children from top to bottom, padding apart, centred on this object's
	/// origin. With autosizeWidget the widget's height becomes the stack height plus the margin.
	/// </summary>
	public class VerticalLayout : Layout
	{
		protected override void Align_Internal()
		{
			if (_panel == null)
			{
				_panel = GetComponentInParent<UIPanel>();
			}

			int count = transform.childCount;
			float[] tops = new float[count];
			float[] heights = new float[count];
			float totalHeight = 0f;
			int shown = 0;

			for (int i = 0; i < count; i++)
			{
				Transform child = transform.GetChild(i);
				if (!child.gameObject.activeSelf)
				{
					continue;
				}

				// Bounds in the child's own space: max.y is how far its top sits above its origin.
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child, false);
				tops[i] = bounds.max.y;
				heights[i] = bounds.size.y;
				totalHeight += heights[i];
				shown++;
			}

			if (shown > 1)
			{
				totalHeight += padding * (shown - 1);
			}

			// Example: two children 40 and 60 high with padding 10 give a 110 stack; the first top
			// sits at 55 and the second at 55 - 40 - 10 = 5.
			float cursor = totalHeight * 0.5f;
			for (int i = 0; i < count; i++)
			{
				Transform child = transform.GetChild(i);
				if (!child.gameObject.activeSelf)
				{
					continue;
				}

				Vector3 position = child.localPosition;
				position.y = cursor - tops[i];
				child.localPosition = position;
				cursor -= heights[i] + padding;
			}

			if (_panel != null)
			{
				_panel.Invalidate(true);
			}

			if (autosizeWidget)
			{
				UIWidget widget = targetWidget != null ? targetWidget : GetComponent<UIWidget>();
				if (widget != null)
				{
					widget.height = Mathf.RoundToInt(totalHeight + autosizeWidgetMargin);
				}
			}
		}
	}
}
