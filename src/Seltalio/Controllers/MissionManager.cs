/*
 * Keeps the player's three mission slots (easy, hard, epic), stored on the player profile, and
 * refills them from the mission pools. The constructor loads mission data, rolls a mission for
 * each empty slot and re-activates stored ones; later rolls happen on feature unlock, on claim and
 * on debug reload. A roll picks a random available mission whose zone, if any, is unlocked, clones
 * it, assigns a zone, activates it and raises onNewMission. Completion updates statistics and
 * shows a notification; Unload detaches the missions and the unlock handler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.Controllers
{
	public class MissionManager
	{
		// These are missions that we must introduce to the player at some point, no matter how much player progression goes into
		// filtering the mission pools.
		private const string FIRST_MISSION_EASY = "8a5b9c11-0ff0-412c-8f37-acfa2c1e7d51";
		private const string FIRST_MISSION_HARD = "4081924a-e963-45dc-b9bd-ed59c2628fc1";
		private const string FIRST_MISSION_EPIC = "6a7e2494-4169-44ba-b99e-d1c731055cb8";

		public event Action<Mission> onNewMission;

		public MissionManager()
		{
			// Must run first: every roll below reads the pools it fills.
			MissionData.Load();

			if (easyMission == null)
			{
				SelectNewMission(Mission.Difficulty.Easy);
			}
			else
			{
				// Stored missions get their difficulty re-stamped from the slot they sit in before
				// being activated.
				easyMission.missionDifficulty = Mission.Difficulty.Easy;
				Activate(easyMission);
			}

			if (hardMission == null)
			{
				SelectNewMission(Mission.Difficulty.Hard);
			}
			else
			{
				hardMission.missionDifficulty = Mission.Difficulty.Hard;
				Activate(hardMission);
			}

			if (epicMission == null)
			{
				SelectNewMission(Mission.Difficulty.Epic);
			}
			else
			{
				epicMission.missionDifficulty = Mission.Difficulty.Epic;
				Activate(epicMission);
			}

		    // Removed again in Unload; without that call this instance stays subscribed.
		    FeatureUnlockSystem.onFeatureUnlock += HandleFeatureUnlock;
		}

        /// <summary>
        /// Unsubscribes en- and inactive missions.
        /// </summary>
        public void Unload()
        {
            if (easyMission != null)
            {
                easyMission.Deactivate();
            }

            if (hardMission != null)
            {
                hardMission.Deactivate();
            }

            if (epicMission != null)
            {
                epicMission.Deactivate();
            }

            FeatureUnlockSystem.onFeatureUnlock -= HandleFeatureUnlock;
        }

        private void HandleFeatureUnlock(string featureTypeId) {
			// This is the same feature SelectNewMission requires, so all three slots get their
			// first roll the moment it unlocks; each tier still needs its own feature.
			if (featureTypeId == "3a99a9c2-7048-4e56-b4cf-7558417b01db") {
				SelectNewMission(Mission.Difficulty.Easy);
				SelectNewMission(Mission.Difficulty.Hard);
				SelectNewMission(Mission.Difficulty.Epic);
			}
		}

		public static string GetMapPoiForMission()
		{
			return "PoiMissionMap";
		}

		public Mission easyMission
		{
			get { return Hero.playerProfile.easyMission; }
			private set
			{
				// The outgoing mission is deactivated before replacement, so only the slot's
				// current mission stays active.
				if (Hero.playerProfile.easyMission != null)
				{
					Hero.playerProfile.easyMission.Deactivate();
				}

				Hero.playerProfile.easyMission = value;
			}
		}

		public Mission hardMission
		{
			get { return Hero.playerProfile.hardMission; }
			private set
			{
				if (Hero.playerProfile.hardMission != null)
				{
					Hero.playerProfile.hardMission.Deactivate();
				}

				Hero.playerProfile.hardMission = value;
			}
		}

		public Mission epicMission
		{
			get { return Hero.playerProfile.epicMission; }
			private set
			{
				if (Hero.playerProfile.epicMission != null)
				{
					Hero.playerProfile.epicMission.Deactivate();
				}

				Hero.playerProfile.epicMission = value;
			}
		}

		bool IsMissionZoneUnlocked(Zone.ZoneId zoneId) {
			// Each of the four mission zones is gated by its own feature; any other zone is logged
			// and treated as locked.
			switch (zoneId) {
				case Zone.ZoneId.Forest1:
					return FeatureUnlockSystem.IsGameFeatureUnlocked("1286c2dd-56c5-4ba9-8d6e-18935f8953d6");

				case Zone.ZoneId.Mountain1:
					return FeatureUnlockSystem.IsGameFeatureUnlocked("b5e32d06-e1fd-48a4-84e0-b4872dfa022a");

				case Zone.ZoneId.Swamp1:
					return FeatureUnlockSystem.IsGameFeatureUnlocked("5c9d9d44-49fb-4737-858e-5328c2df0a01");

				case Zone.ZoneId.OuterSanctum:
					return FeatureUnlockSystem.IsGameFeatureUnlocked("2c81ad74-c05d-4b08-8336-4bb1a8c6a1b7");

				default:
					Log.Error("Unexpected zone ID for missions: " + zoneId);
					return false;
			}
		}

		List<Zone.ZoneId> GetUnlockedZonesForMission(EnemyData.Tribe tribe, EnemyData.Difficulty difficulty, bool requireDungeonEntrance) {
			var zoneIds = new List<Zone.ZoneId>();
			// The result can be empty when no matching zone is unlocked; callers must handle that.
			foreach (var zone in GameController.world.GetZonesForDifficulty(tribe, difficulty, requireDungeonEntrance, true)) {
				if (IsMissionZoneUnlocked(zone.zoneId)) {
					zoneIds.Add(zone.zoneId);
				}
			}
			return zoneIds;
		}

		// Find the mission with the specified ID or null if none exists.
		Mission FindMissionWithID(Mission.Difficulty difficulty, string id) {
			List<Mission> missions = null;
			switch (difficulty) {
				case Mission.Difficulty.Easy:
					missions = MissionData.easyMissions;
					break;
				case Mission.Difficulty.Hard:
					missions = MissionData.hardMissions;
					break;
				case Mission.Difficulty.Epic:
					missions = MissionData.epicMissions;
					break;
			}

			return missions.Find(delegate(Mission mission) {
				// Matches on questId and returns the first hit.
				return (mission.questId == id);
			});
		}

		Mission RollMission(Mission.Difficulty difficulty, Mission currentMission, string featureId, string firstMissionID, List<Mission> pool) {
			Mission rolledMission = null;

			// Must have an unlocked category
			if (FeatureUnlockSystem.IsGameFeatureUnlocked(featureId)) { 
				// A highlighted tier feature marks the first visit: the highlight is consumed and
				// the fixed introductory mission is returned instead of a random one.
				if (FeatureUnlockSystem.IsGameFeatureHighlighted(featureId)) {
					FeatureUnlockSystem.UseFeature(featureId, true);
					rolledMission = FindMissionWithID(difficulty, firstMissionID);
				} else {
					// Find out if there is any missions in the pool where any of these indicators aren't true.
					var validPool = pool.FindAll((mission) => {
						var typeCount = GetUnlockedZonesForMission(mission.objective.tribe, difficulty.ToEnemyDifficulty(), mission.objective.location is DungeonLocation).Count;
						// A mission qualifies if it is available and has an unlocked zone, is not
						// location dependent, or may progress anywhere.
						return (typeCount > 0 || !mission.objective.isLocationDependent || mission.objective.location.allowMissionProgressAnywhere) && mission.IsAvailable();
					});

					if (validPool.Count > 0) {
						// Find a new mission while avoiding the previous one.
						do {
							rolledMission = validPool.GetRandomElement();
						} while (currentMission != null && validPool.Count > 1 && rolledMission.questId == currentMission.questId);
					}
				}
			} 
			
			if (rolledMission != null) {
				// The pool entry is cloned so the shared template is never changed by play.
				rolledMission = rolledMission.Clone();
				rolledMission.missionDifficulty = difficulty;
			}
			// Null when the tier is locked or no mission qualifies.
			return rolledMission;
		}

		private void SelectNewMission(Mission.Difficulty missionDifficulty)
		{
			if (!FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db")) {
				return;
			}

			Mission mission = null;

			switch (missionDifficulty)
			{
				case Mission.Difficulty.Easy:
					mission = RollMission(Mission.Difficulty.Easy, easyMission, "7994f18d-34a1-414c-bc46-a42b40cdbc62", FIRST_MISSION_EASY, MissionData.easyMissions);
					// Assigned even when null, which clears the slot and deactivates the previous
					// mission.
					easyMission = mission;
					break;
				case Mission.Difficulty.Hard:
					mission = RollMission(Mission.Difficulty.Hard, hardMission, "fe84f28a-371e-483e-adac-54a51b8b690c", FIRST_MISSION_HARD, MissionData.hardMissions);
					hardMission = mission;
					break;
				case Mission.Difficulty.Epic:
					mission = RollMission(Mission.Difficulty.Epic, epicMission, "98eaeb9b-568a-4bec-b5e8-569041ccf8cd", FIRST_MISSION_EPIC, MissionData.epicMissions);
					epicMission = mission;
					break;
				default:
					throw new ArgumentOutOfRangeException("missionDifficulty");
			}

			if (mission != null)
			{
				// Zone is set before activation so the mission starts tied to its zone.
				InitMissionWithZone(mission);

				Activate(mission);
				onNewMission.SafeInvoke(mission);
			}
		}

		public void LoadMission(Mission mission, Mission.Difficulty missionDifficulty)
		{
			var cloneMission = ObjectCopier.Clone(mission);
			switch (missionDifficulty)
			{
				case Mission.Difficulty.Easy:
					this.easyMission = cloneMission;
					easyMission.missionDifficulty = Mission.Difficulty.Easy;
					break;

				case Mission.Difficulty.Hard:
					this.hardMission = cloneMission;
					hardMission.missionDifficulty = Mission.Difficulty.Hard;
					break;

				case Mission.Difficulty.Epic:
					this.epicMission = cloneMission;
					epicMission.missionDifficulty = Mission.Difficulty.Epic;
					break;
			}

			// The slot assignment above runs even for a null result, but setup and the
			// notification only run for a real mission.
			if (cloneMission != null)
			{
				InitMissionWithZone(cloneMission);
				Activate(cloneMission);

				onNewMission.SafeInvoke(cloneMission);

				// Notification has no click action and uses the mission location as subtitle.
				UIController.instance.CreateMissionNotification(new[]
				{NotificationManager.Category.MissionComplete}, 
				clickAction:null, 
				mainTitle:"Loaded mission: "+cloneMission.title, 
				subTitle:cloneMission.location,
				iconSprite: SpriteID.None);
			}
		}

		private void InitMissionWithZone(Mission mission)
		{
			if (mission.objective.isLocationDependent)
			{
				if (mission.objective.location.allowMissionProgressAnywhere)
				{
					// Anywhere-progress missions skip zone selection; otherwise a random unlocked
					// zone is picked, and missions without location use None.
					mission.Init(Zone.ZoneId.Anywhere);
				}
				else
				{
					mission.Init(GetUnlockedZonesForMission(mission.objective.tribe, mission.missionDifficulty.ToEnemyDifficulty(), mission.objective.location is DungeonLocation).GetRandomElement());
				}
			}
			else
			{
				mission.Init(Zone.ZoneId.None);
			}
		}

		private void Activate(Mission mission)
		{
			// Handler goes on before Activate so a completion during activation is still received.
			mission.completed += ReceiveMissionComplete;
			mission.Activate();
		}

		void ReceiveMissionComplete(Quest quest) {
			var missionIconSpriteId = SpriteID.None;
			// The cast mission may be of any difficulty; it picks the icon and the counter to
			// bump, and None leaves both untouched.
			var epicMission = (Mission)quest;
			switch (epicMission.missionDifficulty) {
				case Mission.Difficulty.None:
					break;
				case Mission.Difficulty.Easy:
					missionIconSpriteId = SpriteID.HighResAtlas_icon_easy_mission;
					StatisticsDataPoints.Statistics.MissionsCompleted.stat_easy++;
					break;
				case Mission.Difficulty.Hard:
					missionIconSpriteId = SpriteID.HighResAtlas_icon_hard_mission;
					StatisticsDataPoints.Statistics.MissionsCompleted.stat_hard++;
					break;
				case Mission.Difficulty.Epic:
					missionIconSpriteId = SpriteID.HighResAtlas_icon_epic_mission;
					StatisticsDataPoints.Statistics.MissionsCompleted.stat_epic++;
					break;
			}

			// Detached so a repeated completion does not count twice.
			quest.completed -= ReceiveMissionComplete;

			GameEventManager.FireGameEvent(GameEventType.MissionComplete);

			// Clicking the notification opens the popup with all three slots.
			UIController.instance.CreateMissionNotification(new[]
			{NotificationManager.Category.MissionComplete}, 
				ShowMissionPopup, 
				Strings.MISSION_COMPLETE,
				Strings.MISSION_COMPLETE_Subtitle,
				missionIconSpriteId);
		}

		public void Claim(Mission mission, Action finishAction = null)
		{
			// Loot is granted before the slot is replaced, while the claimed mission is still
			// intact.
			Hero.lootManager.LootItems(mission.loot, finishAction);
			
			// Slots are compared by reference, so only the exact stored instance matches.
			if (mission == easyMission) {
				SelectNewMission(Mission.Difficulty.Easy);

				// The first easy claim unlocks the hard tier and fills its slot; the first hard
				// claim does the same for epic.
				if (!FeatureUnlockSystem.IsGameFeatureUnlocked("fe84f28a-371e-483e-adac-54a51b8b690c")) {
					FeatureUnlockSystem.UnlockFeature("fe84f28a-371e-483e-adac-54a51b8b690c", true);
					SelectNewMission(Mission.Difficulty.Hard);
				}
			} else if (mission == hardMission) {
				SelectNewMission(Mission.Difficulty.Hard);

				if (!FeatureUnlockSystem.IsGameFeatureUnlocked("98eaeb9b-568a-4bec-b5e8-569041ccf8cd")) {
					FeatureUnlockSystem.UnlockFeature("98eaeb9b-568a-4bec-b5e8-569041ccf8cd", true);
					SelectNewMission(Mission.Difficulty.Epic);
				}
			} else if (mission == epicMission) {
				SelectNewMission(Mission.Difficulty.Epic);
			} else {
				Log.Error("Mission with unknown category claimed");
			}

			// Saves after rerolls so the new slots persist.
			Hero.AutosaveProfile();
		}

		public void DebugLoadMissions()
		{
			// Rerolls every tier whose feature is unlocked, still subject to the gate in
			// SelectNewMission.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("7994f18d-34a1-414c-bc46-a42b40cdbc62")) {
				SelectNewMission(Mission.Difficulty.Easy);
			}
			
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("fe84f28a-371e-483e-adac-54a51b8b690c")) {
				SelectNewMission(Mission.Difficulty.Hard);
			}
			
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("98eaeb9b-568a-4bec-b5e8-569041ccf8cd")) {
				SelectNewMission(Mission.Difficulty.Epic);
			}
		}

		private void ShowMissionPopup() {
			// Easy, hard and epic map onto short, medium and long.
			var missions = new MissionsBundle {
				shortMission = easyMission,
				mediumMission = hardMission,
				longMission = epicMission
			};
			UIController.instance.CreateMissionPopup(missions);
		}
	}
}
