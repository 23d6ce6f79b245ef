using System;

namespace Seltalio.UI
{
	public partial class PaperBackgroundModule
	{
		/// <summary>
		/// Shows the close button (hidden by Init) and makes a tap on it run the callback; a later
		/// call replaces the callback.
		/// </summary>
		public void SetCloseButtonCallback(Action onClose)
		{
			_closeButton.SetActive(true);
			_closeButtonCollider.enabled = true;
			EventDelegate.Set(_closeButtonTrigger.onClick, () =>
			{
				if (onClose != null)
				{
					onClose();
				}
			});
		}
	}
}
