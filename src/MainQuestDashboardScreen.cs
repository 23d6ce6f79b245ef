/*
 * Lists the main quests in a searchable debug scroll view and, when a row's load button is
 * clicked, rebuilds game state up to that quest. Init builds a MainQuestDashAdaptor over the full
 * quest list and wires the search box. Each text change replaces the adaptor with one over the
 * matching quests. The adaptor wires every new row's button to ClickItem, passing the row's
 * MainQuestItemHelper as the listener parameter, and ClickItem reads the quest back from it.
 * ClickItem and UnlockAllPreviousFeatures both walk the quests that come before the chosen one in
 * QuestData.mainQuests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;

[DebugModuleAttribute("Main Quest Dash")]
public class MainQuestDashboardScreen : UIDebugScreen
{
	[SerializeField]
	UIInput _uiSearchInput;

	[SerializeField]
	ScrollView _scrollView;

	[SerializeField]
	private GameObject _mainQuestItemPrefab;

	private MainQuestDashAdaptor _adaptor;

	private readonly Relic.Piece[] _pieceOrder = {
	
		Relic.Piece.Torso, Relic.Piece.LeftLeg,Relic.Piece.RightLeg, Relic.Piece.LeftArm,Relic.Piece.RightArm,Relic.Piece.Weapon, Relic.Piece.Skull
	};

	public override void Init(object payload)
	{
		base.Init(payload);

		// The guard stops a second Init from adding another onChange delegate to the search box;
		// FilterList replaces _adaptor but never sets it back to null.
		if (_adaptor != null)
			return;

		_adaptor = new MainQuestDashAdaptor(QuestData.mainQuests, _mainQuestItemPrefab, this);
		_scrollView.SetAdapter(_adaptor);

		_uiSearchInput.onChange.Add(new EventDelegate(() => FilterList(_uiSearchInput.value)));
	}

	private void FilterList(string value)
	{
		// An empty search restores the full list. Otherwise both sides are lowercased, so typing
		// "Relic" keeps a quest titled "Find the relic".
		if (string.IsNullOrEmpty(value))
		{
		   
			_adaptor = new MainQuestDashAdaptor(QuestData.mainQuests, _mainQuestItemPrefab, this);
			_scrollView.SetAdapter(_adaptor);
			return;
		}

		var searchedQuests = QuestData.mainQuests.Where(quest => quest.title.ToLower().Contains(value.ToLower())).ToList();
		_adaptor = new MainQuestDashAdaptor(searchedQuests, _mainQuestItemPrefab, this);
		_scrollView.SetAdapter(_adaptor);
	}

	public void ClickItem(GameObject sender)
	{
		var helper = (MainQuestItemHelper) sender.GetComponent<UIEventListener>().parameter;
		if (helper != null)
		{

			var quest = (MainQuest) helper.quest;

			// Skeleton pieces are rebuilt from scratch: every guardian is cleared, and the first
			// guardian starts with the torso only.
			foreach (var guardian in GuardianData.datasource.guardians)
			{
				guardian.skeletonPieces.Clear();
			}
			GuardianData.datasource.guardians[0].skeletonPieces.Add(Relic.Piece.Torso);

			// relic holds the latest relic reward that no relic objective has followed yet. A
			// relic objective adds its piece to the matching guardian and clears relic. If the
			// quest is not in the list, LastIndexOf returns -1 and the loop runs zero times.
			Relic relic = null;
	
			var end = QuestData.mainQuests.LastIndexOf(quest);
			for (var i = 0; i < end; i++)
			{
				foreach (var objective in QuestData.mainQuests[i].questObjectives)
				{
					if (objective.ContainsReward<RelicReward>())
					{
						foreach (var reward in objective.rewards)
						{
							if (reward is RelicReward)
							{
								var relicReward = reward as RelicReward;
								relic = new Relic(relicReward.relicSkeletonId, relicReward.relicPiece);
							}
						}
					}
					else if (objective is RelicObjective)
					{
						var relicEventArgs = ((RelicObjective) objective).questEventArgs[0] as RelicQuestEventArgs;
						var guardian = GuardianData.datasource.Find(relicEventArgs.relic.skeletonId);
						guardian.skeletonPieces.Add(relicEventArgs.relic.piece);
						relic = null;
					}
				}
			}

			// A leftover relic goes into the hero's inventory; otherwise the inventory relic is
			// left unchanged.
			if (relic != null)
			{
				Hero.inventory.relic = relic;
			}

			// Inside the Inner Sanctum, each skeleton room's throne skeletons are reinitialised
			// after the pieces are rebuilt; entries with a null throne or controller are skipped.
			if (GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum)
			{
				var zones = GameController.world.currentZone.regions;
				foreach (var region in zones)
				{
					var skeletonRoom = (region as SkeletonRoom);
					if ( skeletonRoom != null)
					{
						foreach (var skeletonThroneController in skeletonRoom.skeletonThroneControllers )
						{
							if (skeletonThroneController != null && skeletonThroneController.skeletonController != null)
							{
								 skeletonThroneController.skeletonController.InitSkeleton(skeletonThroneController.skeletonId);
							}

						}
						  
					}
				}
			}
			
			Hero.questManager.SetMainQuest(quest);
			UnlockAllPreviousFeatures(quest);
			// The chapter is shown one-based: chapter 0, quest 3 reads "Loaded q #3 c #1".
			UIController.instance.CreateSimpleTextNotification(
				string.Format("Loaded q #{0} c #{1}", Hero.questManager.mainQuest.questNumber,
					Hero.questManager.mainQuest.chapter + 1),
				new[] {NotificationManager.Category.MainQuest});
			
			Hero.LoadProfile("saved_game");
			Hero.Restore(true);
		}
	}


	/// <summary>
	/// Clears both profile waypoint lists. Then, for each quest before mainQuest, it unlocks and
	/// marks used every game-feature reward, and sets each waypoint objective's waypoint to
	/// activated and discovered.
	/// </summary>
	private void UnlockAllPreviousFeatures(MainQuest mainQuest)
	{
		Hero.playerProfile.activatedWaypoints.Clear();
		Hero.playerProfile.discoveredWaypoints.Clear();

		int end = QuestData.mainQuests.LastIndexOf(mainQuest);

		for (int i = 0; i < end; i++)
		{
			MainQuest currenQuest = QuestData.mainQuests[i];
			foreach (var objective in currenQuest.questObjectives)
			{
				foreach (var reward in objective.rewards)
				{
					GameFeatureReward gameFeatureReward = reward as GameFeatureReward;
					if(gameFeatureReward != null)
					{
						FeatureUnlockSystem.UnlockFeature(gameFeatureReward.gameFeature.id, false);
						FeatureUnlockSystem.UseFeature(gameFeatureReward.gameFeature.id, false);
					}
				}

				WaypointObjective waypointObjective = objective as WaypointObjective;
				if (waypointObjective != null)
				{
					WaypointQuestEventArgs waypointQuestEventArgs =
						(waypointObjective.questEventArgs[0] as WaypointQuestEventArgs);
					WayPoint waypoint = WayPointData.FindWaypointByName(waypointQuestEventArgs.wayPoint.location.zoneId, waypointQuestEventArgs.wayPoint.name);

					waypoint.activated = true;
					waypoint.discovered = true;
				}
			}

		}
	}

	public class MainQuestDashAdaptor : ArrayAdapter<MainQuest>
	{
		public GameObject mainQuestItemPrefab;
		public MainQuestDashboardScreen screen;

		public MainQuestDashAdaptor(List<MainQuest> list, GameObject mainQuestPrefab, MainQuestDashboardScreen screen)
			: base(list)
		{
			mainQuestItemPrefab = mainQuestPrefab;
			this.screen = screen;
		}

		public override Container GetContainer(Container container, int dataIndex, bool isMeasurePass = false)
		{
			var scrollViewItem = container;
			var datum = GetItem(dataIndex);

			// Only a new container gets the click listener and the helper tag. A recycled
			// container keeps them and is only rebound to the new quest below.
			if (scrollViewItem == null)
			{
				scrollViewItem = new Container(mainQuestItemPrefab);
				var helper = scrollViewItem.model.GetComponent<MainQuestItemHelper>();
				var listenner = UIEventListener.Get(helper._loadButton);
				listenner.onClick = screen.ClickItem;
				listenner.parameter = helper;
				scrollViewItem.tag = helper;
			}

			var scrollViewItemHelper = (MainQuestItemHelper) scrollViewItem.tag;
			scrollViewItemHelper.quest = datum;

			// For example, chapter 2, quest 5 gives "Chapter #3 Quest#5".
			scrollViewItemHelper._info.text = "Chapter #" + (datum.chapter + 1) + " Quest#" + (datum.questNumber);
			scrollViewItemHelper._title.text = datum.title;
			
			// Rows alternate shades: odd indexes are dark gray and even ones light gray, so index
			// 0 is light.
			scrollViewItemHelper._backgroundSprite.color = dataIndex%2 != 0 ? scrollViewItemHelper.darkGray : scrollViewItemHelper.lightGray;

			return scrollViewItem;
		}
	}
}
