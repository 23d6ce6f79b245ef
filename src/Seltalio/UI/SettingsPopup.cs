/*
 * Settings menu. Open runs a one-time Init (version label, background, switch handlers), then sets
 * the music, sound and push switches from Settings without animation; switch changes write back
 * through the Toggle methods. The login button logs out, or starts a cloud login with backend
 * updates paused until a callback; if login changed the local profile, all popups close and the
 * profile is reloaded and restored. Five taps on the version open the support popup. A tutorial
 * message pushed in BringToFront is popped in SendToBack.
 */
using System;
using Seltalio.data;
using Seltalio.data.strings;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
	public class SettingsPopup : UIPopupI
	{
		#region data
		private const int TAPS_TO_ENTER_SUPPORT_PAGE = 5;
		#endregion


		#region variables exposed in editor

		[SerializeField]
		UILabel _fbButtonLabel;

		[SerializeField]
		OnOffSwitch _musicToggle;

		[SerializeField]
		OnOffSwitch _soundToggle;

		[SerializeField]
		OnOffSwitch _pushToggle;
		
		[SerializeField]
		UILabel _versionLabel;
		#endregion

		#region variables not exposed in editor
		bool _inited;
		/// <summary>
		/// Taps on the version label; reset on reaching the threshold but kept when the popup
		/// closes.
		/// </summary>
		int _versionTappedTimes;
		bool _showingTutorialMessage;

		LeatherBackgroundModule _bg;

		#endregion

		#region override functions

		public override void BringToFront()
		{
			base.BringToFront();
			RefreshFacebookButtonText();

			// When this feature check passes, a message without title or text is pushed and
			// recorded, so SendToBack pops it.
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("56af9182-4bb4-4f0f-b105-8ce1b232be74", "32a2e3a6-0da5-478a-b3b0-dc01d852b490", "08f789c2-23cf-4a7c-a697-6ecf2f5507f6", "9a27b00e-e07e-485e-9441-6d7653fd3abd"))
			{
				UIController.instance.PushMenuTutorialMessage(null, null, false);
				_showingTutorialMessage = true;
			}
			else
			{
				_showingTutorialMessage = false;
			}
		}
		#endregion


		#region local functions
		void Init()
		{
			// Open calls this every time; the guard keeps the switch handlers from being
			// subscribed twice.
			if (_inited) return;

			_inited = true;
			_versionLabel.text = "{0}".Populate(Application.version);
			LoadRequiredModules();

			_musicToggle.OnSwitch += ToggleMusic;
			_soundToggle.OnSwitch += ToggleSound;
			_pushToggle.OnSwitch += TogglePush;
		}

		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			if (_bg == null) {
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(this.gameObject);
				_bg.SetCloseButtonCallback(() => Close());
			}
		}

		public void LogFacebook()
		{
			if (Cloud.isAuthenticated)
			{
				Cloud.Logout();
				RefreshFacebookButtonText();
			}
			else
			{
				// Backend updates stay paused until either callback runs; both resume them and
				// refresh the button label.
				UIController.instance.PauseBackendUpdates();
				Cloud.Login(Hero.playerProfile, (localProfileChanged) => {
					
					UIController.instance.ResumeBackendUpdates();

					RefreshFacebookButtonText();

					// When the local profile changed, every popup closes and the screen stack is
					// reset to ExploreScreen before the profile is reloaded.
					if (localProfileChanged) {

						UIController.instance.CloseAllPopups();
						UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

						// reload Hero.playerProfile with the new file name
						Hero.LoadProfile(Hero.playerProfile.filename, false, false);

						// restore Hero.playerData with newly merged Hero.playerProfile data.
						Hero.Restore();
					}

				}, (errorMessage, updateNeeded) => {
					UIController.instance.ResumeBackendUpdates();

					RefreshFacebookButtonText();

					// A null or empty error message shows no popup.
					if (!String.IsNullOrEmpty(errorMessage)) {
						UIController.instance.CreateMessagePopup(Strings.UI.Title_Saved_Game, errorMessage);
					}
				});
			}
		}
		#endregion

		#region public functions
		public override void Open()
		{
			base.Open();
			// Init runs after base.Open, so the background is created on the first open.
			Init();

			if (Settings.musicEnabled) {
				_musicToggle.TurnOnInstant();
			} else {
				_musicToggle.TurnOffInstant();
			}

			if (Settings.soundEnabled) {
				_soundToggle.TurnOnInstant();
			} else {
				_soundToggle.TurnOffInstant();
			}

			if (Settings.pushNotificationsEnabled) {
				_pushToggle.TurnOnInstant();
			} else {
				_pushToggle.TurnOffInstant();
			}
		}

		private void RefreshFacebookButtonText()
		{
			StringDB.SetText(_fbButtonLabel, Cloud.isAuthenticated ? Strings.UI.SettingsPopup_LogOff : Strings.UI.SettingsPopup_LogOn);
		}

		public override void SendToBack()
		{
			// Pops only a message BringToFront pushed.
			if (_showingTutorialMessage)
			{
				UIController.instance.PopTutorialMessage();
				_showingTutorialMessage = false;
			}
			base.SendToBack();
		}
		#endregion

		#region button callbacks

		[UsedImplicitly]
		public void ShowPrivacyPolicy()
		{
			Application.OpenURL("http://www.gamestudio.example/privacy/");
		}
		
		[UsedImplicitly]
		public void ShowSupport()
		{
			Application.OpenURL("http://www.gamestudio.example/support/dawnbringer/");
		}

		[UsedImplicitly]
		public void ToggleMusic(bool enable)
		{
			Settings.musicEnabled = enable;
		}
		[UsedImplicitly]
		public void TogglePush(bool enable)
		{
			Settings.pushNotificationsEnabled = enable;
		}

		[UsedImplicitly]
		public void ToggleSound(bool enable)
		{
			Settings.soundEnabled = enable;
		}

		public void TappedVersion()
		{
			_versionTappedTimes++;
			
			// Taps one to four only count; the fifth opens SupportPopup and starts the count over.
			if (_versionTappedTimes >= TAPS_TO_ENTER_SUPPORT_PAGE)
			{
				_versionTappedTimes = 0;
				UIController.instance.CreatePopup<SupportPopup>();
			}
		}
		#endregion
	}
}
