using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Shows the three current missions (easy, hard, epic), each in a mission info module; a
	/// missing mission shows the module's placeholder. Closed with the close button.
	/// </summary>
	public class MissionPopup : UIPopup<MissionsBundle>
	{
		[SerializeField]
		private GameObject _shortMissionAnchor;

		[SerializeField]
		private GameObject _mediumMissionAnchor;

		[SerializeField]
		private GameObject _longMissionAnchor;

		private PaperBackgroundModule _bg;
		private MissionInfoModule _shortMission;
		private MissionInfoModule _mediumMission;
		private MissionInfoModule _longMission;
		private MissionsBundle _missions;

		protected override void SetupData(MissionsBundle payload)
		{
			_missions = payload;
		}

		public override void Open()
		{
			base.Open();

			LoadRequiredModules();

			// Shown instantly on an opening; later progress updates animate.
			_shortMission.SetMission(_missions != null ? _missions.shortMission : null, true);
			_mediumMission.SetMission(_missions != null ? _missions.mediumMission : null, true);
			_longMission.SetMission(_missions != null ? _missions.longMission : null, true);

			Hero.questManager.missionManager.onNewMission += ReceiveNewMission;
		}

		public override void Close()
		{
			Hero.questManager.missionManager.onNewMission -= ReceiveNewMission;
			base.Close();
		}

		// A mission rolled while the popup is open (a claim's replacement or the next tier's first
		// mission) shows in its tier's panel.
		private void ReceiveNewMission(Mission mission)
		{
			MissionInfoModule module = mission.missionDifficulty == Mission.Difficulty.Easy ? _shortMission : mission.missionDifficulty == Mission.Difficulty.Hard ? _mediumMission : _longMission;
			module.SetMission(mission);
		}

		private void LoadRequiredModules()
		{
			if (_bg != null)
			{
				return;
			}

			_bg = ModuleFactory.CreateModule<PaperBackgroundModule>(gameObject);
			_bg.SetCloseButtonCallback(Close);

			_shortMission = CreateMissionModule(_shortMissionAnchor, Mission.Difficulty.Easy);
			_mediumMission = CreateMissionModule(_mediumMissionAnchor, Mission.Difficulty.Hard);
			_longMission = CreateMissionModule(_longMissionAnchor, Mission.Difficulty.Epic);
		}

		private MissionInfoModule CreateMissionModule(GameObject anchor, Mission.Difficulty difficulty)
		{
			MissionInfoModule module = ModuleFactory.CreateModule<MissionInfoModule>(anchor != null ? anchor : gameObject);
			module.SetDifficulty(difficulty);
			return module;
		}
	}
}
