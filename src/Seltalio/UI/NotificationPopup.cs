using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Asks the player to allow push notifications. Allow closes Accepted; decline or the close
	/// button closes Dismissed.
	/// </summary>
	public class NotificationPopup : UIPopupI
	{
		[SerializeField]
		private GameObject _acceptButton;

		[SerializeField]
		private GameObject _declineButton;

		private LeatherBackgroundModule _bg;

		public override void Open()
		{
			base.Open();

			if (_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				_bg.SetCloseButtonCallback(() => CloseWithResult(Result.Dismissed));

				UIEventListener.Get(_acceptButton).onClick += go => CloseWithResult(Result.Accepted);
				UIEventListener.Get(_declineButton).onClick += go => CloseWithResult(Result.Dismissed);
			}
		}
	}
}
