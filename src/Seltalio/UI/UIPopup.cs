namespace Seltalio.UI
{
	/// <summary>
	/// A popup that takes a payload of type T. SetupData runs before Open on every opening; a
	/// missing or mistyped payload arrives as default(T).
	/// </summary>
	public abstract class UIPopup<T> : UIPopupI
	{
		public override void Setup(object payload)
		{
			SetupData(payload is T ? (T) payload : default(T));
		}

		protected abstract void SetupData(T payload);
	}
}
