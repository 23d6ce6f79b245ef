/*
 * Runs the exploration HUD: the life bar, the level label and level-up reward button, the potion
 * slots, the menu buttons with their highlight, locked and breadcrumb states, and the compass
 * markers. Init builds the compass module and its overlays and hooks long-lived handlers, while
 * Show and Hide add and remove the handlers that apply to one visit and refresh the visuals.
 * Feature unlocks go through HandleFeatureUnlock, which can hold some ids in
 * _temporaryLockedBreadcrumbs until their announcement starts fading.
 * RefreshUIBasedOnFeatureUnlock, RefreshHighlights and RefreshBreadcrumbs then recompute button
 * state from FeatureUnlockSystem and Hero. Compass markers are rebuilt one frame late by a
 * coroutine on StaticUpdater, and heal pickups are queued so the life bar eases toward each new
 * value in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using Seltalio.data.strings;
using Seltalio.UI.Map;
using DorteVan;
using UnityEngine;
using UnityEngine.SceneManagement;
using Seltalio.Common.Timer;

namespace Seltalio.UI
{
	public class ExploreScreen : UIScreen
	{
		/// <summary>
		/// Seconds the life bar takes to cross its whole 0..1 range. AnimatePlayerLife moves
		/// Time.deltaTime divided by this per frame, so going from 0.25 to 0.75 takes half a
		/// second.
		/// </summary>
		private const float HEALTH_FULL_CHANGE_DURATION = 1f;

		private AnnouncementModule _announcementModule;
		private DebugBalanceModule _balanceModule;
		private bool _balanceShown;
		
		[SerializeField] private GameObject _codexBreadcrumb;
		[SerializeField] private TweenAlpha _codexBreadcrumbAlphaTween;
		[SerializeField] private TweenScale _codexBreadcrumbScaleTween;
		private bool _codexBreadcrumbVisible;
		[SerializeField] private UISprite _codexButtonLockedSprite;
		[SerializeField] private UIWidget[] _codexHighlightWidgets;
		
		[SerializeField] private GameObject _collectLevelUpLeftGO;
		/// <summary>
		/// Static, so a lock set through LockGameEventTypeBreadcrumb applies to every ExploreScreen
		/// instance and outlives Init. ShouldShowBreadcrumb(GameEventType) reports false for any
		/// type listed here, even when events are pending.
		/// </summary>
		private static List<GameEventType> _lockedGameEventBreadcrumbs = new List<GameEventType>();
		
		[SerializeField] private GameObject _compassDemon;
		[SerializeField] private GameObject _compassDungeonEntrance;
		
		[SerializeField] private UILabel _currentZoneDungeonLabel;
		
		[SerializeField] private GameObject _debugOpener;
		[SerializeField] private UILabel _debugOpenerLabel;

		private bool _flashedJournalButton;
		private bool _flashedMapButton;
		private bool _flashedPotionButton;
		private FullScreenFXModule _fullScreenFxModule;
		
		[SerializeField] private GameObject _healAnchor;
		
		[SerializeField] private GameObject _journalBreadcrumb;
		[SerializeField] private TweenAlpha _journalBreadcrumbAlphaTween;
		[SerializeField] private TweenScale _journalBreadcrumbScaleTween;
		private bool _journalBreadcrumbVisible;
		[SerializeField] private UISprite _journalButtonLockedSprite;
		[SerializeField] private UIWidget _journalFlash;
		[SerializeField] private UIWidget[] _journalHighlightWidgets;
		
		[SerializeField] private UILabel _levelLabel;
		[SerializeField] private TweenScale _levelUpBulge;
		[SerializeField] private TweenAlpha _levelUpFlash;
		
		[SerializeField] private GameObject _mapBreadcrumb;
		[SerializeField] private TweenAlpha _mapBreadcrumbAlphaTween;
		[SerializeField] private TweenScale _mapBreadcrumbScaleTween;
		private bool _mapBreadcrumbVisible;
		[SerializeField] private GameObject _mapButton;
		[SerializeField] private UISprite _mapButtonLockedSprite;
		[SerializeField] private UIWidget _mapFlash;
		[SerializeField] private UIWidget[] _mapHighlightWidgets;
		
		[SerializeField] private UISlider _playerLifeBar;
		[SerializeField] private GameObject _playerMenuButton;
		
		/// <summary>
		/// Init replaces this with the tweens from CreatePotionGlowTweens. Index i lines up with
		/// _potionSlotGlows[i], _potionSlots[i] and Hero.potionManager.potions[i] in
		/// RefreshPotions.
		/// </summary>
		private Tween[] _potionGlowTweens = new Tween[3];

		[SerializeField] private GameObject _potionButton;
		[SerializeField] private UISprite _potionButtonLockedSprite;
		[SerializeField] private UIWidget _potionFlash;
		[SerializeField] private UIWidget[] _potionHighlightWidgets;
		[SerializeField] private UISprite[] _potionSlotGlows;
		[SerializeField] private UISprite[] _potionSlots;

		[SerializeField] private GameObject _questHubButton;
		private bool _showedTravelTutorial;
		private bool _showingMapButtonTutorial;
		/// <summary>
		/// Feature ids whose buttons stay hidden or locked and whose breadcrumbs stay off while
		/// their unlock announcement plays. HandleFeatureUnlock adds them, and the announcement's
		/// pre-fade-out callback removes them.
		/// </summary>
		private List<string> _temporaryLockedBreadcrumbs = new List<string>();
		private CompassModule _compassModule;

		/// <summary>
		/// Heal pickups waiting to be shown. Together with _readyForHealthPickup, this lets only
		/// one pickup play its display phase at a time.
		/// </summary>
		private KQueue<QuickLootModule> _hpPickupQueue = new KQueue<QuickLootModule>();
		private bool _readyForHealthPickup = true;
		/// <summary>
		/// Fraction of max life that AnimatePlayerLife eases the bar toward every frame.
		/// </summary>
		private float _targetLifeBar = 1f;

		private EnemyCompassOverlay _enemyOverlay;
		private ChestCompassOverlay _chestOverlay;
		private DungeonCompassOverlay _dungeonOverlay;
		private BaseCompassOverlay _compassOverlay;
		private PortalCompassOverlay _portalOverlay;
		private RiftCompassOverlay _riftOverlay;
		private DestructibleCompassOverlay _destructibleOverlay;
		private WaypointCompassOverlay _waypointOverlay;
		private ThroneCompassOverlay _throneOverlay;

		/// <summary>
		/// Raised by UnlockGameEventTypeBreadcrumb with the type that was unlocked. Every
		/// initialised screen hooks its RefreshBreadcrumbs here.
		/// </summary>
		private static event Action<GameEventType> _gameEventTypeUnlocked;
		/// <summary>
		/// Hide invokes this with true and then drops every subscriber, so a handler added here
		/// runs at most once, at the next Hide.
		/// </summary>
		public static event Action<bool> levelUpCelebrationEvent;

		public override void Init(object preparePayload = null)
		{
			base.Init(preparePayload);
			
			// Both modules are created on this screen's GameObject. Later code reaches into
			// _compassModule._compassPanel, so the compass must exist before the overlays below
			// are built.
			_compassModule = ModuleFactory.CreateModule<CompassModule>(gameObject);
			_fullScreenFxModule = ModuleFactory.CreateModule<FullScreenFXModule>(gameObject);

			// The compass starts hidden. Show makes it visible, and RefreshUIBasedOnFeatureUnlock
			// hides it again unless its feature id is unlocked.
			_compassModule.Hide();

			// Clears the breadcrumb objects and their visible flags. The first RefreshBreadcrumbs
			// then sees each active breadcrumb as new and plays its pop-in.
			HideBreadcrumbs();

			_chestOverlay = new ChestCompassOverlay();
			_chestOverlay.poiParent = _compassModule._compassPanel.gameObject;

			_dungeonOverlay = new DungeonCompassOverlay();
			_dungeonOverlay.poiParent = _compassModule._compassPanel.gameObject;

			_enemyOverlay = new EnemyCompassOverlay();
			_enemyOverlay.poiParent = _compassModule._compassPanel.gameObject;

			// Gets no poiParent here. AddPoisDelayed uses it only for the dungeon portal markers,
			// whose SimpleSpriteCompassPoi constructor already receives the compass panel.
			_compassOverlay = new BaseCompassOverlay();

			_portalOverlay = new PortalCompassOverlay();
			_portalOverlay.poiParent = _compassModule._compassPanel.gameObject;

			_riftOverlay = new RiftCompassOverlay();
			_riftOverlay.poiParent = _compassModule._compassPanel.gameObject;

			_destructibleOverlay = new DestructibleCompassOverlay();
			_destructibleOverlay.poiParent = _compassModule._compassPanel.gameObject;

			_waypointOverlay = new WaypointCompassOverlay();
			_waypointOverlay.poiParent = _compassModule._compassPanel.gameObject;

			_throneOverlay = new ThroneCompassOverlay();
			_throneOverlay.poiParent = _compassModule._compassPanel.gameObject;

			_compassModule.AddOverlay(_chestOverlay);
			_compassModule.AddOverlay(_dungeonOverlay);
			_compassModule.AddOverlay(_enemyOverlay);
			_compassModule.AddOverlay(_compassOverlay);
			_compassModule.AddOverlay(_portalOverlay);
			_compassModule.AddOverlay(_riftOverlay);
			_compassModule.AddOverlay(_destructibleOverlay);
			_compassModule.AddOverlay(_waypointOverlay);
			_compassModule.AddOverlay(_throneOverlay);


			// Each trigger rebuilds every marker. The argument is true outside a dungeon (zone
			// markers) and false inside one (dungeon markers).
			NPCData.onNpcMove += () => AddPoisToCompass(!Hero.isInsideDungeon);
			UIInterface.onRefreshCompassPOIs += () => AddPoisToCompass(!Hero.isInsideDungeon);

			AddPoisToCompass(!Hero.isInsideDungeon);

			_announcementModule = ModuleFactory.CreateModule<AnnouncementModule>(gameObject);

			// These three handlers are attached only when a world and current zone exist at Init.
			// If either is missing, zone activation and dungeon entry or exit do not reach this
			// screen.
			if (GameController.world != null && GameController.world.currentZone != null)
			{
				GameController.world.onEnterDungeon += CurrentZone_OnEnterDungeon;
				GameController.world.onLeaveDungeon += OnLeaveDungeon;
				GameController.world.onActivateZone += OnZoneStart;
			}

			// The zone and dungeon name label is a debug aid and is enabled only when
			// UIInterface.debugUI is set.
			_currentZoneDungeonLabel.enabled = UIInterface.debugUI;

			FeatureUnlockSystem.onFeatureUnlock += HandleFeatureUnlock;
			// Using a feature can change which features count as highlighted, so highlights are
			// recomputed on every use.
			FeatureUnlockSystem.onFeatureUse += (feature) => RefreshHighlights();

			// The debug opener stays active only in the three named test scenes. DebugMenuClicked
			// repeats the same scene check before it does anything.
			var scene = SceneManager.GetActiveScene().name;
			if ((scene != "DungeonLiveTestNewAngel") &&
				(scene != "CombatTestScene") &&
				(scene != "CombatWandererTestScene"))
			{
				_debugOpener.SetActive(false);
			}

			RefreshLevel();

			// The low-life overlay turns on below a quarter of max life. With 200 max it is on at
			// 49 life and off at 50.
			Hero.onLifeChanged += () =>
								{
									_fullScreenFxModule.EnableLowLifeEffect(Hero.currentLife < Hero.maxLife / 4f);
								};
			GameController.gameStateManager.onEnterState += HandleEnterState;

			// Both sources call RefreshBreadcrumbs with a GameEventType, which matches its
			// optional parameter.
			_gameEventTypeUnlocked += RefreshBreadcrumbs;
			Hero.breadcrumbManager.onBreadcrumbUpdate += RefreshBreadcrumbs;

			// Starting a main quest lifts any lock on the MainQuestProgress breadcrumb. Through
			// _gameEventTypeUnlocked, that also refreshes the breadcrumbs.
			Hero.questManager.OnActivateMainQuest += () =>
													{
														UnlockGameEventTypeBreadcrumb(GameEventType.MainQuestProgress);
													};

			RefreshBreadcrumbs(GameEventType.Any);

			// Must run before RefreshPotions, which Show calls and which reads this array by slot
			// index.
			_potionGlowTweens = CreatePotionGlowTweens(_potionSlotGlows);
		}

		public override void Show(object preparePayload = null)
		{
			base.Show(preparePayload);

			_fullScreenFxModule.Show();
			
			_compassModule.Show();
			// The compass fade follows the flag UIController keeps, so it carries over between
			// visits.
			SetCompassFaded(UIController.instance.compassFaded);
			RefreshBreadcrumbs(GameEventType.Any);
			RefreshPotions();
			RefreshHighlights();

			// The spawn managers belong to whichever zone is current at this Show, which is why
			// they are wired on every Show and not once in Init.
			if (GameController.world != null && GameController.world.currentZone != null)
			{
				if (GameController.world.currentZone.enemySpawnManager != null)
				{
					GameController.world.currentZone.enemySpawnManager.onUpdatedPresentation = () => AddPoisToCompass(!Hero.isInsideDungeon);
				}

				if (GameController.world.currentZone.chestSpawnManager != null)
				{
					GameController.world.currentZone.chestSpawnManager.onUpdatedPresentation = () => AddPoisToCompass(!Hero.isInsideDungeon);
				}

				if (GameController.world.currentZone.dungeonSpawnManager != null)
				{
					GameController.world.currentZone.dungeonSpawnManager.onUpdatedPresentation = () => AddPoisToCompass(!Hero.isInsideDungeon);
				}
			}

			AddPoisToCompass(!Hero.isInsideDungeon);

			// Hide removes exactly these subscriptions. Pairing them with Show keeps repeated Show
			// and Hide cycles from stacking duplicate handlers.
			Hero.potionManager.potions.ForEach((Potion p) => p.onPotionBrewFinished += HandlePotionFinishBrew);
			Hero.questManager.OnActivateMainQuest += ReceiveNewMainQuest;
			Hero.questManager.missionManager.onNewMission += ReceiveNewMission;

			RefreshUIBasedOnFeatureUnlock();
			TutorialManager.ShowTutorialMesages();

			// When this feature id is both unlocked and highlighted, notifications are paused.
			// After 0.5 s a tutorial message appears, and 4 s later it is cleared and
			// notifications resume. The feature is then marked used, so the check fails on later
			// Shows.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("49cd72ad-be83-4d80-86e0-aca4ead2e1e5") &&
				FeatureUnlockSystem.IsGameFeatureHighlighted("49cd72ad-be83-4d80-86e0-aca4ead2e1e5"))
			{
				UIController.instance.PauseAllNotifications(0);

				const float initTime = 0.5f;
				const float closeTime = 4f;

				Timer.ExecuteWithDelay(initTime, () =>
												{
													UIController.instance.PushTutorialMessage(Strings.Tutorial.AfterWrathTitle,
																									Strings.Tutorial.AfterWrathSubtitle, false);

													Timer.ExecuteWithDelay(closeTime, () =>
																					{
																						UIController.instance.ClearTutorialMessage(false);
																						UIController.instance.ResumeAllNotifications(0);

																						FeatureUnlockSystem.UseFeature("49cd72ad-be83-4d80-86e0-aca4ead2e1e5", true);
																					});
												});
			}

			RefreshTutorialMessages();
			UIController.instance.onTopmostPopupChange += HandlePopupChange;

			// Snaps the bar straight to the current life, so a new visit does not ease up from
			// whatever value was left behind.
			SetLifeBarToCurrent(true);
			// Hide empties the pickup queue, so a pickup cut off mid-display would otherwise leave
			// this flag false and block every later heal animation.
			_readyForHealthPickup = true;
			Hero.onHeal += AnimateHealthPickup;

			// The label is refreshed but the level-up button is not; that button is refreshed from
			// RefreshLevel in Init, HandleEnterState, level-up fade-out and its own click
			// sequence.
			RefreshLevel(false);

			_fullScreenFxModule.EnableLowLifeEffect(Hero.currentLife < Hero.maxLife / 4f);
		}

		private void HandleEnterState(GameState state)
		{
			// Entering any state other than Explore refreshes the level label and the level-up
			// button.
			if (state != GameState.Explore)
			{
				RefreshLevel();
			}
		}

		public override void Hide()
		{
			// forceClear drops the potion, character, quest and map highlights. RefreshHighlights
			// returns before doing anything while a popup is topmost, so in that case the
			// highlights are left as they are.
			RefreshHighlights(true);

			Hero.potionManager.potions.ForEach((Potion p) => { p.onPotionBrewFinished -= HandlePotionFinishBrew; });
			Hero.questManager.OnActivateMainQuest -= ReceiveNewMainQuest;
			Hero.questManager.missionManager.onNewMission -= ReceiveNewMission;

			UIController.instance.ClearTutorialMessage(true);
			UIController.instance.onTopmostPopupChange -= HandlePopupChange;

			_showingMapButtonTutorial = false;

			_compassModule.Hide();
			// Gives any pending level-up celebration handlers true, then clears the event so they
			// do not run again.
			if (levelUpCelebrationEvent != null)
			{
				levelUpCelebrationEvent(true);
				levelUpCelebrationEvent = null;
			}

			// The tutorial message was already cleared above; this clears it a second time when
			// the tutorial is not over.
			if (!Hero.playerProfile.isTutorialOver)
			{
				UIController.instance.ClearTutorialMessage(true);
			}

			Hero.onHeal -= AnimateHealthPickup;
			// Drops pickups not yet shown. Pickups are prepared under _healAnchor, so the loop
			// below destroys both queued and playing ones.
			_hpPickupQueue.Clear();
			foreach (Transform child in _healAnchor.transform)
			{
				child.gameObject.Destroy();
			}

			base.Hide();
		}

		/// <summary>
		/// Reports false, so the view behind this HUD is not treated as covered.
		/// </summary>
		public override bool isFullyOpaque
		{
			get { return false; }
		}

		[UsedImplicitly]
		private void Update()
		{
			// Skips the life bar animation until the game controller reports it is initialised.
			if (!GameController.initialized)
			{
				return;
			}

			AnimatePlayerLife();
		}

		public override bool HasGameTouchAvailable()
		{
			return true;
		}

		/// <summary>
		/// Computes life as a fraction of max, e.g. 30 of 120 gives 0.25. Without instant, only the
		/// target changes and Update eases the bar there.
		/// </summary>
		private void SetLifeBarToCurrent(bool instant = false)
		{
			float newTarget = Hero.currentLife / Hero.maxLife;
			_targetLifeBar = newTarget;

			if (instant)
			{
				_playerLifeBar.value = newTarget;
			}
		}

		/// <summary>
		/// Builds a pickup under _healAnchor that travels 80 units up, hides it, queues it and
		/// tries to show the next one. When a pickup starts shrinking it moves the bar target,
		/// frees the display slot and shows the next queued pickup. When it finishes, it destroys
		/// itself and calls onAnimationComplete.
		/// </summary>
		private void AnimateHealthPickup(int amountHealed, Action onAnimationComplete = null)
		{
			Vector3 totalTravel = new Vector3(0, 80f, 0);
			Vector3 startOffset = Vector3.zero;

			QuickLootModule pickup = QuickLootModule.Prepare(_healAnchor, RewardType.Health, amountHealed, totalTravel, startOffset, 0f);

			pickup.inventoryReady = true;

			// Read now, at heal time, so with several heals queued each pickup moves the bar to
			// the life right after its own heal, in order.
			float lifeTarget = Hero.currentLife / Hero.maxLife;
			pickup.OnBeginShrink += (shrinking) =>
			{
				_readyForHealthPickup = true;
				_targetLifeBar = lifeTarget;

				ShowNextHealthPickup();
			};
			pickup.OnFinish += (finished) =>
			{
				finished.gameObject.Destroy();

				onAnimationComplete.SafeInvoke();
			};

			_hpPickupQueue.Enqueue(pickup);
			// Stays hidden until ShowNextHealthPickup dequeues it.
			pickup.Hide();

			ShowNextHealthPickup();
		}

		private void ShowNextHealthPickup()
		{
			// Shows one pickup only when none is in its display phase. The flag goes true again in
			// that pickup's OnBeginShrink handler.
			if (_readyForHealthPickup && _hpPickupQueue.Count > 0)
			{
				QuickLootModule pickup = _hpPickupQueue.Dequeue();
				pickup.Show();
				
				_readyForHealthPickup = false;
			}
		}

		private void AnimatePlayerLife()
		{
			// MoveTowards moves at most the given step and stops on the target without
			// overshooting. At 60 fps the step is about 0.0167 of the bar.
			_playerLifeBar.value = Mathf.MoveTowards(_playerLifeBar.value, _targetLifeBar, Time.deltaTime / HEALTH_FULL_CHANGE_DURATION);
		}

		public static void LockGameEventTypeBreadcrumb(GameEventType gameEventType)
		{
			// The type stays locked until UnlockGameEventTypeBreadcrumb removes it. It only
			// affects breadcrumbs; pending events are kept.
			_lockedGameEventBreadcrumbs.AddDistinct(gameEventType);
		}

		public static void UnlockGameEventTypeBreadcrumb(GameEventType gameEventType)
		{
			// Removes the type and notifies every subscribed screen with it, whether or not the
			// type was locked.
			_lockedGameEventBreadcrumbs.Remove(gameEventType);
			if (_gameEventTypeUnlocked != null)
			{
				_gameEventTypeUnlocked(gameEventType);
			}
		}

		/// <summary>
		/// First holds back any id from the listed set, then picks an announcement or action for
		/// the id. Most announcements remove their ids from the hold list in their pre-fade-out
		/// callback and refresh there. The refreshes at the end run at once, so a held button stays
		/// hidden or locked until its announcement starts fading.
		/// </summary>
		private void HandleFeatureUnlock(string featureId)
		{
			// Held ids. The id that gates _questHubButton is in this set but has no announcement
			// branch of its own; the branches for three other ids remove it when their
			// announcements fade.
			if ((featureId == "380d38e7-df9a-44eb-a3e0-6ac19a634231") ||
				(featureId == "56af9182-4bb4-4f0f-b105-8ce1b232be74") ||
				(featureId == "32a2e3a6-0da5-478a-b3b0-dc01d852b490") ||
				(featureId == "08f789c2-23cf-4a7c-a697-6ecf2f5507f6") ||
				(featureId == "9a27b00e-e07e-485e-9441-6d7653fd3abd") ||
				(featureId == "c3d98f34-4b41-471e-8547-e90415b07f0f") ||
				(featureId == "a1980405-4137-4fe6-8cfd-45dce117ce2e") ||
				(featureId == "572955b7-4136-42dd-9f36-28afc2add228") ||
				(featureId == "1281dfc7-fa47-4db2-b9e5-f899b8cae0ec") ||
				(featureId == "f8275916-c796-4b0d-92a2-f762bea414a3") ||
				(featureId == "d162bf90-9268-472d-8b27-054f6685da26") ||
				(featureId == "27362cd5-4638-4715-b4ec-adc25b81011e"))
			{
				_temporaryLockedBreadcrumbs.AddDistinct(featureId);
			}

			// Unlocking this id also unlocks a second id, then announces it. The buttons are
			// re-evaluated as the announcement begins fading.
			if (featureId == "e384c990-b7b5-44da-b1c6-ee00bec8892a")
			{
				FeatureUnlockSystem.UnlockFeature("27249130-9770-4b37-831e-02992a8725c6", true);
				AnnounceNewFeature(Strings.UI.Feature_Potion, SpriteID.HighResAtlas_explore_icon_potion, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					RefreshUIBasedOnFeatureUnlock();
					RefreshHighlights();
				});
			}
			else if (featureId == "49806987-7efc-4a00-ad8a-02b9f809dd2d")
			{
				// Raises ExploreMapUnlocked before announcing. MapClicked later consumes those
				// breadcrumb events.
				GameEventManager.FireGameEvent(GameEventType.ExploreMapUnlocked);
				AnnounceNewFeature(Strings.UI.Feature_Map, SpriteID.HighResAtlas_explore_icon_map, SpriteID.HighResAtlas_explore_smallBackground, 0.7f, Vector2.zero, () =>
				{
					RefreshUIBasedOnFeatureUnlock();
					RefreshHighlights();
				});
			}
			else if (featureId == "291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7")
			{
				AnnounceNewFeature(Strings.UI.MainQuestTitle, SpriteID.HighResAtlas_icon_journal_main, SpriteID.HighResAtlas_journal_green_background, 0.65f, new Vector2(0, 2f), () =>
				{
					_temporaryLockedBreadcrumbs.Remove("380d38e7-df9a-44eb-a3e0-6ac19a634231");
					_temporaryLockedBreadcrumbs.Remove("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7");
					
					RefreshUIBasedOnFeatureUnlock();
					RefreshHighlights();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "987541f4-49bb-4fbd-9107-a404b098ef17")
			{
				// Marked used as soon as it unlocks. The compass highlight waits a frame, until
				// after RefreshUIBasedOnFeatureUnlock at the end of this method has shown the
				// compass for this id.
				FeatureUnlockSystem.UseFeature("987541f4-49bb-4fbd-9107-a404b098ef17", true);

				Timer.ExecuteNextFrame(() => _compassModule.gameObject.Highlight(1, new UIWidget[] {}));
			}
			else if (featureId == "22bcfff7-6110-4a69-9fa3-205ba2a8aaa4")
			{
				AnnounceNewFeature(Strings.UI.DailyTitle, SpriteID.HighResAtlas_icon_journal_daily, SpriteID.HighResAtlas_journal_blue_background, 0.65f, new Vector2(0, 2f), () =>
				{
					_temporaryLockedBreadcrumbs.Remove("380d38e7-df9a-44eb-a3e0-6ac19a634231");
					_temporaryLockedBreadcrumbs.Remove("22bcfff7-6110-4a69-9fa3-205ba2a8aaa4");
					
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "3a99a9c2-7048-4e56-b4cf-7558417b01db")
			{
				AnnounceNewFeature(Strings.UI.MissionPopup_Title, SpriteID.HighResAtlas_icon_journal_missions, SpriteID.HighResAtlas_journal_red_background, 0.65f, new Vector2(0, 1), () =>
				{
					_temporaryLockedBreadcrumbs.Remove("380d38e7-df9a-44eb-a3e0-6ac19a634231");
					_temporaryLockedBreadcrumbs.Remove("3a99a9c2-7048-4e56-b4cf-7558417b01db");
					
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "a1980405-4137-4fe6-8cfd-45dce117ce2e")
			{
				AnnounceNewFeature(Strings.UI.ShardUnlocked_Life, SpriteID.HighResAtlas_icon_unlock_shard_life, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("a1980405-4137-4fe6-8cfd-45dce117ce2e");
					RefreshUIBasedOnFeatureUnlock();
					RefreshHighlights();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "572955b7-4136-42dd-9f36-28afc2add228")
			{
				AnnounceNewFeature(Strings.UI.ShardUnlocked_Might, SpriteID.HighResAtlas_icon_unlock_shard_might, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("572955b7-4136-42dd-9f36-28afc2add228");
					RefreshUIBasedOnFeatureUnlock();
					RefreshHighlights();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "1281dfc7-fa47-4db2-b9e5-f899b8cae0ec")
			{
				AnnounceNewFeature(Strings.UI.ShardUnlocked_Stamina, SpriteID.HighResAtlas_icon_unlock_shard_stamina, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec");
					RefreshUIBasedOnFeatureUnlock();
					RefreshHighlights();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "f8275916-c796-4b0d-92a2-f762bea414a3")
			{
				AnnounceNewFeature(Strings.UI.ShardUnlocked_Rage, SpriteID.HighResAtlas_icon_unlock_shard_rage, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("f8275916-c796-4b0d-92a2-f762bea414a3");

					RefreshHighlights();
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();

				});
			}
			else if (featureId == "d162bf90-9268-472d-8b27-054f6685da26")
			{
				AnnounceNewFeature(Strings.UI.ShardUnlocked_Wisdom, SpriteID.HighResAtlas_icon_unlock_shard_wisdom, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("d162bf90-9268-472d-8b27-054f6685da26");
					RefreshUIBasedOnFeatureUnlock();
					RefreshHighlights();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "27362cd5-4638-4715-b4ec-adc25b81011e")
			{
				AnnounceNewFeature(Strings.UI.ShardUnlocked_Chaos, SpriteID.HighResAtlas_icon_unlock_shard_chaos, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("27362cd5-4638-4715-b4ec-adc25b81011e");

					RefreshHighlights();
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "9c369787-49dc-4ea9-91e8-625a5cab71fd")
			{
				// Not in the held set, so there is nothing to release and no callback is passed.
				AnnounceNewFeature(Strings.UI.WrathName, SpriteID.HighResAtlas_icon_wrath, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, null);
			}
			else if (featureId == "9a27b00e-e07e-485e-9441-6d7653fd3abd")
			{
				AnnounceNewFeature(Strings.UI.ShardEvolvingUnlock, SpriteID.HighResAtlas_sidebar_icon_evolver, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("9a27b00e-e07e-485e-9441-6d7653fd3abd");
					RefreshHighlights();
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "c3d98f34-4b41-471e-8547-e90415b07f0f")
			{
				AnnounceNewFeature(Strings.UI.ShardCraftingContentModule_Title, SpriteID.HighResAtlas_sidebar_icon_shardshop, SpriteID.HighResAtlas_button_socket_background, 1f, new Vector2(2f, 0), () =>
				{
					_temporaryLockedBreadcrumbs.Remove("c3d98f34-4b41-471e-8547-e90415b07f0f");

					RefreshHighlights();
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "56af9182-4bb4-4f0f-b105-8ce1b232be74")
			{
				AnnounceNewFeature(Strings.UI.GearUpgradeNotification_Sword, SpriteID.HighResAtlas_sidebar_icon_sword, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("56af9182-4bb4-4f0f-b105-8ce1b232be74");
					RefreshHighlights();
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});

			}
			else if (featureId == "32a2e3a6-0da5-478a-b3b0-dc01d852b490")
			{
				AnnounceNewFeature(Strings.UI.GearUpgradeNotification_Armor, SpriteID.HighResAtlas_sidebar_icon_armor, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("32a2e3a6-0da5-478a-b3b0-dc01d852b490");
					
					RefreshHighlights();
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "08f789c2-23cf-4a7c-a697-6ecf2f5507f6")
			{
				AnnounceNewFeature(Strings.UI.GearUpgradeNotification_Helmet, SpriteID.HighResAtlas_sidebar_icon_helmet, SpriteID.HighResAtlas_button_socket_background, 1f, Vector2.zero, () =>
				{
					_temporaryLockedBreadcrumbs.Remove("08f789c2-23cf-4a7c-a697-6ecf2f5507f6");
					RefreshHighlights();
					RefreshUIBasedOnFeatureUnlock();
					RefreshBreadcrumbs();
				});
			}
			else if (featureId == "ccbf3736-59b2-432c-88da-bf5477834094")
			{
				// Announces with the completion emblem instead of the unlock emblem, through a
				// payload built here, with no pre-fade-out action.
				var popupPayload = new AnnouncementModule.Payload
				{
					topMessage = SpriteID.HighResAtlas_complete_emblem_text,
					message = Strings.MainQuest.Act1_Title,
					icon = SpriteID.HighResAtlas_icon_journal_main,
					iconScale = 0.7f,
					iconOffset = new Vector2(0, 2f),
					iconBackground = SpriteID.HighResAtlas_journal_green_background,
					audioKey = "UI_UnlockMenu"
				};

				UIController.instance.CreateAnnouncementNotification(popupPayload, NotificationManager.Category.FeatureUnlock);
			}

			// Runs right away, before any announcement ends, so held ids keep their buttons hidden
			// and locked for the time being.
			RefreshHighlights();
			RefreshTutorialMessages();
			RefreshUIBasedOnFeatureUnlock();
		}

		private void HandlePopupChange()
		{
			// Breadcrumbs refresh only once no popup is left. The later calls run on every popup
			// change, but highlights and tutorial messages return early while a popup is open.
			if (UIController.instance.GetTopmostPopup() == null)
			{
				RefreshBreadcrumbs(GameEventType.Any);
			}

			RefreshTutorialMessages();
			RefreshHighlights();
			RefreshPotions();
			// Not instant, so the bar eases to life changes made while a popup was open.
			SetLifeBarToCurrent();
		}

		/// <summary>
		/// Wraps the feature in an announcement with the unlock emblem and the UI_UnlockMenu sound,
		/// queued under the FeatureUnlock category. onFinish runs as the preFadeOutAction, which is
		/// where HandleFeatureUnlock releases held ids.
		/// </summary>
		public void AnnounceNewFeature(string featureName, SpriteID featureIcon, SpriteID featureIconBackground, float featureIconScale, Vector2 featureIconOffset,
		                               System.Action onFinish = null)
		{
			var popupPayload = new AnnouncementModule.Payload
			{
				topMessage = SpriteID.HighResAtlas_unlock_emblem_text,
				message = featureName,
				icon = featureIcon,
				iconScale = featureIconScale,
				iconOffset = featureIconOffset,
				iconBackground = featureIconBackground,
				audioKey = "UI_UnlockMenu",
				preFadeOutAction = onFinish
			};

			UIController.instance.CreateAnnouncementNotification(popupPayload, NotificationManager.Category.FeatureUnlock);
		}

		public void ShowLevelUpMessage(int newLevel)
		{
			// While active, shows the level-up banner and plays the level bulge and flash, then
			// updates the bar and level-up button as the banner starts fading. While inactive,
			// only the label and button are refreshed.
			if (gameObject.activeInHierarchy)
			{
				_announcementModule.Show(new AnnouncementModule.Payload
				{
					topMessage = SpriteID.HighResAtlas_levelup_emblem_text,
					message = (Strings.Level.ToUpper()).Populate(newLevel),
					bottomMessage = Strings.UI.Celebration_Info_Levelup.Populate(Hero.GetLevelUpLifeIncrease(newLevel)),
					audioKey = "UI_HeroLevelup",
					preFadeOutAction = () =>
										{
											SetLifeBarToCurrent();
											RefreshLevelUpCollectionButton();
										}
				});
				AnimateHeroLevel();
			}
			else
			{
				RefreshLevel();
			}
		}

		[UsedImplicitly]
		public void CodexClicked()
		{
			UIController.instance.PushScreen<PlayerScreen>();
		}

		[UsedImplicitly]
		public void PotionClicked()
		{
			// Counts each potion popup opening in the live statistics.
			Statistics.RelicQuestEvent_Live.CountPotionOpen++;
			UIController.instance.CreatePotionPopup();
		}

		[UsedImplicitly]
		public void MapClicked()
		{
			Statistics.RelicQuestEvent_Live.CountMapOpen++;
			// Opening the map consumes all pending ExploreMapUnlocked breadcrumb events.
			Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.ExploreMapUnlocked);
			UIController.instance.PushScreen<MapScreen>();
		}

		[UsedImplicitly]
		public void QuestClicked()
		{
			// When on a relic objective with this id highlighted, clears the tutorial message that
			// RefreshTutorialMessages pushes for the quest button.
			bool isOnRelicQuest = Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective is RelicObjective;
			if (isOnRelicQuest && FeatureUnlockSystem.IsGameFeatureHighlighted("13008de7-bdbc-454c-8b1f-81b88d595cab"))
			{
				UIController.instance.ClearTutorialMessage(false);
			}
			UIController.instance.CreatePopup<JournalPopup>();
			// Marks the id that gates _questHubButton as used. That fires onFeatureUse, which Init
			// hooks to RefreshHighlights.
			FeatureUnlockSystem.UseFeature("380d38e7-df9a-44eb-a3e0-6ac19a634231", true);
		}

		[UsedImplicitly]
		public void DebugMenuClicked()
		{
			string scene = SceneManager.GetActiveScene().name;
			// Ignores clicks outside the three test scenes.
			if ((scene != "DungeonLiveTestNewAngel") &&
				(scene != "CombatTestScene") &&
				(scene != "CombatWandererTestScene"))
			{
				return;
			}

			// The balance module is created on the first click and starts hidden, so the toggle
			// below shows it.
			if (_balanceModule == null)
			{
				_balanceModule = ModuleFactory.CreateModule<DebugBalanceModule>(gameObject);
				_balanceModule.Hide();
				_balanceShown = false;
			}

			// The label reads "+" while the panel is hidden and "-" while it is shown.
			if (_balanceShown)
			{
				_balanceModule.Hide();
				_debugOpenerLabel.text = "+";
			}
			else
			{
				_balanceModule.Show();
				_debugOpenerLabel.text = "-";
			}

			_balanceShown = !_balanceShown;
		}

		[UsedImplicitly]
		public void CollectLevelUpRewardClicked()
		{
			// Collects the reward, fades the button out over 0.2 s, turns it off, then re-runs
			// RefreshLevelUpCollectionButton. That brings the button back with a fade-in if
			// Hero.level still differs from Hero.lastCollectedLevel.
			Hero.lootManager.LootLevelUp();
			UIWidget buttonWidget = _collectLevelUpLeftGO.GetComponent<UIWidget>();
			
			Sequence levelButtonSeq = DOTween.Sequence();
			levelButtonSeq.Append(DOTween.To(a => buttonWidget.alpha = a, 1f, 0f, 0.2f).SetEase(Ease.InOutSine));
			levelButtonSeq.AppendCallback(() => _collectLevelUpLeftGO.SetActive(false));
			levelButtonSeq.AppendCallback(RefreshLevelUpCollectionButton);
			
			
			UIAudio.Play("UI_GenericButton");
		}

		private void RefreshBreadcrumbs(GameEventType gameEventType = GameEventType.None)
		{
			// The codex breadcrumb shows when any of these ids is highlighted and not held, or
			// when codexBundle has unlocked events pending.
			bool gearEvent = ShouldShowBreadcrumb("56af9182-4bb4-4f0f-b105-8ce1b232be74") ||
							 ShouldShowBreadcrumb("32a2e3a6-0da5-478a-b3b0-dc01d852b490") ||
							 ShouldShowBreadcrumb("08f789c2-23cf-4a7c-a697-6ecf2f5507f6") ||
							 ShouldShowBreadcrumb("9a27b00e-e07e-485e-9441-6d7653fd3abd") ||
							 ShouldShowBreadcrumb("c3d98f34-4b41-471e-8547-e90415b07f0f") ||
							 ShouldShowBreadcrumb("a1980405-4137-4fe6-8cfd-45dce117ce2e") ||
							 ShouldShowBreadcrumb("572955b7-4136-42dd-9f36-28afc2add228") ||
							 ShouldShowBreadcrumb("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec") ||
							 ShouldShowBreadcrumb("f8275916-c796-4b0d-92a2-f762bea414a3") ||
							 ShouldShowBreadcrumb("d162bf90-9268-472d-8b27-054f6685da26") ||
							 ShouldShowBreadcrumb("27362cd5-4638-4715-b4ec-adc25b81011e");
		
		
			_codexBreadcrumb.SetActive((ShouldShowBreadcrumb(GameEventData.codexBundle)) || gearEvent);
			// The journal breadcrumb also requires the id that gates _questHubButton to be
			// unlocked, even when quest or bundle events are pending.
			bool journalDiscovered = FeatureUnlockSystem.IsGameFeatureUnlocked("380d38e7-df9a-44eb-a3e0-6ac19a634231");
			bool questEvent = ShouldShowBreadcrumb("22bcfff7-6110-4a69-9fa3-205ba2a8aaa4") ||
							  ShouldShowBreadcrumb("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7") ||
							  ShouldShowBreadcrumb("3a99a9c2-7048-4e56-b4cf-7558417b01db") ||
							  ShouldShowBreadcrumb("380d38e7-df9a-44eb-a3e0-6ac19a634231");
			_journalBreadcrumb.SetActive(journalDiscovered && ((ShouldShowBreadcrumb(GameEventData.journalBundle)) || questEvent));
			// The map breadcrumb is switched off here. AnimateBreadcrumb below then resets its
			// visible flag so a later activation would pop in again.
			_mapBreadcrumb.SetActive(false);
		
			// Has to follow the SetActive calls, because AnimateBreadcrumb reads activeSelf to
			// detect breadcrumbs that just turned on.
			AnimateBreadcrumb(_codexBreadcrumb, _codexBreadcrumbScaleTween, _codexBreadcrumbAlphaTween, ref _codexBreadcrumbVisible);
			AnimateBreadcrumb(_journalBreadcrumb, _journalBreadcrumbScaleTween, _journalBreadcrumbAlphaTween, ref _journalBreadcrumbVisible);
			AnimateBreadcrumb(_mapBreadcrumb, _mapBreadcrumbScaleTween, _mapBreadcrumbAlphaTween, ref _mapBreadcrumbVisible);
		}

		private void RefreshHighlights(bool forceClear = false)
		{
			// With a popup topmost, every highlight is left unchanged, including under forceClear.
			if (UIController.instance.GetTopmostPopup() != null)
			{
				return;
			}

			// potion
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a") && !forceClear)
			{
				// The first highlight flashes, passing 1 or 0 depending on whether a full potion
				// exists. Later passes keep a steady highlight only while no potion is full.
				if (_flashedPotionButton)
				{
					if (!Hero.potionManager.HasFullPotion())
					{
						_potionButton.Highlight(_potionHighlightWidgets);
					}
					else
					{
						_potionButton.ClearHighlight();
					}
				}
				else
				{
					_flashedPotionButton = true;
					_potionButton.FlashHighlight(_potionFlash, _potionButtonLockedSprite.gameObject, Hero.potionManager.HasFullPotion() ? 1 : 0, 3f, null, _potionHighlightWidgets);
				}
			}
			else
			{
				_potionButton.ClearFlashHighlight();
			}

			// character menu
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("9a27b00e-e07e-485e-9441-6d7653fd3abd",
			                                                 "c3d98f34-4b41-471e-8547-e90415b07f0f",
			                                                 "dc2c3f71-9b30-4010-8745-ea2066666f78",
			                                                 "596be992-4206-415d-96ac-d2132099da9b",
			                                                 "a9e892b4-2411-44ec-a8ae-c7fa803891db",
			                                                 "56af9182-4bb4-4f0f-b105-8ce1b232be74",
			                                                 "32a2e3a6-0da5-478a-b3b0-dc01d852b490",
			                                                 "08f789c2-23cf-4a7c-a697-6ecf2f5507f6",
			                                                 "a741d8b5-f50c-4e08-9767-6b8854052dcd") &&
				!forceClear)
			{
				_playerMenuButton.Highlight(_codexHighlightWidgets);
			}
			else
			{
				_playerMenuButton.ClearHighlight();
			}

			// quest button
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("22bcfff7-6110-4a69-9fa3-205ba2a8aaa4") && !forceClear)
			{
				if (_flashedJournalButton)
				{
					_questHubButton.Highlight(_journalHighlightWidgets);
				}
				else
				{
					_flashedJournalButton = true;
					_questHubButton.FlashHighlight(_journalFlash, _journalButtonLockedSprite.gameObject, _journalHighlightWidgets);
				}
			}
			else if (FeatureUnlockSystem.IsGameFeatureHighlighted("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7", "3a99a9c2-7048-4e56-b4cf-7558417b01db") &&
					 !forceClear)
			{
				_questHubButton.Highlight(_journalHighlightWidgets);
			}
			else if (FeatureUnlockSystem.IsGameFeatureHighlighted("13008de7-bdbc-454c-8b1f-81b88d595cab") && !forceClear &&
					 Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective is RelicObjective &&
					 GameController.world.currentZone.zoneId != Zone.ZoneId.InnerSanctum)
			{
				_questHubButton.Highlight(_journalHighlightWidgets);
			}
			else
			{
				_questHubButton.ClearFlashHighlight();
			}

			// map button
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("9398431c-7d48-4cf8-afd5-40940b60a496") && !Hero.isInsideDungeon && !forceClear)
			{
				if (!_flashedMapButton)
				{
					_flashedMapButton = true;
					_mapButton.FlashHighlight(_mapFlash, _mapButtonLockedSprite.gameObject, _mapHighlightWidgets);
				}
				else
				{
					_mapButton.Highlight(_mapHighlightWidgets);
				}
			}
			else if (FeatureUnlockSystem.IsGameFeatureHighlighted("69ee576d-ce41-4f37-a444-7c1b08d8be68",
			                                                      "6cadbbb0-5bc7-418b-918d-af66345b5dc1") &&
					 !Hero.isInsideDungeon &&
					 !forceClear)
			{
				_mapButton.Highlight(_mapHighlightWidgets);
			}
			else
			{
				_mapButton.ClearFlashHighlight();
			}
		}

		private void RefreshLevel(bool refreshLevelUpButton = true)
		{
			// Invariant culture keeps the digits unlocalised before StringDB sets the label.
			StringDB.SetText(_levelLabel, Hero.level.ToString(CultureInfo.InvariantCulture));
			if (refreshLevelUpButton)
			{
				RefreshLevelUpCollectionButton();
			}
		}

		private void RefreshLevelUpCollectionButton()
		{
			// Shown while the level differs from the last collected one, e.g. level 7 with 5
			// collected shows it, and level 5 with 5 hides it.
			bool displayButton = Hero.level != Hero.lastCollectedLevel;
			if (displayButton)
			{
				// The fade-in plays only when the button turns on. If it is already active,
				// nothing replays.
				if (!_collectLevelUpLeftGO.activeInHierarchy)
				{
					_collectLevelUpLeftGO.SetActive(true);
					
					UIWidget buttonWidget = _collectLevelUpLeftGO.GetComponent<UIWidget>();
					// Starts fully transparent, waits 0.2 s, fades to full over 0.3 s, then
					// highlights the button.
					buttonWidget.alpha = 0f;
					
					var seq = DOTween.Sequence();
					seq.AppendInterval(0.2f);
					seq.Append(DOTween.To(a => buttonWidget.alpha = a, 0f, 1f, 0.3f).SetEase(Ease.InOutSine));
					seq.AppendCallback(() => _collectLevelUpLeftGO.Highlight());
					
					
					// The activation sound plays only while the screen itself is active.
					if (gameObject.activeInHierarchy)
					{
						UIAudio.Play("UI_ChestButtonActivated");
					}
				}
			}
			else
			{
				_collectLevelUpLeftGO.SetActive(false);
			}
		}

		private void RefreshPotions()
		{
			// Expects _potionSlotGlows, _potionGlowTweens and Hero.potionManager.potions to have
			// at least as many entries as _potionSlots.
			for (int i = 0; i < _potionSlots.Length; i++)
			{
				SetPotionSprite(_potionSlots[i], _potionSlotGlows[i], _potionGlowTweens[i], Hero.potionManager.potions[i].state);
			}
		}

		private void ReceiveNewMainQuest()
		{
			AddPoisToCompass(!Hero.isInsideDungeon);
		}

		private void ReceiveNewMission(Mission mission)
		{
			AddPoisToCompass(!Hero.isInsideDungeon);
		}

		private void RefreshTutorialMessages()
		{
			// Nothing is pushed while the screen is inactive or a popup is on top.
			if (!gameObject.activeInHierarchy || UIController.instance.GetTopmostPopup() != null)
			{
				return;
			}

			// show message to press quest button
			bool isOnRelicQuest = Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective is RelicObjective;
			// On a relic objective with this id highlighted, pushes a quest-button message after 1
			// s. Five seconds later it is cleared, but only if the screen is still active with no
			// popup.
			if (isOnRelicQuest && FeatureUnlockSystem.IsGameFeatureHighlighted("13008de7-bdbc-454c-8b1f-81b88d595cab") && !_showedTravelTutorial)
			{
				Timer.ExecuteWithDelay(1f, () =>
											{
												_showedTravelTutorial = true;

												UIController.instance.PushTutorialMessage(Strings.Tutorial.MainQuest_TravelButton_Journal_Title,
																								Strings.Tutorial.MainQuest_TravelButton_Journal_Subtitle,
																								true,
																								TutorialMessageModule.Placement.Top,
																								_questHubButton.GetComponent<UIWidget>());

												Timer.ExecuteWithDelay(5f, () =>
																			{
																							
																				if (gameObject.activeInHierarchy && UIController.instance.GetTopmostPopup() == null)
																				{
																					UIController.instance.ClearTutorialMessage(false);
																				}
																			});
											});
			}

			// show message to press map button
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("69ee576d-ce41-4f37-a444-7c1b08d8be68") &&
				!_showingMapButtonTutorial &&
				!Hero.isInsideDungeon)
			{
				_showingMapButtonTutorial = true;

				UIController.instance.PushTutorialMessage(Strings.Tutorial.MapButton_Title,
															  Strings.Tutorial.WorldMap_MapButton_Subtitle,
															  true,
															  TutorialMessageModule.Placement.Left,
															  _mapButton.GetComponent<UIWidget>());
			}
			
			// show message to press map button
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("6cadbbb0-5bc7-418b-918d-af66345b5dc1") &&
			    !_showingMapButtonTutorial &&
			    !Hero.isInsideDungeon)
			{
				_showingMapButtonTutorial = true;

				UIController.instance.PushTutorialMessage(Strings.Tutorial.Waypoint_MapButton_Title,
				                                              Strings.Tutorial.Waypoint_MapButton_Subtitle,
				                                              true,
				                                              TutorialMessageModule.Placement.Left,
				                                              _mapButton.GetComponent<UIWidget>());
			}
		}

		private void RefreshUIBasedOnFeatureUnlock()
		{
			// Each button shows only when its id is unlocked and not held in
			// _temporaryLockedBreadcrumbs.
			_potionButton.SetActive(!_temporaryLockedBreadcrumbs.Contains("e384c990-b7b5-44da-b1c6-ee00bec8892a") &&
									FeatureUnlockSystem.IsGameFeatureUnlocked("e384c990-b7b5-44da-b1c6-ee00bec8892a"));

			_playerMenuButton.SetActive(!_temporaryLockedBreadcrumbs.Contains("a741d8b5-f50c-4e08-9767-6b8854052dcd") &&
										FeatureUnlockSystem.IsGameFeatureUnlocked("a741d8b5-f50c-4e08-9767-6b8854052dcd"));

			_mapButton.SetActive(!_temporaryLockedBreadcrumbs.Contains("49806987-7efc-4a00-ad8a-02b9f809dd2d") &&
								 FeatureUnlockSystem.IsGameFeatureUnlocked("49806987-7efc-4a00-ad8a-02b9f809dd2d"));

			_questHubButton.SetActive(!_temporaryLockedBreadcrumbs.Contains("380d38e7-df9a-44eb-a3e0-6ac19a634231") &&
									  FeatureUnlockSystem.IsGameFeatureUnlocked("380d38e7-df9a-44eb-a3e0-6ac19a634231"));

			// The potion and map locked sprites also stay on while highlighted but not yet
			// flashed. RefreshHighlights passes that sprite to FlashHighlight on its first pass.
			_potionButtonLockedSprite.gameObject.SetActive(_temporaryLockedBreadcrumbs.Contains("e384c990-b7b5-44da-b1c6-ee00bec8892a") ||
														   !FeatureUnlockSystem.IsGameFeatureUnlocked("e384c990-b7b5-44da-b1c6-ee00bec8892a") ||
														   (FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a") && !_flashedPotionButton));

			// The codex locked sprite depends only on the unlock, not on the hold list.
			_codexButtonLockedSprite.gameObject.SetActive(!FeatureUnlockSystem.IsGameFeatureUnlocked("a741d8b5-f50c-4e08-9767-6b8854052dcd"));

			_mapButtonLockedSprite.gameObject.SetActive(!FeatureUnlockSystem.IsGameFeatureUnlocked("49806987-7efc-4a00-ad8a-02b9f809dd2d") ||
														(FeatureUnlockSystem.IsGameFeatureHighlighted("9398431c-7d48-4cf8-afd5-40940b60a496") && !_flashedMapButton));

			_journalButtonLockedSprite.gameObject.SetActive(_temporaryLockedBreadcrumbs.Contains("380d38e7-df9a-44eb-a3e0-6ac19a634231") ||
															!FeatureUnlockSystem.IsGameFeatureUnlocked("380d38e7-df9a-44eb-a3e0-6ac19a634231"));

			// Compass visibility follows this single id, which can override the Show that Show
			// just did.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("987541f4-49bb-4fbd-9107-a404b098ef17"))
			{
				_compassModule.Show(null);
			}
			else
			{
				_compassModule.Hide();
			}
		}

		/// <summary>
		/// First resets the slot to enabled, the glow to off and the glow tween to paused, then
		/// applies the state. Brewing shows the empty icon with a looping glow, Full shows the
		/// ready icon, and Locked or Disabled hide the slot. Any other state keeps the slot enabled
		/// with its previous sprite.
		/// </summary>
		public static void SetPotionSprite(UISprite slot, UISprite glow, Tween glowTween, Potion.PotionState state)
		{
			slot.enabled = true;
			glow.enabled = false;

			glowTween.Pause();

			switch (state)
			{
				case Potion.PotionState.Empty:
					slot.SelectSprite(SpriteID.HighResAtlas_explore_icon_potion_empty);
					break;
				case Potion.PotionState.Brewing:
					slot.SelectSprite(SpriteID.HighResAtlas_explore_icon_potion_empty);
					glow.enabled = true;

					glowTween.Play();
					break;
				case Potion.PotionState.Full:
					slot.SelectSprite(SpriteID.HighResAtlas_explore_icon_potion_ready);
					break;
				case Potion.PotionState.Locked:
				case Potion.PotionState.Disabled:
					slot.enabled = false;
					break;
			}
		}

		public static Tween[] CreatePotionGlowTweens(UISprite[] potionSlotGlows)
		{
			// Holds three tweens; RefreshPotions reads this array by slot index.
			Tween[] tweens = new Tween[3];

			for (int i = 0; i < potionSlotGlows.Length; ++i)
			{
				UISprite glow = potionSlotGlows[i];

				// Each glow's alpha goes from 0 to 0.49019608 over 0.8 s with a cubic ease-in, and
				// loops forever back and forth. SetPotionSprite plays or pauses it according to
				// the potion state.
				var tween = DOTween.To(f => glow.alpha = f, 0f, 0.49019608f, .8f).SetEase(Ease.InCubic);
				tween.SetLoops(-1, LoopType.Yoyo);

				tweens[i] = tween;
			}

			return tweens;
		}

		private void OnLeaveDungeon()
		{
			// Only clears the markers and updates the debug label; this handler rebuilds nothing.
			_compassModule.ClearPois();
			_currentZoneDungeonLabel.text = "Current zone :" + GameController.world.currentZone.areaName;
		}

		private void OnZoneStart()
		{
			_compassModule.ClearPois();
			// Rebuilds markers in zone mode and shows the zone name on the debug label.
			AddPoisToCompass(true);
			_currentZoneDungeonLabel.text = "Current zone :" + GameController.world.currentZone.areaName;
		}

		private void CurrentZone_OnEnterDungeon()
		{
			// Shows the dungeon name and size on the debug label, then rebuilds markers in dungeon
			// mode.
			_currentZoneDungeonLabel.text = "Current dungeon :" + GameController.world.currentZone.currentDungeon.areaName + " # size:" +
											GameController.world.currentZone.currentDungeon.size;
			_compassModule.ClearPois();
			AddPoisToCompass(false);
		}

		public void SetCompassFaded(bool faded)
		{
			_compassModule.faded = faded;
		}

		private void AddPoisToCompass(bool isZone)
		{
			// Runs on StaticUpdater, so the rebuild does not depend on this screen's GameObject
			// being active.
			StaticUpdater.instance.StartCoroutine(AddPoisDelayed(isZone));
		}

		/// <summary>
		/// Clears at once, waits one frame, then repopulates. It stops with nothing added when
		/// there is no zone or the zone is named defaultZone, and falls back to zone mode when
		/// there is no current dungeon.
		/// </summary>
		private IEnumerator AddPoisDelayed(bool isZone)
		{
			_compassModule.ClearPois();
			yield return null;

			if (GameController.world.currentZone == null || GameController.world.currentZone.areaName == "defaultZone")
			{
				yield break;
			}

			if (GameController.world.currentZone.currentDungeon == null)
			{
				isZone = true;
			}

			if (isZone)
			{
				_chestOverlay.Populate();
				_dungeonOverlay.Populate();
				_enemyOverlay.Populate();
				_portalOverlay.Populate();
				_throneOverlay.Populate();

				// Rift, destructible and waypoint markers are added in zones only when tester POIs
				// are enabled.
				if (CompassModule.showTesterPOIs)
				{
					_riftOverlay.Populate();
					_destructibleOverlay.Populate();
					_waypointOverlay.Populate();
				}
			}
			else
			{
				// When both triggers exist, their GameObjects become the dungeon's entrance and
				// exit portals. A failure is logged and the markers are still built.
				if (TriggerGlobals.GetTrigger("EntranceExitPortal") != null && TriggerGlobals.GetTrigger("EndPortal"))
				{
					//Setting up the dungeon's entrance/exit portals
					try
					{
						GameController.world.currentZone.currentDungeon.entrancePortal = TriggerGlobals.GetTrigger("EntranceExitPortal").gameObject;
						GameController.world.currentZone.currentDungeon.exitPortal = TriggerGlobals.GetTrigger("EndPortal").gameObject;
					}
					catch
					{
						Debug.LogError("Entrance or exit portals not found");
					}
				}


				// Compass coordinates use world x for x and world z for y.
				var coordinates = Vector2.zero;
				var enemyPois = GameController.world.currentZone.currentDungeon.enemySpawnManager.GetSpawnPoints();
				foreach (var enemySpawnPoint in enemyPois)
				{
					if ((enemySpawnPoint.enemy != null) && (enemySpawnPoint.enemy.enemyGo != null))
					{
						// Markers go only to enemies with a live GameObject that are ShardKeepers
						// or have a unique id, and that still have life. Unique enemies are tinted
						// (0.4, 0, 1); the rest are white.
						if ((enemySpawnPoint.enemy.type == EnemyData.EnemyType.ShardKeeper) || (enemySpawnPoint.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NotSet))
						{
							if (enemySpawnPoint.enemy.currentLife > 0)
							{
								var enemyBossPos = enemySpawnPoint.enemy.enemyGo.transform.localPosition;
								coordinates.x = enemyBossPos.x;
								coordinates.y = enemyBossPos.z;
								var demonPoi = new SimpleSpriteCompassPoi(_compassDemon, coordinates, _compassModule._compassPanel.gameObject, enemyBossPos, null);
								demonPoi.sprite = demonPoi.gameObject.GetComponent<UISprite>();
								demonPoi.sprite.color = enemySpawnPoint.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NotSet ? new Color(0.4f, 0f, 1) : Color.white;
								demonPoi.sprite.depth = 12;
								demonPoi.range = CompassPoi.Range.None;
								_enemyOverlay.AddPoi(demonPoi);
								demonPoi.visibleBasedOnRange = true;

								// The local handler captures this demonPoi and the shared
								// coordinates. On the kill it adds a red exit marker when an exit
								// portal is set, then removes the enemy marker.
								enemySpawnPoint.enemy.onKilled += handleKilled;

								void handleKilled()
								{
									if (GameController.world.currentZone.currentDungeon.exitPortal != null)
									{
										//Add exit compass marker
										coordinates = Vector2.zero;
										coordinates.x = GameController.world.currentZone.currentDungeon.exitPortal.transform.position.x;
										coordinates.y = GameController.world.currentZone.currentDungeon.exitPortal.transform.position.z;

										var portalPoi = new SimpleSpriteCompassPoi(_compassDungeonEntrance,
										                                           coordinates,
										                                           _compassModule._compassPanel.gameObject,
										                                           GameController.world.currentZone.currentDungeon.exitPortal.transform.position);
										portalPoi.sprite = portalPoi.gameObject.GetComponent<UISprite>();
										portalPoi.sprite.color = Color.red;
										portalPoi.sprite.depth = 12;
										portalPoi.range = CompassPoi.Range.None;
										_compassOverlay.AddPoi(portalPoi);
										portalPoi.visibleBasedOnRange = true;
									}

									_enemyOverlay.RemovePoi(demonPoi);
								}
							}
						}
					}
				}


				// A green entrance marker is added whenever the dungeon has an entrance portal.
				if (GameController.world.currentZone.currentDungeon.entrancePortal != null)
				{
					//Add entrance compass marker
					coordinates = Vector2.zero;
					coordinates.x = GameController.world.currentZone.currentDungeon.entrancePortal.transform.position.x;
					coordinates.y = GameController.world.currentZone.currentDungeon.entrancePortal.transform.position.z;

					var portalPoiEntrance = new SimpleSpriteCompassPoi(_compassDungeonEntrance,
					                                                   coordinates,
					                                                   _compassModule._compassPanel.gameObject,
					                                                   GameController.world.currentZone.currentDungeon.entrancePortal.transform.position);
					portalPoiEntrance.sprite = portalPoiEntrance.gameObject.GetComponent<UISprite>();
					portalPoiEntrance.sprite.color = Color.green;
					portalPoiEntrance.sprite.depth = 12;
					portalPoiEntrance.range = CompassPoi.Range.None;
					_compassOverlay.AddPoi(portalPoiEntrance);
					portalPoiEntrance.visibleBasedOnRange = true;
				}

				// In dungeons the enemy, chest and rift overlays always populate, and destructible
				// markers only with tester POIs.
				_enemyOverlay.Populate();
				_chestOverlay.Populate();
				_riftOverlay.Populate();
				
				if (CompassModule.showTesterPOIs)
				{
					_destructibleOverlay.Populate();
				}
				
			}
		}

		private void AnimateHeroLevel()
		{
			// Restarts the bulge and flash from the beginning, so a quick second level-up replays
			// them.
			_levelUpBulge.ResetToBeginning();
			_levelUpBulge.PlayForward();

			_levelUpFlash.ResetToBeginning();
			_levelUpFlash.PlayForward();

			RefreshLevel(false);
		}

		private void HandlePotionFinishBrew()
		{
			// Redraws every slot when any potion finishes brewing, then plays the indicator sound.
			RefreshPotions();
			UIAudio.Play("UI_PotionIndicator");
		}

		private void HideBreadcrumbs()
		{
			// Each flag is reset with its object so the next activation plays the pop-in.
			_codexBreadcrumb.SetActive(false);
			_codexBreadcrumbVisible = false;

			_journalBreadcrumb.SetActive(false);
			_journalBreadcrumbVisible = false;

			_mapBreadcrumb.SetActive(false);
			_mapBreadcrumbVisible = false;
		}

		private static void AnimateBreadcrumb(GameObject breadcrumb, TweenScale bounce, TweenAlpha alpha, ref bool breadcrumbVisible)
		{
			// Plays the scale and alpha pop-in and sound only when the breadcrumb goes from
			// inactive to active. An inactive breadcrumb resets the flag so its next activation
			// animates again.
			if (breadcrumb.activeSelf)
			{
				if (!breadcrumbVisible)
				{
					breadcrumbVisible = true;

					// Starting from zero scale keeps the breadcrumb from showing at full size for
					// a frame before the bounce tween takes over.
					breadcrumb.transform.localScale = Vector3.zero;

					bounce.ResetToBeginning();
					bounce.PlayForward();

					alpha.ResetToBeginning();
					alpha.PlayForward();

					UIAudio.Play("UI_Breadcrumb");
				}
			}
			else
			{
				breadcrumbVisible = false;
			}
		}

		private bool ShouldShowBreadcrumb(GameEventType gameEventType)
		{
			// the event must not be in our locked events, and there must be pending events to show
			return !_lockedGameEventBreadcrumbs.Contains(gameEventType) && Hero.breadcrumbManager.GetEventCount(gameEventType) > 0;
		}

		private bool ShouldShowBreadcrumb(IEnumerable<GameEventType> gameEventTypes)
		{
			// return true if there is a gameevent to show
			foreach (var e in gameEventTypes)
			{
				if (ShouldShowBreadcrumb(e))
				{
					return true;
				}
			}
			return false;
		}

		private bool ShouldShowBreadcrumb(string featureId)
		{
			// True when the feature is highlighted and not held for a running announcement.
			return FeatureUnlockSystem.IsGameFeatureHighlighted(featureId) && !_temporaryLockedBreadcrumbs.Contains(featureId);
		}
	}
}
