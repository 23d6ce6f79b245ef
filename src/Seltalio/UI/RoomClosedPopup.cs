/*
 * Tells the player what unlocks a tower room: the payload is a feature key looked up to its room,
 * and Open adds a leather background with a close button.
 */
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
	public class RoomClosedPopup : UIPopup<string>
	{
		[SerializeField]
		UILabel _message;

		LeatherBackgroundModule _bg;

		#region override functions
		protected override void SetupData(string payload)
		{
			var room = TowerRoomData.datasource.FindRoomForFeature(payload);

			// Shows the chapter before the room's: a room with chapter 4 and level 10 reads Finish
			// Chapter 3 And Reach Level 10.
			StringDB.SetText(_message, "Finish Chapter " + (room.chapter - 1) + " And Reach Level " + room.playerLevel + " to Enter This Room");
		}
		#endregion

		#region public functions
		public override void Open()
		{
			if (!_bg) {
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				_bg.SetCloseButtonCallback(Close);	// enable the close button for player to give up.
			}

			base.Open();
		}
		#endregion
	}
}
