/*
 * Confirms entering or leaving a dungeon from the payload's entrance and travel type. SetupData
 * fills the name, size icons, background and title, and for entry it also shows the quest and
 * mission markers. Accept closes with Accepted and, on exit, leaves the dungeon itself, while on
 * entry the travel is left to whoever reads the result.
 */
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
	public class DungeonPopup : UIPopup<DungeonPopup.Payload>
	{
		[SerializeField]
		private UnityEngine.Color	_activeColor	= Color.white;

		[SerializeField]
		private UnityEngine.Color	_inactiveColor	= Color.white;

		[SerializeField]
		private UILabel				_acceptButtonLabel = null;
		
		private LeatherBackgroundModule _bg;

		[SerializeField]
		private VerticalLayout		_infoLayout = null;

		[SerializeField]
		private UnityEngine.GameObject	_leaveMessage = null;

		[SerializeField]
		private UISprite			_locationBackground	= null;

		[SerializeField]
		private UnityEngine.GameObject	_mainQuestGroup = null;

		[SerializeField]
		private UISprite				_mainQuestIcon = null;

		[SerializeField]
		private UnityEngine.GameObject	_missionGroup = null;

		/// <summary>
		/// Kept so Accept can check the travel type after SetupData has run.
		/// </summary>
		private DungeonPopup.Payload _payload;
		
		[SerializeField]
		private UISprite[]			_sizeIcons = null;

		[SerializeField]
		private UILabel				_sizeLabel = null;

		[SerializeField]
		private UILabel				_title = null;

		protected override void SetupData(DungeonPopup.Payload payload)
		{
			_payload = payload;
			DungeonData.DungeonSize size = _payload.entrance.GetDungeonSize();

			_sizeLabel.text = _payload.entrance.GetDungeonName();
			// Icons fill by size: Small colours only the first, Medium the first two, Large all
			// three; the array needs at least three entries.
			_sizeIcons[0].color = _activeColor;
			_sizeIcons[1].color = (size == DungeonData.DungeonSize.Medium || size == DungeonData.DungeonSize.Large) ? _activeColor 
					: _inactiveColor;
			_sizeIcons[2].color = (size == DungeonData.DungeonSize.Large) ? _activeColor : _inactiveColor;
			Sprites.SelectSprite(_locationBackground, _payload.entrance.GetLocationSprite());

			if(_payload.travelType == Payload.TravelType.ExitDungeon)
			{
				StringDB.SetText(_title, Strings.UI.DungeonPopup_Title_Leave, _payload.entrance.GetShortName());

				_mainQuestGroup.SetActive(false);
				_missionGroup.SetActive(false);
				_leaveMessage.SetActive(true);
				// Leaving hides the quest and mission groups, so only the leave message and the
				// leave button text remain.
				StringDB.SetText(_acceptButtonLabel, Strings.UI.DungeonPopup_leaveButton);
			}
			else
			{
				StringDB.SetText(_acceptButtonLabel, Strings.UI.DungeonPopup_enterButton);
				StringDB.SetText(_title, Strings.UI.DungeonPopup_Title_Enter, _payload.entrance.GetShortName());

				bool hasRelicQuest = Hero.HasRelicQuest(_payload.entrance);
				_mainQuestGroup.SetActive(hasRelicQuest);

				if(hasRelicQuest)
				{
					Sprites.SelectSprite(_mainQuestIcon, Hero.questManager.mainQuest.mapIcon);
					// Resized to the sprite's native size because quest icons can differ in size.
					_mainQuestIcon.MakePixelPerfect();
				}

				_missionGroup.SetActive(Hero.HasMission(_payload.entrance));
				_leaveMessage.SetActive(false);
			}
			
			// Aligned last so the layout sees which groups are active.
			_infoLayout.Align(false);
		}

		[UsedImplicitly]
		public void Accept()
		{
			// The result is set before the exit begins, so the callback sees Accepted even though
			// BeginExitDungeon then closes all popups.
			CloseWithResult(UIPopupI.Result.Accepted);

			if(_payload.travelType == Payload.TravelType.ExitDungeon)
			{
				BeginExitDungeon();
			}
		}

		private void Dismiss()
		{
			CloseWithResult(UIPopupI.Result.Dismissed);
		}

		private void BeginExitDungeon()
		{
			// The UI is reset to ExploreScreen and the hero stopped before the zone leaves the
			// dungeon and the area scene loads through an empty scene first.
			UIController.instance.CloseAllPopups();
			UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

			GameInterface.StopHero();
			GameController.world.currentZone.ExitDungeon();
			SceneLoader.LoadScene(GameController.world.currentZone.areaName, SceneLoadMode.LOAD_EMPTY_FIRST);
		}
		
		public override void Open()
		{
			base.Open();
			
			LoadRequiredModules();
			
			UIAudio.Play("UI_EnterDungeonPromt");
		}

		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			if(_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				// Close is used here rather than Dismiss, so the close button sets no Dismissed
				// result.
				_bg.SetCloseButtonCallback(Close);
			}
		}

		public struct Payload
		{
			public DungeonEntrance	entrance;
			/// <summary>
			/// A default Payload has TravelType.EnterDungeon, the enum's zero value.
			/// </summary>
			public TravelType travelType;

			public enum TravelType
			{
				EnterDungeon,
				ExitDungeon
			}
		}
	}
}
