/*
 * Lets the player choose between a local and a cloud saved game. SetupData fills two columns from
 * each profile's data store and resets the choice to Local. Each select button asks for
 * confirmation, and only on acceptance stores the choice in chosenGameType and closes this popup
 * as Accepted. Declining leaves the popup open with the choice unchanged.
 */
using System;

using Seltalio.data;
using Seltalio.data.strings;

using UnityEngine;

namespace Seltalio.UI
{
	public class SelectGamePopup : UIPopup<SelectGamePopup.Payload>
	{
		#region public classes
		public class Payload
		{
			public PlayerProfile localProfile;
			public PlayerProfile cloudProfile;
		}
		#endregion
		
		public enum GameType
		{
			Local,
			Cloud,
		}
		
		#region variables exposed in editor
		
		#region local profile
		
		[Header("Local Game")]
		[SerializeField]
		UILabel _localDeviceName;
		[SerializeField]
		UILabel _localPlayerLevel;
		[SerializeField]
		UILabel _localPlayedHours;
		[SerializeField]
		UILabel _localPurchases;
		
		#endregion
		
		#region cloud profile
		
		[Header("Cloud Game")]
		[SerializeField]
		UILabel _cloudDeviceName;
		[SerializeField]
		UILabel _cloudPlayerLevel;
		[SerializeField]
		UILabel _cloudPlayedHours;
		[SerializeField]
		UILabel _cloudPurchases;
		
		#endregion
		
		#endregion

		LeatherBackgroundModule _bg;

		#region public data
		[NonSerialized]
		public GameType chosenGameType;
		#endregion

		#region override functions
		protected override void SetupData (SelectGamePopup.Payload payload)
		{
			// Played time is stored as float seconds; the hours shown are total hours, so 90061
			// seconds reads 25:01 rather than wrapping at a day.
			TimeSpan localPlayed = TimeSpan.FromSeconds((double)payload.localProfile.dataStore.GetValue<float>(DataKey.PlayedTime));
			StringDB.SetText(_localDeviceName, payload.localProfile.dataStore.GetValue<string>(DataKey.DeviceName));
			StringDB.SetText(_localPlayerLevel, payload.localProfile.dataStore.GetValue<int>(DataKey.PlayerLevel).ToString());
			StringDB.SetText(_localPlayedHours, "{0:00}:{1:00}", (int)localPlayed.TotalHours, localPlayed.Minutes);
			StringDB.SetText(_localPurchases, payload.localProfile.dataStore.GetValue<bool>(DataKey.HasInAppPurchases) ? Strings.UI.SelectGamePopup_Yes : Strings.UI.SelectGamePopup_No);
			
			TimeSpan cloudPlayed = TimeSpan.FromSeconds((double)payload.cloudProfile.dataStore.GetValue<float>(DataKey.PlayedTime));
			StringDB.SetText(_cloudDeviceName, payload.cloudProfile.dataStore.GetValue<string>(DataKey.DeviceName));
			StringDB.SetText(_cloudPlayerLevel, payload.cloudProfile.dataStore.GetValue<int>(DataKey.PlayerLevel).ToString());
			StringDB.SetText(_cloudPlayedHours, "{0:00}:{1:00}", (int)cloudPlayed.TotalHours, cloudPlayed.Minutes);
			StringDB.SetText(_cloudPurchases, payload.cloudProfile.dataStore.GetValue<bool>(DataKey.HasInAppPurchases) ? Strings.UI.SelectGamePopup_Yes : Strings.UI.SelectGamePopup_No);

			// Reset each time data is set up, so an earlier selection does not carry over.
			chosenGameType = GameType.Local;
		}
		
		#endregion
		
		#region public functions
		/// <summary>
		/// The background is created after base.Open, once per instance, and gets no close button
		/// callback.
		/// </summary>
		public override void Open()
		{
			base.Open();

			if (!_bg) {
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
			}
		}
		#endregion
		
		#region popup button callback
		public void SelectLocal()
		{
			// Keeping the local game uses the keep-local prompt; cancelling does nothing.
			UIController.instance.CreateMessagePopup(Strings.UI.Title_Saved_Game, Strings.UI.Prompt_KeepLocalGame, Strings.BUTTON_CONFIRM, Strings.UI.Button_Cancel, 
			popup => {
				if (popup.result == Result.Accepted) {
					chosenGameType = GameType.Local;
					CloseWithResult(Result.Accepted);
				}
			});
		}
		public void SelectCloud()
		{
			// Choosing the cloud game uses the overwrite-local prompt; acceptance closes this
			// popup as Accepted.
			UIController.instance.CreateMessagePopup(Strings.UI.Title_Saved_Game, Strings.UI.Prompt_OverwriteLocalGame, Strings.BUTTON_CONFIRM, Strings.UI.Button_Cancel, 
			popup => {
				if (popup.result == Result.Accepted) {
					chosenGameType = GameType.Cloud;
					CloseWithResult(Result.Accepted);
				}
			});
		}
		#endregion
	}
}
