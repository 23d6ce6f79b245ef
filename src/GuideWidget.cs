/*
 * Keeps a UIWidget on this object sized to the bounds of the widgets under it, in edit mode as
 * well as in play. OnEnable starts the widget at 2 by 2, and Update then resizes it to the
 * measured bounds.
 */
using UnityEngine;

using Seltalio.Common.Extensions;

[ExecuteInEditMode]
public class GuideWidget : MonoBehaviour
{
	private UIWidget _widget;
	private int _width;
	private int _height;

	private void OnEnable()
	{
		UIWidget uiWidget = _widget ?? (_widget = gameObject.GetOrAdd<UIWidget>());
		uiWidget.height = 2;
		uiWidget.width = 2;
	}

	private void Update()
	{
		SetWidgetSize();
	}

	[ContextMenu("Execute")]
	private void SetWidgetSize()
	{
		GameObject go = gameObject;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go.transform, false);
		UIWidget uiWidget = _widget ?? (_widget = go.GetOrAdd<UIWidget>());

		// Sizes are truncated to whole units and cached, so a width of 100.7 becomes 100 and the
		// widget is only written when a truncated size changes.
		if ((int)bounds.size.x != _width || (int)bounds.size.y != _height)
		{
			_width = (int)bounds.size.x;
			_height = (int)bounds.size.y;
			uiWidget.width = (int)bounds.size.x;
			uiWidget.height = (int)bounds.size.y;
		}
	}
}
