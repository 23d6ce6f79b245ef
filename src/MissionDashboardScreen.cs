/*
 * Shows the missions of one difficulty tier at a time in a searchable debug scroll view, and lets
 * a row's button load that mission into the mission manager. _curentMissionDifiiculty records the
 * selected tier: Show and the three Load methods set it, and UnlockMissions and FilterList read it
 * to pick that tier's flag and list. A tier's list appears only when a shared feature flag and the
 * tier's own flag are both unlocked; otherwise the unlock button appears with a tier label. The
 * nested adaptor builds the rows, marks any mission held in the easy, hard or epic slot as Loaded,
 * and routes row clicks back to ClickItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using UnityEngine;

using Seltalio.UI;

[DebugModuleAttribute("Missions dash")]
public class MissionDashboardScreen : UIDebugScreen
{
	[SerializeField] private ScrollView _scrollView;

	[SerializeField] private GameObject _missionItemPrefab;

	[SerializeField] private UIInput _searchBoxInput;

	[SerializeField] private UISprite _difficultySprite;

	[SerializeField] private UISprite _easyButtonBackGround;
	[SerializeField] private UISprite _hardButtonBackGround;
	[SerializeField] private UISprite _epicButtonBackGround;

	[SerializeField] private GameObject _unlockMissionsButton;
	[SerializeField] private UILabel _unlockMissionsButtonLabel;
	
	[SerializeField] private GameObject _scrollViewCollider;

	/// <summary>
	/// Replaced on every tier switch and search.
	/// </summary>
	private MissionDashAdaptor _adaptor;

	/// <summary>
	/// The current tab. It changes even while the tier is still locked, so UnlockMissions unlocks
	/// the tab being viewed.
	/// </summary>
	private Mission.Difficulty _curentMissionDifiiculty = Mission.Difficulty.Easy;

   

	/// <summary>
	/// Show always opens on the Easy tab, whichever difficulty was picked before.
	/// </summary>
	public override void Show(object payload)
	{
		base.Show(payload);
		_curentMissionDifiiculty = Mission.Difficulty.Easy;
		_adaptor = new MissionDashAdaptor(MissionData.easyMissions, _missionItemPrefab, this);

		_easyButtonBackGround.color = Color.grey;
		_hardButtonBackGround.color = Color.white;
		_epicButtonBackGround.color = Color.white;

		Sprites.SelectSprite(_difficultySprite, SpriteID.HighResAtlas_icon_easy_mission);

		// Show checks only the shared flag, not the Easy flag that LoadEasyMisssions also
		// requires. When that flag is locked, Show offers the Easy unlock button and disables the
		// scroll collider.
		if (FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db") == true)
		{
			_scrollView.gameObject.SetActive(true);
			_scrollView.SetAdapter(_adaptor);
			_unlockMissionsButton.SetActive(false);
			_scrollViewCollider.SetActive(true);

		
		}
		else
		{
			_unlockMissionsButton.SetActive(true);
			_unlockMissionsButtonLabel.text = "Unlock Easy Missions";
			_scrollViewCollider.SetActive(false);
		}
    
		
	}

	public void UnlockMissions()
	{
		// The first flag is the shared one every Load method checks, so it is unlocked before the
		// switch. Each tier case then unlocks its own flag and reloads that tier's list. None
		// unlocks no tier, and a value outside the enum throws.
		FeatureUnlockSystem.UnlockFeature("3a99a9c2-7048-4e56-b4cf-7558417b01db", true);
		FeatureUnlockSystem.UnlockFeature("2c81ad74-c05d-4b08-8336-4bb1a8c6a1b7", true);
		switch (_curentMissionDifiiculty)
		{
				case Mission.Difficulty.None :
					break;
				
				case Mission.Difficulty.Easy :
					FeatureUnlockSystem.UnlockFeature("7994f18d-34a1-414c-bc46-a42b40cdbc62", true);
					LoadEasyMisssions();
					break;
				
				case Mission.Difficulty.Hard :
					FeatureUnlockSystem.UnlockFeature("fe84f28a-371e-483e-adac-54a51b8b690c", true);
					LoadHardMissions();
					break;
				
				case Mission.Difficulty.Epic :
					FeatureUnlockSystem.UnlockFeature("98eaeb9b-568a-4bec-b5e8-569041ccf8cd", true);
					LoadEpicMissions();
					break;
				
				default :
					throw new ArgumentOutOfRangeException();
		}

		// After the tier is unlocked, the mission manager reloads its missions, the list and its
		// collider are shown, and three further feature flags are unlocked.
		Hero.questManager.missionManager.DebugLoadMissions();

		_unlockMissionsButton.SetActive(false);
		_scrollViewCollider.SetActive(true);

		_scrollView.gameObject.SetActive(true);
		
		
		FeatureUnlockSystem.UnlockFeature("1286c2dd-56c5-4ba9-8d6e-18935f8953d6", true);
		FeatureUnlockSystem.UnlockFeature("b5e32d06-e1fd-48a4-84e0-b4872dfa022a", true);
		FeatureUnlockSystem.UnlockFeature("5c9d9d44-49fb-4737-858e-5328c2df0a01", true);
	}
	
	/// <summary>
	/// The three Load methods differ only in their list, flag, label and sprite, and in which tab
	/// is grey: the selected tab is grey and the others are white.
	/// </summary>
	public void LoadEasyMisssions()
	{
		if(FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db") == true && FeatureUnlockSystem.IsGameFeatureUnlocked("7994f18d-34a1-414c-bc46-a42b40cdbc62") == true)
		{
			_scrollView.gameObject.SetActive(true);
			
			_adaptor = new MissionDashAdaptor(MissionData.easyMissions, _missionItemPrefab, this);
			_scrollView.SetAdapter(_adaptor);
			_scrollViewCollider.SetActive(true);
			_unlockMissionsButton.SetActive(false);
		}
		else
		{
			_scrollView.gameObject.SetActive(false);
			_unlockMissionsButton.SetActive(true);
			_scrollViewCollider.SetActive(false);
			_unlockMissionsButtonLabel.text = "Unlock Easy Missions";
		}
		
		_curentMissionDifiiculty = Mission.Difficulty.Easy;
		_easyButtonBackGround.color = Color.grey;
		_hardButtonBackGround.color = Color.white;
		_epicButtonBackGround.color = Color.white;

		Sprites.SelectSprite(_difficultySprite, SpriteID.HighResAtlas_icon_easy_mission);
	}

	public void LoadHardMissions()
	{
		if (FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db") == true && FeatureUnlockSystem.IsGameFeatureUnlocked("fe84f28a-371e-483e-adac-54a51b8b690c") == true)
		{
			_scrollView.gameObject.SetActive(true);
			_adaptor = new MissionDashAdaptor(MissionData.hardMissions, _missionItemPrefab, this);

			_scrollView.SetAdapter(_adaptor);
			_scrollViewCollider.SetActive(true);
			_unlockMissionsButton.SetActive(false);
		}
		else
		{
			_scrollView.gameObject.SetActive(false);
			_unlockMissionsButton.SetActive(true);
			_scrollViewCollider.SetActive(false);
			_unlockMissionsButtonLabel.text = "Unlock Hard Missions";
		}
		
		_curentMissionDifiiculty = Mission.Difficulty.Hard;
		_easyButtonBackGround.color = Color.white;
		_hardButtonBackGround.color = Color.grey;
		_epicButtonBackGround.color = Color.white;

		Sprites.SelectSprite(_difficultySprite, SpriteID.HighResAtlas_icon_hard_mission);
	}

	public void LoadEpicMissions()
	{
		if (FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db") == true && FeatureUnlockSystem.IsGameFeatureUnlocked("98eaeb9b-568a-4bec-b5e8-569041ccf8cd") == true)
		{
			_scrollView.gameObject.SetActive(true);
			_adaptor = new MissionDashAdaptor(MissionData.epicMissions, _missionItemPrefab, this);

			_scrollView.SetAdapter(_adaptor);
			_scrollViewCollider.SetActive(true);
			_unlockMissionsButton.SetActive(false);
		}
		else
		{
			_scrollView.gameObject.SetActive(false);
			_unlockMissionsButton.SetActive(true);
			_scrollViewCollider.SetActive(false);
			_unlockMissionsButtonLabel.text = "Unlock Epic Missions";
		}

		_curentMissionDifiiculty = Mission.Difficulty.Epic;
		_easyButtonBackGround.color = Color.white;
		_hardButtonBackGround.color = Color.white;
		_epicButtonBackGround.color = Color.grey;

		Sprites.SelectSprite(_difficultySprite, SpriteID.HighResAtlas_icon_epic_mission);
	}

	public void OnChangeInput()
	{
		FilterList(_searchBoxInput.value);
	}

	/// <summary>
	/// Starts from a copy of the current tier's list; with Difficulty.None no case matches and the
	/// list stays empty. Title matching ignores case, and an empty search string keeps every
	/// mission, because any string contains the empty string.
	/// </summary>
	private void FilterList(string searchStr)
	{
		var missions = new List<Mission>();

		switch (_curentMissionDifiiculty)
		{
			case Mission.Difficulty.Easy:
				missions = new List<Mission>(MissionData.easyMissions);
				break;

			case Mission.Difficulty.Hard:
				missions = new List<Mission>(MissionData.hardMissions);
				break;

			case Mission.Difficulty.Epic:
				missions = new List<Mission>(MissionData.epicMissions);
				break;
		}

		var searchedQuests = missions.Where(mission => mission.title.ToLower().Contains(searchStr.ToLower())).ToList();
		_adaptor = new MissionDashAdaptor(searchedQuests, _missionItemPrefab, this);
		_scrollView.SetAdapter(_adaptor);
	}

	/// <summary>
	/// Private, but the nested adaptor can still pass it as a delegate, because a nested class can
	/// access its enclosing class's private members. The row helper type is shared with the main
	/// quest dashboard, so its quest is cast to Mission.
	/// </summary>
	private void ClickItem(GameObject sender)
	{
		
		var helper = (MainQuestItemHelper) sender.GetComponent<UIEventListener>().parameter;
		if (helper != null)
		{
			// The clicked row shows red "Loaded" only if the mission now sits in one of the three
			// slots. Other rows are not touched here.
			Hero.questManager.missionManager.LoadMission((Mission) helper.quest, _curentMissionDifiiculty);

			var easyMission = Hero.questManager.missionManager.easyMission;
			var hardMission = Hero.questManager.missionManager.hardMission;
			var epicMission = Hero.questManager.missionManager.epicMission;
			bool isLoaded = (easyMission != null && easyMission.questId.Equals(helper.quest.questId)) || (hardMission != null && hardMission.questId.Equals(helper.quest.questId)) ||
			                (epicMission != null && epicMission.questId.Equals(helper.quest.questId));

			helper.buttonSprite.color = isLoaded == true ? Color.red : Color.white;
			helper.buttonLoadLabel.text = isLoaded == true ? "Loaded" : "Load";
			
			// Records the first visible row's index and how far its top sits from the panel's y
			// position. It then selects that index at that offset, so the view stays where it was.
			Container first = _scrollView.GetFirstVisibleContainerOnScreen();
			if (first != null)
			{
				int firstVisibleItemIndex = first.dataIndex;
				float offset = first.top - _scrollView.rootPanel.transform.localPosition.y;
				if (_adaptor != null)
				{
					_scrollView.SetSelectionFromTop(firstVisibleItemIndex, offset);
				}
			}
		
		}
	}

	public class MissionDashAdaptor : ArrayAdapter<Mission>
	{
		public GameObject mainQuestItemPrefab;
		public MissionDashboardScreen screen;

		public MissionDashAdaptor(List<Mission> list, GameObject mainQuestPrefab, MissionDashboardScreen screen)
			: base(list)
		{
			mainQuestItemPrefab = mainQuestPrefab;
			this.screen = screen;
		}

		public override Container GetContainer(Container container, int dataIndex, bool isMeasurePass = false)
		{
			var scrollViewItem = container;
			var datum = GetItem(dataIndex);

			if (scrollViewItem == null)
			{
				// Only new containers get the listener and the helper tag; recycled ones are just
				// rebound below.
				scrollViewItem = new Container(mainQuestItemPrefab);
				var helper = scrollViewItem.model.GetComponent<MainQuestItemHelper>();
				var listenner = UIEventListener.Get(helper._loadButton);
				listenner.onClick = screen.ClickItem;
				listenner.parameter = helper;
				scrollViewItem.tag = helper;
			}

			var scrollViewItemHelper = (MainQuestItemHelper)scrollViewItem.tag;

			scrollViewItemHelper.quest = datum;

			// A mission counts as loaded when its questId equals the questId of the mission in any
			// of the three slots. Null slots are skipped.
			bool isLoaded = false;
			var easyMission = Hero.questManager.missionManager.easyMission;
			var hardMission = Hero.questManager.missionManager.hardMission;
			var epicMission = Hero.questManager.missionManager.epicMission;
			if (easyMission != null && easyMission.questId.Equals(datum.questId))
			{
				isLoaded = true;
			}

			if (hardMission != null && hardMission.questId.Equals(datum.questId))
			{
				isLoaded = true;
			}

			if (epicMission != null && epicMission.questId.Equals(datum.questId))
			{
				isLoaded = true;
			}

			scrollViewItemHelper.buttonSprite.color = isLoaded == true ? Color.red : Color.white;
			scrollViewItemHelper.buttonLoadLabel.text = isLoaded == true ? "Loaded" : "Load";

			// Enemy missions append the enemy type from the first event argument, so the label
			// reads the title, a space, then the type.
			string info = datum.title;
			if (datum.objective is EnemyObjective)
			{
				EnemyQuestEventArgs enemyQuestEventArgs = (EnemyQuestEventArgs)datum.objective.questEventArgs[0];
				info += " " + enemyQuestEventArgs.enemy.type;
			}

			scrollViewItemHelper._info.text = info;

			// The title label shows location info instead of the title: "Anywhere" when progress
			// is allowed anywhere, "Random area" otherwise, and empty for missions that do not
			// depend on location.
			if (datum.objective.isLocationDependent)
			{
				scrollViewItemHelper._title.text = datum.objective.location.allowMissionProgressAnywhere == true ? "Anywhere" : "Random area";
			}
			else
			{
				scrollViewItemHelper._title.text = string.Empty;
			}

			// Odd indexes are dark gray and even ones light gray.
			scrollViewItemHelper._backgroundSprite.color =dataIndex % 2 != 0 ? scrollViewItemHelper.darkGray : scrollViewItemHelper.lightGray;

			return scrollViewItem;
		}
	}
}
