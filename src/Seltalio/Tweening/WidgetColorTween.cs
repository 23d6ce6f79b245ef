using UnityEngine;

namespace Seltalio.Tweening
{
	/// <summary>
	/// Tweens the colour of the NGUI widget on its object.
	/// </summary>
	public class WidgetColorTween : TweenBase<Color>
	{
		private UIWidget _widget;

		private UIWidget widget
		{
			get { return _widget != null ? _widget : (_widget = GetComponent<UIWidget>()); }
		}

		protected override Color value
		{
			get { return widget != null ? widget.color : Color.white; }
			set
			{
				if (widget != null)
				{
					widget.color = value;
				}
			}
		}

		protected override Color Lerp(Color a, Color b, float t)
		{
			return Color.Lerp(a, b, t);
		}
	}
}
