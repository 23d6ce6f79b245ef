/*
 * Debug menu that jumps to dashboards, swaps in test profiles, unlocks features and waypoints,
 * saves, and grants a level. Open builds the highlighted paper background once and refreshes the
 * profile label before base.Open. Most actions first close every popup so the resulting screen or
 * game state is not hidden behind a popup stack.
 */
using Seltalio.Controllers;
using UnityEngine;

namespace Seltalio.UI
{
	public class CheatPopup : UIPopup<object>
	{
		[SerializeField]
		private UILabel	_profileLabel = null;

		private PaperBackgroundModule _bg;


		public override void Open()
		{
			// Created only on the first Open; the close button calls Close directly, so this popup
			// sets no Accepted or Dismissed result.
			if(_bg == null)
			{
				_bg = ModuleFactory.CreateModule<PaperBackgroundModule>(gameObject);
				_bg.SetBackground(PaperBackgroundModule.BackgroundType.Highlighted);
				_bg.SetCloseButtonCallback(Close);
			}

			// Rewritten on every Open because the profile can change while the popup is closed,
			// for example through the load actions below.
			_profileLabel.text = "Profile: " + Seltalio.data.Hero.playerProfile.filename;

			base.Open();
		}

		protected override void SetupData(object payload) { }

		public void OpenMainQuestDash()
		{
			UIController.instance.CloseAllPopups();
			UIController.instance.PushScreen<MainQuestDashboardScreen>();
		}

		public void OpenMissionDash()
		{
			UIController.instance.CloseAllPopups();
			UIController.instance.PushScreen<MissionDashboardScreen>();
		}

		/// <summary>
		/// The notification appears before the sync call, whether or not the sync then succeeds.
		/// </summary>
		public void SyncData()
		{
			UIController.instance.CreateSimpleTextNotification("Syncing data", new[] { NotificationManager.Category.Pickup });
			Seltalio.data.GoogleDataSync.SyncBalanceSheet();
		}

		/// <summary>
		/// The screen stack is reset to ExploreScreen before the profile loads; the Fresh variants
		/// below differ only in passing true as the second LoadProfile argument.
		/// </summary>
		public void LoadTest1Profile()
		{
			UIController.instance.CloseAllPopups();
			UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

			Seltalio.data.Hero.LoadProfile("test", false, true);
			Seltalio.data.Hero.Restore(true);
		}

		public void LoadTest2Profile()
		{
			UIController.instance.CloseAllPopups();
			UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

			Seltalio.data.Hero.LoadProfile("test2", false, true);
			Seltalio.data.Hero.Restore(true);
		}

		public void LoadFreshTest1Profile()
		{
			UIController.instance.CloseAllPopups();
			UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

			Seltalio.data.Hero.LoadProfile("test", true, true);
			Seltalio.data.Hero.Restore(true);
		}

		public void LoadFreshTest2Profile()
		{
			UIController.instance.CloseAllPopups();
			UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

			Seltalio.data.Hero.LoadProfile("test2", true, true);
			Seltalio.data.Hero.Restore(true);
		}

		public void UnlockAllGameFeatures()
		{
			FeatureUnlockSystem.UnlockAllGameFeatures(true);
		}

		public void EnableAllWaypoints()
		{
			// Iterates every ZoneId value and marks each waypoint returned for that zone as both
			// activated and discovered.
			foreach(Seltalio.data.Zone.ZoneId zone in System.Enum.GetValues(typeof(Seltalio.data.Zone.ZoneId)))
			{
				System.Collections.Generic.List<Seltalio.data.WayPoint> waypoints = Seltalio.data.WayPointData.GetWaypointList(Seltalio.data.Zone.GetZoneInternalName(zone));
				foreach(Seltalio.data.WayPoint wayPoint in waypoints)
				{
					wayPoint.activated = true;
					wayPoint.discovered = true;
				}
			}
		}

		/// <summary>
		/// The profile is updated locally first; the cloud sync runs only when authenticated, and
		/// otherwise no notification is shown.
		/// </summary>
		public void SaveGame()
		{
			Seltalio.data.Hero.UpdateProfile();

			if(Seltalio.data.Cloud.isAuthenticated)
			{
				Seltalio.data.Cloud.Sync(Seltalio.data.Hero.playerProfile, delegate(bool profileChanged)
				{
					UIController.instance.CreateSimpleTextNotification("Synced player profile");
				}, delegate(string reason, bool updateNeeded)
				{
					UIController.instance.CreateSimpleTextNotification("Cannot sync player profile");
				});
			}
		}

		public void LevelUp()
		{
			UIController.instance.CloseAllPopups();
			Seltalio.data.GameController.gameStateManager.TryExplore(false);
			Seltalio.data.LootManager l = Seltalio.data.Hero.lootManager;
			System.Collections.Generic.List<Seltalio.data.Loot> loot = new System.Collections.Generic.List<Seltalio.data.Loot>();
			// Grants exactly the experience still missing for this level; with currentLevelTotalXp
			// 500 and xp 320, the loot holds 180 experience.
			loot.Add(new Seltalio.data.Loot(Seltalio.data.MaterialReward.Experience(Seltalio.data.Hero.currentLevelTotalXp - Seltalio.data.Hero.xp), Seltalio.data.Loot.Importance.Minor, Seltalio.data.Loot.Kind.Generic));
			l.LootItems(loot);
		}
	}
}
