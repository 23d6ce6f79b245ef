namespace Seltalio.UI
{
	/// <summary>
	/// A notification whose payload is of type T; a missing or mistyped payload arrives as
	/// default(T).
	/// </summary>
	public abstract class UINotification<T> : UINotificationI
	{
		public override void Setup(object payload)
		{
			InitData(payload is T ? (T) payload : default(T));
		}

		public abstract void InitData(T payload);
	}
}
