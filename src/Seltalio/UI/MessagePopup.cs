using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A titled message with an accept button and, when a dismiss text is given, a dismiss button.
	/// Accept closes Accepted, dismiss closes Dismissed. Without button texts the accept button
	/// reads OK.
	/// </summary>
	public class MessagePopup : UIPopup<MessagePopup.Payload>
	{
		public struct Payload
		{
			public string title;
			public string message;
			public string acceptButtonText;
			public string dismissButtonText;
		}

		[SerializeField]
		private UILabel _title;

		[SerializeField]
		private UILabel _message;

		[SerializeField]
		private GameObject _acceptButton;

		[SerializeField]
		private UILabel _acceptLabel;

		[SerializeField]
		private GameObject _dismissButton;

		[SerializeField]
		private UILabel _dismissLabel;

		private LeatherBackgroundModule _bg;

		protected override void SetupData(Payload payload)
		{
			SetText(_title, payload.title);
			SetText(_message, payload.message);
			SetText(_acceptLabel, string.IsNullOrEmpty(payload.acceptButtonText) ? Strings.UI.Button_OK : payload.acceptButtonText);
			SetText(_dismissLabel, payload.dismissButtonText);

			_dismissButton.SetActive(!string.IsNullOrEmpty(payload.dismissButtonText));
		}

		public override void Open()
		{
			base.Open();

			// Built and wired on the first opening only; later openings reuse them.
			if (_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);

				UIEventListener.Get(_acceptButton).onClick += go => CloseWithResult(Result.Accepted);
				UIEventListener.Get(_dismissButton).onClick += go => CloseWithResult(Result.Dismissed);
			}
		}

		private static void SetText(UILabel label, string text)
		{
			label.text = text ?? string.Empty;
		}
	}
}
