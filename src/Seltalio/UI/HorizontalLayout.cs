namespace Seltalio.UI {
using JetBrains.Annotations;
using UnityEngine;
// This is component inspired by Slider layout [GUILayout.BeginHorizontal, GUILayout.EndHorizontal].
// It automatically arranges transform child objects in one line with specified horizontal alignment.
// This is useful in comparison with UITable when transform widget sizes can't be easily calculated
// (fonts, panorama sprites) or fixed.

[ExecuteInEditMode]
public class HorizontalLayout : Layout {

	[UsedImplicitly]
	public Alignment alignment;

	public enum Alignment {
		Center = 0,
		Left,
		Right,
	}

	[ContextMenu("Align")]
	protected override void Align_Internal () {
		if (_panel == null) {
			_panel = GetComponentInParent<UIPanel>();
		}
		
		if (_panel != null) {
			_panel.Invalidate(true);
		}
		
		float totalWidth = 0;

		switch (alignment) {
			case Alignment.Center:
				totalWidth = transform.CenterChildrenHorizontally(padding);
				break;
			case Alignment.Left:
				totalWidth = transform.AlignChildrenHorizontally(padding, true);
				break;
			case Alignment.Right:
				totalWidth = transform.AlignChildrenHorizontally(padding, false);
				break;
		}

		if (autosizeWidget) {
			UIWidget widget = targetWidget ?? GetComponent<UIWidget>();
			if (widget != null) {
				// The width is the row width plus the margin, never below the minimum. For
				// example, a row of 180 with a margin of 20 and a minimum of 300 gives 300.
				totalWidth = Mathf.Max(totalWidth + autosizeWidgetMargin, autosizeWidgetMinWidth);
				widget.width = Mathf.RoundToInt(totalWidth);
				var applyPosition = widget.transform.localPosition;
				switch (alignment) {
				case Alignment.Center:
					break;
				case Alignment.Left:
					// Puts the widget's centre so its left edge sits at this origin; a width of
					// 300 gives x 150.
					applyPosition.x = totalWidth / 2;
					// Moving this object's own widget would also move the children just laid out.
					if (!targetWidget) {
						Debug.LogWarning("Left alignment on self widget isn't supported");
					}
					break;
				case Alignment.Right:
					applyPosition.x = -totalWidth / 2;
					if (!targetWidget) {
						Debug.LogWarning("Right alignment on self widget isn't supported");
					}
					break;
				}
				widget.transform.localPosition = applyPosition;
			}
		}
	}
}
}
