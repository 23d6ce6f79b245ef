using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Base of the row and column layouts: arranges the active children with a fixed padding and can
	/// size a widget to fit them. Labels change their size during the frame, so Align lays out at
	/// once and, unless told otherwise, once more at the end of the frame.
	/// </summary>
	public abstract class Layout : MonoBehaviour
	{
		[SerializeField]
		protected float padding;

		/// <summary>
		/// Resize targetWidget (or this object's own widget) to the laid-out size.
		/// </summary>
		[SerializeField]
		protected bool autosizeWidget;

		[SerializeField]
		protected UIWidget targetWidget;

		[SerializeField]
		protected float autosizeWidgetMargin;

		[SerializeField]
		protected float autosizeWidgetMinWidth;

		/// <summary>
		/// The panel that draws the children; looked up by the layouts on first use.
		/// </summary>
		protected UIPanel _panel;

		private bool _alignAtEndOfFrame;

		public void Align(bool alignAgainAtEndOfFrame = true)
		{
			Align_Internal();
			_alignAtEndOfFrame = alignAgainAtEndOfFrame;
		}

		private void LateUpdate()
		{
			if (_alignAtEndOfFrame)
			{
				_alignAtEndOfFrame = false;
				Align_Internal();
			}
		}

		protected abstract void Align_Internal();
	}
}
