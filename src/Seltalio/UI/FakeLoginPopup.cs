/*
 * Test login popup: each login button asks for confirmation in a message popup, and only on
 * Accepted does it set loggedInUserID and close this popup as Accepted; otherwise it stays open
 * with the ID empty.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
	public class FakeLoginPopup : UIPopupI
	{
		[System.NonSerialized]
		public	string	loggedInUserID;

		public override void Open()
		{
			base.Open();
			loggedInUserID = string.Empty;
		}

		public void LogInTest()
		{
			UIController.instance.CreateMessagePopup("Saved Game", "{0} will be bound to this Facebook account forever.".Populate(SystemInfo.deviceName),
					"CONFIRM", "CANCEL", delegate(UIPopupI popup)
			{
				if(popup.result == Result.Accepted)
				{
					loggedInUserID = "test";
					CloseWithResult(Result.Accepted);
				}
			});
		}

		public void LogInFake()
		{
			UIController.instance.CreateMessagePopup("Saved Game", "{0} will be bound to this Facebook account forever.".Populate(SystemInfo.deviceName),
					"CONFIRM", "CANCEL", delegate(UIPopupI popup)
			{
				if(popup.result == Result.Accepted)
				{
					loggedInUserID = "fake";
					CloseWithResult(Result.Accepted);
				}
			});
		}
	}
}
