using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Tells the player a newer version is out, with its release notes. Update opens the store page
	/// and closes Accepted; the close button closes Dismissed.
	/// </summary>
	public class NewUpdatePopup : UIPopup<NewUpdatePopup.Payload>
	{
		public struct Payload
		{
			public string updateMessage;
			public string updateUrl;
		}

		[SerializeField]
		private UILabel _title;

		[SerializeField]
		private UILabel _message;

		[SerializeField]
		private GameObject _updateButton;

		[SerializeField]
		private UILabel _updateButtonLabel;

		private LeatherBackgroundModule _bg;
		private string _updateUrl;

		/// <summary>
		/// Opens the popup when the online settings name another version for this platform than
		/// the running one, and says whether it did.
		/// </summary>
		public static bool CheckForUpdate()
		{
			UpdateInfo.PlatformInfo info = OnlineData.data.updateInfo[Application.platform];
			if (info == null || !info.hasNewUpdate)
			{
				return false;
			}

			UIController.instance.CreateNewUpdatePopup(info.whatsNew, info.updateUrl);
			return true;
		}

		protected override void SetupData(Payload payload)
		{
			_updateUrl = payload.updateUrl;

			_title.text = Strings.NewUpdatePopup_Title;
			_message.text = payload.updateMessage ?? string.Empty;
			_updateButtonLabel.text = Strings.NewUpdatePopup_UpdateButtonLabel;
		}

		public override void Open()
		{
			base.Open();

			if (_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				_bg.SetCloseButtonCallback(Close);

				UIEventListener.Get(_updateButton).onClick += go => UpdateClicked();
			}
		}

		private void UpdateClicked()
		{
			if (!string.IsNullOrEmpty(_updateUrl))
			{
				Application.OpenURL(_updateUrl);
			}
			CloseWithResult(Result.Accepted);
		}
	}
}
