#define DEBUG_LEVEL_1
using System;
using Cinematics;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Common.Plugins.DeviceUtility;
using Seltalio.UI;
using UnityEngine;
using Seltalio.UI;
using System.Collections.Generic;
using Seltalio.Common;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using Newtonsoft.Json;
using Seltalio.data;
using ZoneSystem.Spawn;

#if UNITY_WINRT_8_1 || UNITY_WINRT_10_0
#endif

/// <summary>
/// Main access point for triggering all user-interfaces actions like screen transitions, popups etc.
/// </summary>
public partial class UIController : MonoBehaviour
{
    private const int NOTIFICATION_PROMPT_DELAY_SECONDS = 600; // 10 minutes
    private const float NOTIFICATION_PROMPT_COOLDOWN_HOURS = 24f * 1.5f; //1.5 days

    public static bool stoppingFromEditor;
    bool _attached;

    [SerializeField]
    #pragma warning disable 0169
    private GameObject _debugButton;
    #pragma warning restore 0169

    [SerializeField]
    private bool LOAD_NOTHING;

    [SerializeField]
    private bool showStartScreen;

    [SerializeField]
    public UIRoot uiRoot;

    public GameObject placeHolderCutscenePrefab;

    OSNotificationManager _osNotificationManager;

    // != 0 means backend updates for syncwith server are blocked
    int _backendUpdateBlocks;
    public bool backendUpdatesAllowed
    {
        get { return _backendUpdateBlocks == 0; }
    }

    public void PauseBackendUpdates()
    {
        _backendUpdateBlocks++;
    }

    public void ResumeBackendUpdates()
    {
        _backendUpdateBlocks--;
    }

    /// <summary>
    /// [Re]Initialization status of the UI system. Force by setting to false.
    /// </summary>
    private static bool _initialized;
    /// <summary>
    /// The singleton instance reference.
    /// </summary>
    private static UIController _instance;

    /// <summary>
    /// GameObject to set as the parent of all UI screens (That is added to the navigation stack).
    /// </summary>
    [SerializeField]
    private GameObject screenAnchor;
    private ScreenManager _screenManager;
    
    /// <summary>
    /// GameObject to set as parent of all UI popups.
    /// </summary>
    [SerializeField]
    private GameObject popupAnchor;
    private PopupManager _popupManager;

    [SerializeField]
    private Camera lootCamera;

    private NotificationManager _notificationManager;

    public GameObject ui3DPool;

    [SerializeField]
    private GameObject _swordLights;

    [SerializeField]
    private GameObject _generalLights;

    [SerializeField]
    private GameObject _shardOreLights;

    [SerializeField]
    private GameObject _lootLights;

    private NameTagManager _nameTagManager;
    private bool _compassFaded;

    // only used on phones
    public Camera camera2DBack;
    public Camera camera3DBack;

    // only for tablets
    public Camera camera2DLow;
    public Camera camera3DLow;

    // iPhone5 or higher
    public Camera camera2DMid;
    public Camera camera3DMid;

    public Camera camera2DTop;

    [SerializeField]
    private UITexture _fadeTexture;
    Texture2D _blankTex;

    private TutorialMessageModule _tutorialMessageModule;

    [NonSerialized]
    public bool dailyDemonToAnimate;

    ProgressOverlayModule _progressOverlay;

    public UIController.LightType lightType { get; set; }

    #region Unity handled methods
    #pragma warning disable 0219
    [UsedImplicitly]
    void Awake()
    {
        if (showStartScreen)
        {
            StartUp.FakeStartUp();
        }
    }
    #pragma warning restore 0219
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameState currentState = GameController.gameStateManager.currentState;
                if (currentState == GameState.Combat)
                {
                    PauseCombat();
                }
                else if (currentState == GameState.Explore)
                {
                    DeviceUtility.ShowNativePopup("Exit Dawnbringer", "Are you sure you want to exit Dawnbringer?", "Cancel", "Exit", (s => { if (s.Equals("Exit")) { Application.Quit(); } }));
                }
                else if (currentState == GameState.Menu)
                {
                    if (GetTopmostPopup() != null)
                    {
                        GetTopmostPopup().Close();
                    }
                    else
                    {
                        _screenManager.GoBack(TransitionType.Override);
                    }
                }
            }
        }
    }

    #endregion

    public event Action onTopmostPopupChange
    {
        add { _popupManager.OnTopmostPopupChange += value; }
        remove { _popupManager.OnTopmostPopupChange -= value; }
    }

    public void PauseCombat()
    {
        if (!CombatManager.enemyAboutToDie && !GameWrapper.IsPaused() && !CombatManager.isPaused && GetTopmostPopup() == null)
        {
            CreatePopup<CombatPopup>();
        }
    }

    public void InitializeUI()
    {
        if (_initialized || LOAD_NOTHING)
        {
            return;
        }
        _initialized = true;

        _instance.InitPopupManager();
        _instance.InitNotificationManager();
        _instance.InitScreenManager();

        GameEventManager.onGameEventFired += OnGameEventFired;

        _progressOverlay = ModuleFactory.CreateModule<ProgressOverlayModule>(uiRoot.gameObject, string.Empty);
        _progressOverlay.Hide();
        ClearStackAndPushScreen<FrontScreen>();
        GameController.gameStateManager.onEnterState += OnEnterGameState;
        GameController.gameStateManager.onExitState += OnExitGameState;
        OnEnterGameState(GameController.gameStateManager.currentState);
        quickLootModule = ModuleFactory.CreateModule<QuickLootContainerModule>(uiRoot.gameObject, string.Empty);
        quickLootModule.onLevelUp += ShowHeroLevelUp;
        _notificationManager.onQueueChange += quickLootModule.UpdateVisibility;
        _tutorialMessageModule = ModuleFactory.CreateModule<TutorialMessageModule>(uiRoot.gameObject, string.Empty);

        _osNotificationManager = new OSNotificationManager();
        if (OSNotificationManager.notificationPromptAccepted)
        {
            _osNotificationManager.RegisterForNotifications();
        }

        _osNotificationManager.StartUp();

        // configure the Craft message when enter zone
        GameController.world.onEnterZone += () =>
        {
             CreateRegionChangeNotification(GameController.world.currentZone.displayName, string.Empty, SpriteID.None, null);
        };

        //configure the Craft message when enter region
        GameController.world.regionTracker.onEnterRegion += region =>
        {
            string regionReminder = string.Empty;
            SpriteID reminderIcon = SpriteID.None;
            QuestObjectiveAbs reminderObjective = null;

            CreateRegionReminders(region, ref regionReminder, ref reminderIcon, ref reminderObjective);

            CreateRegionChangeNotification(region.displayName, regionReminder, reminderIcon, reminderObjective);
        };

        GameController.world.onEnterDungeon += CreateDungeonNotification;

        lootCamera.gameObject.SetActive(false);
        CamUtil.GetCameraForLayer(20);
        CamUtil.GetCameraForLayer(27);
        CamUtil.GetCameraForLayer(29);
        CamUtil.GetCameraForLayer(31);
        CamUtil.GetCameraForLayer(21);
        CamUtil.GetCameraForLayer(28);
        CamUtil.GetCameraForLayer(30);

        lootCamera.gameObject.SetActive(true);
        SetMenuLights(LightType.General);
        AttachToHero();

        // Remove notifications if we start loading a new scene.
        // This could for example be if you are auto walking and on the edge of a zone or dungeon boundary.
        // We don't want the "Crossing over to xxx" notification then.
        SceneLoader.onPrepForLoading += () =>
        {
            _notificationManager.ClearCategory(NotificationManager.Category.RegionChange);
        };

#if DEBUG_LEVEL_1
        _debugButton.SetActive(false);
#endif
    }

    void CreateRegionReminders(Region region, ref string regionReminder, ref SpriteID reminderIcon, ref QuestObjectiveAbs reminderObjective)
    {
        reminderObjective = null;

        //daily challenge ready at the fall
        if (region.regionId == Zone.RegionId.OuterSanctumTheFall && Hero.questManager.dailyQuestState == DailyQuestManager.State.Ready)
        {
            regionReminder = Strings.UI.DailyTitle;
            reminderIcon = SpriteID.HighResAtlas_icon_map_quest_daily;
            return;
        }

        //and an use case for an objective in this region
        if (Hero.questManager.mainQuest != null && (Hero.questManager.mainQuest.currentObjective.location.regionId == region.regionId || Hero.questManager.mainQuest.currentObjective.location.regionId == Zone.RegionId.Anywhere) && (Hero.questManager.mainQuest.currentObjective.location.zoneId == GameController.world.currentZone.zoneId || Hero.questManager.mainQuest.currentObjective.location.zoneId == Zone.ZoneId.Anywhere))
        {
            regionReminder = Hero.questManager.mainQuest.currentObjective.objectivePresentation.GetTitle() + " " + Hero.questManager.mainQuest.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
            reminderIcon = SpriteID.HighResAtlas_icon_map_quest_relic;
            reminderObjective = Hero.questManager.mainQuest.currentObjective;
            return;
        }

        if (Hero.questManager.missionManager != null)
        {
            Mission[] missions =
            {
                Hero.questManager.missionManager.easyMission,
                Hero.questManager.missionManager.hardMission,
                Hero.questManager.missionManager.epicMission
            };
            foreach (Mission mission in missions)
            {
                if (mission != null && mission.isComplete == false && mission.currentObjective.location.regionId == region.regionId)
                {
                    DungeonObjective dungeonObjective = mission.objective as DungeonObjective;
                    if (dungeonObjective != null)
                    {
                        if (Hero.isInsideDungeon && !GameController.world.currentZone.currentDungeon.MatchesDungeonQuestEventArgs((DungeonQuestEventArgs)dungeonObjective.questEventArgs[0]))
                        {
                            continue;
                        }
                    }

                    regionReminder = mission.currentObjective.objectivePresentation.GetTitle() + " " + mission.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
                    reminderIcon = SpriteID.HighResAtlas_icon_map_quest_mission;
                    reminderObjective = mission.currentObjective;
                    return;
                }
            }
        }

        regionReminder = string.Empty;
        reminderIcon = SpriteID.None;
    }

    public void AttachToHero()
    {
        if(!_attached)
        {
            _attached = true;
            Hero.lootManager.onCelebrateLoot += StartLootCelebration;
            Hero.lootManager.onLoot += StartQuickLoot;
            Hero.lootManager.onCollect += NotifyCollectLoot;
            Hero.questManager.OnQuestObjectiveCompleted += HandleQuestObjectiveCompleted;
            Hero.questManager.OnDailyQuestStateChange += HandleDailyQuestStateChange;
            _notificationManager.ClearQueue();
            _notificationManager.featureEnabled = FeatureUnlockSystem.IsGameFeatureUnlocked("ba8819da-c9cf-40da-98e9-cda921ddff04");

            Hero.inventory.onMaterialCharge += quickLootModule.SyncMaterialCharge;
            quickLootModule.UpdateInventoryFromHero();

            // Update Notification Promt to "sync" protocol after detecting changes
            if ( !OSNotificationManager.notificationPromptAccepted && 
                !Settings.pushNotificationsEnabled)
            {
                Hero.playerProfile.dataStore.AddChangedHandler(DataKey.PushNotificationsEnabled, (key) =>
                {
                    var promptStatus = Hero.playerProfile.dataStore.GetValue<bool>(key);
                    if(promptStatus && !OSNotificationManager.notificationPromptAccepted)
                    {
                        OSNotificationManager.notificationPromptAccepted = true;
                        _osNotificationManager.RegisterForNotifications();
                    }
                });
            }
        }
    }

    public void DetachFromHero()
    {
        if(_attached)
        {
            _attached = false;
            Hero.lootManager.onCelebrateLoot -= StartLootCelebration;
            Hero.lootManager.onLoot -= StartQuickLoot;
            Hero.lootManager.onCollect -= NotifyCollectLoot;
            Hero.questManager.OnQuestObjectiveCompleted -= HandleQuestObjectiveCompleted;
            Hero.questManager.OnDailyQuestStateChange -= HandleDailyQuestStateChange;
            Hero.inventory.onMaterialCharge -= quickLootModule.SyncMaterialCharge;
            _notificationManager.ClearQueue();
        }
    }

    private void HandleDailyQuestStateChange(DailyQuestManager.State state)
    {
        if (state == DailyQuestManager.State.Cooldown)
        {
            dailyDemonToAnimate = true;
        }
    }

    private void HandleQuestObjectiveCompleted(QuestObjectiveAbs objective)
    {
        mainQuestObjectiveToAnimate = true;
        mainQuestRelicProgressToAnimate = false;
    }

    public bool RemindUnverifiedPurchases()
    {
        if(Hero.playerProfile.iapRevalidationQueue.Count > 0)
        {
#pragma warning disable 0618
            CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_OpenShopForUnverifiedPurchases);
#pragma warning restore 0618
            return true;
        }
        return false;
    }

    public void PromptForNotifications()
    {
        if(OSNotificationManager.notificationPromptAccepted)
        {
            return;
        }

        DateTime lastNotificationReminder = Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.LastNotificationReminder);
        if(lastNotificationReminder == DateTime.MinValue)
        {
            lastNotificationReminder = DateTime.UtcNow;
            Hero.playerProfile.dataStore.SetValue(DataKey.LastNotificationReminder, lastNotificationReminder);
        }

        TimeSpan timeSinceLastReminder = DateTime.UtcNow - Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.LastNotificationReminder);
        if (Hero.playerProfile.isTutorialOver && timeSinceLastReminder.TotalHours >= NOTIFICATION_PROMPT_COOLDOWN_HOURS)
        {
            Hero.playerProfile.dataStore.SetValue<DateTime>(DataKey.LastNotificationReminder, DateTime.UtcNow);
            Action acceptAction = () => { Seltalio.data.Settings.pushNotificationsEnabled = true; };
            Action cancelAction = () => { Seltalio.data.Settings.pushNotificationsEnabled = false; };
            CreateNotificationPopup(acceptAction, cancelAction);


        }
    }

    private void ShowHeroLevelUp(int newLevel)
    {
        if (GameController.gameStateManager.currentState == GameState.Explore)
        {
            ExploreScreen explore = GetTopScreen() as ExploreScreen;
            if (explore)
            {
                explore.ShowLevelUpMessage(newLevel);
            }
        }
        Hero.FireLevelUpEffect();
    }

    private void OnEnterGameState(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.Menu:
                _notificationManager.PauseCategory(NotificationManager.Category.Reminder);            
                UpdateGameCameraForMenuState();
                break;
            case GameState.Explore:
                if (_screenManager.GetTopScreenType() != typeof (ExploreScreen))
                {
                    ClearStackAndPushScreen<ExploreScreen>();
                }
                break;
            case GameState.Combat:
                if (_screenManager.GetTopScreenType() != typeof (CombatScreen))
                {
                    ClearStackAndPushScreen<CombatScreen>();
                }
                break;
            case GameState.CombatPause:
                break;
            case GameState.Cinematic:
                break;
        }
    }

    private void OnExitGameState(GameState gameState)
    {        
        switch (gameState)
        {
            case GameState.None:
                break;
            case GameState.Menu:
                GameObject camera = DorteVan.GameCamera.gameObject;
                camera.SetActive(true);
                _notificationManager.ResumeCategory(NotificationManager.Category.Reminder, 0f, true);
                break;
            case GameState.Explore:
                break;
            case GameState.Combat:
                break;
            case GameState.CombatPause:
                break;
            case GameState.Cinematic:
                break;
        }
    }


    /// <summary>
    /// Controls the GameCamera visibility.
    /// Menu 3D Scene requires the GameCamera to be inactive, to save CPU and GPU resources
    /// </summary>
    private void UpdateGameCameraForMenuState()
    {
        if (GameController.gameStateManager.currentState == GameState.Menu)
        {
            UIScreen screen = GetTopScreen();
            UIPopupI popup = GetTopmostPopup();
            if (popup == null)
            {
#pragma warning disable 0252
                if (screen != null && screen.isFullyOpaque == true)
#pragma warning restore 0252
                {
                    DorteVan.GameCamera.gameObject.SetActive(false);
                }
                else
                {
                    DorteVan.GameCamera.gameObject.SetActive(true);
                }
            }
            else
            {
                if (popup.AllowsGameCameraOff())
                {
                    DorteVan.GameCamera.gameObject.SetActive(false);
                } 
                else if (screen != null && screen.isFullyOpaque)
                {
                    DorteVan.GameCamera.gameObject.SetActive(false);
                }
                else
                {
                    DorteVan.GameCamera.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            DorteVan.GameCamera.gameObject.SetActive(true);
        }
    }

    public bool TouchMayBeAvailable()
    {
        if(_screenManager == null)
        {
            return true;
        }

        return _screenManager.TouchMayBeAvailable();
    }

    #region ApplicationEvents

    void OnApplicationQuit()
    {
        // Backend synchronization (/safe save/)
        if(backendUpdatesAllowed)
        {
            if (_osNotificationManager != null)
            {
                _osNotificationManager.ShutDown();
            }

            Hero.AutosaveSyncProfile();
        }
        else
        {
            Hero.AutosaveProfileImmediate();
        }
    }

    [UsedImplicitly]
    void OnApplicationFocus(bool focus)
    {
        if ( GameController.gameStateManager.currentState == GameState.Combat && !CombatManager.enemyAboutToDie && !CombatManager.heroAboutToDie )
        {
            if ( GetTopmostPopup() == null && !CombatManager.isPaused && !GameWrapper.IsPaused() )
            {
                CreatePopup<CombatPopup>();
            }
        }
        else 
        { 
            GameInterface.StopHero();
        }
    }

    [UsedImplicitly]
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            OnApplicationQuit();
        }
        else if(backendUpdatesAllowed) // Away for break: backend sync if allowed
        {
            // Back from break --> If in combat popup handles resuming procedure
            if ( GameController.gameStateManager.currentState != GameState.Combat )
            {
                Hero.SyncProfileAfterResume( ( reason, updateNeeded ) =>
                    { 
                        if(!string.IsNullOrEmpty(reason) ) CreateMessagePopup(Strings.UI.Title_Saved_Game, reason);
                    } );
            }

            OnlineData.Update();
            if (_osNotificationManager != null)
            {
                _osNotificationManager.StartUp();   // this will re-register notifications if accepted
            }
		}
    }
    #endregion

    #region Account Management

    #endregion

    #region Cutscene Management


    public void PlayPlaceholderCutscene(string titleOfCutscene, int seconds, Action onCutsceneFinish)
    {
        GameObject placeHolderCutscene = Instantiate(placeHolderCutscenePrefab);

        if (placeHolderCutscene != null)
        {
            PlaceHolderCutscene cutScene = placeHolderCutscene.GetComponent<PlaceHolderCutscene>();

            //Set parent and scale to be 1 for maximum precision
            placeHolderCutscene.transform.parent = screenAnchor.transform;
            placeHolderCutscene.transform.localScale = Vector3.one;

            cutScene.StartCutscene(titleOfCutscene, onCutsceneFinish, seconds);

        }
    }

    #endregion

    #region Game Event Side Effects
    /// <summary>
    /// Handle side effects of game events like sounds.
    /// </summary>
    /// <param name="gameEvent">The game event that has occurred.</param>
    private void OnGameEventFired(GameEvent gameEvent)
    {
        UIScreen topScreen = _screenManager.GetTopScreenType() != null ? _screenManager.GetTopScreen() : null;
        if (topScreen != null)
        {
            topScreen.OnEventFired(gameEvent);
        }
    }
    #endregion

    #region Instance helpers

    /// <summary>
    /// Get the singleton instance.
    /// </summary>
    public static UIController instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }
            
            _instance = FindObjectOfType(typeof(UIController)) as UIController;
            if (_instance == null)
            {
                GameObject uiRoot = Resources.Load<GameObject>("ui/ui");
                _instance = Instantiate(uiRoot).GetComponent<UIController>();
                _instance.gameObject.name = "_ui";
                _instance.transform.SetAsFirstSibling();
            }
            DontDestroyOnLoad(_instance.gameObject);
            return _instance;
        }
    }

    #endregion

    #region Screens
    private void InitScreenManager()
    {
        if(_screenManager == null)
        {
            _screenManager = new ScreenManager(screenAnchor);
        }
    }

    public void PushDebugDashScreen()
    {
        GameController.gameStateManager.TryMenu();
        _screenManager.PushScreen<DebugDashScreen>();
    }

    public void PushScreen<T> (object payload = null) where T : UIScreen
    {
        _screenManager.PushScreen<T>(payload);
    }

    public void PushScreen (Type screenType, object payload = null)
    {
        _screenManager.PushScreen(screenType, payload);
    }

    public void ClearStackAndPushScreen<T>(object payload = null) where T : UIScreen
    {
        _screenManager.ClearStackAndPushScreen<T>(payload);
    }

    public void GoBack(TransitionType transType = TransitionType.None)
    {
        _screenManager.GoBack(transType);
    }

    /// <summary>
    /// Get the type of screen currently on top of the stack, without constructing it.
    /// </summary>
    /// <returns></returns>
    public Type GetTopScreenType()
    {
        return _screenManager.GetTopScreenType();
    }

    /// <summary>
    /// Get the current topmost screen. Note that this may be null shortly after pushing / popping screens.
    /// </summary>
    /// <returns></returns>
    public UIScreen GetTopScreen()
    {
        return _screenManager.GetTopScreen();
    }

#pragma warning disable 0618
    #region OpenPage
    public void ShowPlayerScreen(ContentType contentType)
    {
        switch (GameController.gameStateManager.currentState)
        {
            case GameState.Menu:
            case GameState.Explore:
                CloseAllPopups();
                if (_screenManager.GetTopScreenType() != typeof(PlayerScreen))
                {
                    PushScreen<PlayerScreen>();
                }
                PlayerScreen playerScreen = GetTopScreen() as PlayerScreen;
                if (playerScreen != null)
                {
                    playerScreen.OpenSection(contentType);
                }
                else
                {
                    Log.Error("Expected PlayerScreen but the current topmost screen is " + GetTopScreenType());
                }
                break;
        }
    }
    #endregion
#pragma warning restore 0618

    public void StartNpcDialog(NpcDialogData.Category category, Action dialogFinishAction, CutsceneObject cutsceneObject = null, string dialogKey = null, bool autoDialog = false, NpcDialog dialogOverrider = null, bool skippable = true)
    {
        NpcDialog dialog;
        if (dialogOverrider != null)
        {
            dialog = dialogOverrider;
        } 
        else
        {
            dialog = NpcDialogData.datasource.Get(category, dialogKey);
        }

        if (dialog == null)
        {
            Log.Error("A dialog for key {0} was not found in category {1}".Populate(dialogKey ?? "(null)", category));
            return;
        }

        _screenManager.ClearStackAndPushScreen<NpcDialogScreen>(new NpcDialogScreen.Payload
        {
            dialog = dialog,
            npcDialogCutscene = cutsceneObject,
            finishAction = dialogFinishAction,
            autoDialog = autoDialog,
            skippable = skippable
        }); 
    }

    public void ContinueNpcDialog()
    {
        NpcDialogScreen screen = GetTopScreen() as NpcDialogScreen;

        if (screen)
        {
            screen.Skip();
        } 
        else
        {
            Log.Error("Tried to continue NPC dialog screen but the current topmost screen is " + GetTopScreenType().Name);
        }
    }

    #endregion

    #region Popups

    void InitPopupManager()
    {
        if (_popupManager == null)
        {
            _popupManager = new PopupManager(popupAnchor);
            _popupManager.OnTopmostPopupChange += UpdateGameCameraForMenuState;
        }
    }

    public void CloseAllPopups()
    {
        _popupManager.CloseAll();
    }

    public UIPopupI GetTopmostPopup()
    {
        return _popupManager.GetTopmostPopup();
    }

    public void CreatePopup<T>() where T : UIPopupI
    {
        _popupManager.ShowPopup<T>();
    }

    public void CreateMessagePopup(string title, string message, string acceptText, string dismissText, Action<UIPopupI> finishAction = null)
    {
        _popupManager.ShowPopup<MessagePopup>(new MessagePopup.Payload { title = title, message = message, acceptButtonText = acceptText, dismissButtonText = dismissText }, null, finishAction);
    }

    public void CreateMessagePopup(string title, string message, Action<UIPopupI> finishAction = null)
    {
        _popupManager.ShowPopup<MessagePopup>(new MessagePopup.Payload { title = title, message = message }, null, finishAction);
    }

    public void CreateMessagePopup(string message, Action<UIPopupI> finishAction = null)
    {
        _popupManager.ShowPopup<MessagePopup>(new MessagePopup.Payload { title = Strings.AppName, message = message }, null, finishAction);
    }

    public void CreateWayPointTravelHerePopup(WayPoint destination, Action<UIPopupI> onClose)
    {
        ZoneTravelPopup.Payload payload = ZoneTravelPopup.Payload.EnterZone(GameController.world.currentZone.zoneId, destination.position, destination.rotation, destination.location.regionId);
        _popupManager.ShowPopup<ZoneTravelPopup>(payload, null, onClose);
    }
    public void CreateZoneTravelPopup(Zone.ZoneId destinationZone, Action<UIPopupI> onClose = null)
    {
        ZoneTravelPopup.Payload payload = ZoneTravelPopup.Payload.EnterZone(destinationZone);
        _popupManager.ShowPopup<ZoneTravelPopup>(payload, null, onClose);
    }

    public void CreateZoneTravelPopup(Zone.ZoneId destinationZone, Vector3 spawnPos, Quaternion spawnRot, Zone.RegionId region, Action<UIPopupI> onClose)
    {
        ZoneTravelPopup.Payload payload = ZoneTravelPopup.Payload.EnterZone(destinationZone, spawnPos, spawnRot, region);
        _popupManager.ShowPopup<ZoneTravelPopup>(payload, null, onClose);
    }

    public void CreateDungeonPopup(DungeonEntrance entrance, Action<UIPopupI> finishAction = null)
    {
        _popupManager.ShowPopup<DungeonPopup>(new DungeonPopup.Payload { entrance = entrance }, null, finishAction);
    }

    public void CreateDungeonExitPopup(Action<UIPopupI> onClose = null)
    {
        _popupManager.ShowPopup<DungeonPopup>(new DungeonPopup.Payload {
            entrance = GameController.world.currentZone.currentDungeon.entrance,
            travelType = DungeonPopup.Payload.TravelType.ExitDungeon
        }, null, onClose);
    }

    public void CreateGoldConfirmationPopup(GoldConfirmationPopup.GoldConfirmationPayload payload,
        Action<UIPopupI> onClose)
    {
        _popupManager.ShowPopup<GoldConfirmationPopup>(payload, null, onClose);
    }

    public bool CreateShopPopup(DataKey payload, Action<UIPopupI> onClose = null)
    {
        if (OnlineData.data.blockShopAccess)
        {
            CreateMessagePopup(Strings.Shop.Shop_MessageTitle_ShopClosed, Strings.Shop.Shop_Message_ShopClosed, onClose);
            return false;
        }

        if (FeatureUnlockSystem.IsGameFeatureUnlocked("36cceeb7-b199-44d8-88a2-369d71ae8118")
            && FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65")
            && FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e")
            && FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f"))
        {
            _popupManager.ShowPopup<ShopPopup>(payload, null, onClose);
            return true;
        }

        CreateMessagePopup(Strings.Shop.Shop_MessageTitle_ShopLocked, Strings.Shop.Shop_Message_ShopLocked, onClose);
        return false;
    }

    public void CreateNeedMaterialsPopup(MaterialsNeededPopup.MaterialBundle payload, Action<UIPopupI> onClose = null)
    {
        _popupManager.ShowPopup<MaterialsNeededPopup>(payload,null, onClose);
    }

    public void CreateTitaniteNeededPopup(int payload, Action<UIPopupI> onCloseEvent = null)
    {
        _popupManager.ShowPopup<TitaniteNeededPopup>(payload, null, onCloseEvent);
    }

    public void CreateUnlockPotionPopup(Potion p, Action<UIPopupI> closeEvent)
    {
        _popupManager.ShowPopup<UnlockPotionPopup>(p, null, closeEvent);
    }

    public void CreateUpgradePreviewPopup(GearType type, Action<UIPopupI> closeEvent)
    {
        _popupManager.ShowPopup<UpgradePreviewPopup>(type, null, closeEvent);
    }

    public void CreatePotionPopup(Action<UIPopupI> closeAction = null)
    {
        _popupManager.ShowPopup<PotionPopup>(null, (p) =>
        {
            if (AdManager.MayShowInterstitial())
            {
                AdManager.Show(AdLocations.potionInterstitial);
            }
        }, closeAction);
    }

    public void CreateMainQuestPopup(Action<UIPopupI> closeAction)
    {
        _popupManager.ShowPopup<MainQuestPopup>(null, null, closeAction);
    }

    public void CreateDailyQuestPopup(Action<UIPopupI> closeEvent = null)
    {
        _popupManager.ShowPopup<DailyQuestPopup>(null, null, closeEvent);
    }

    public void CreateHealAfterDeathPopup(Action<UIPopupI> closeEvent = null)
    {
        _popupManager.ShowPopup<HealAfterDeathPopup>(null, null, closeEvent);
    }

    public void CreateMissionPopup(MissionsBundle payload, Action<UIPopupI> closeEvent = null)
    {
        _popupManager.ShowPopup<MissionPopup>(payload, null, closeEvent);
    }

    public void CreateShardInfoPopup(Shard shard, Action<UIPopupI> closeAction)
    {
        _popupManager.ShowPopup<ShardInfoPopup>(shard, null, closeAction);
    }

    public void CreateShardEvolvePopup(Action<UIPopupI> closeAction, params Shard[] shards)
    {
        _popupManager.ShowPopup<ShardEvolvePopup>(shards, null, closeAction);
    }

    public void CreateSelectGamePopup(PlayerProfile local, PlayerProfile cloud, Action<UIPopupI> closeAction)
    {
        _popupManager.ShowPopup<SelectGamePopup>(new SelectGamePopup.Payload { localProfile = local, cloudProfile = cloud }, null, closeAction);
    }

    public void CreateNotificationPopup(Action acceptAction, Action cancelAction = null)
    {
        _popupManager.ShowPopup<NotificationPopup>(null, null, popup =>
        {
            if (popup.result == UIPopupI.Result.Accepted)
            {
                acceptAction.SafeInvoke();
            }
            else
            {
                cancelAction.SafeInvoke();
            }
        });
    }

    public void CreateNewUpdatePopup(string updateMsg, string url)
    {
        _popupManager.ShowPopup<NewUpdatePopup>(new NewUpdatePopup.Payload { updateMessage = updateMsg, updateUrl = url });
    }

    public void CreateFakeLoginPopup(Action<UIPopupI> closeAction)
    {
        _popupManager.ShowPopup<FakeLoginPopup>(null, null, closeAction);
    }
    #endregion

    public Camera GetLootCamera()
    {
        return lootCamera;
    }

    #region Celebration

    #region Shortcuts

    /// <summary>
    /// Celebrate combat victory by level up and/or loot
    /// </summary>
    public void StartVictoryCelebration(Action postFadeInAction, Action preFadeOutAction, Action closeAction, List<Loot> lootItems)
    {
        bool overlaysPrevious = _popupManager.GetTopmostPopup() != null;
        CelebrationPayload payload = new CelebrationPayload(overlaysPrevious, postFadeInAction, preFadeOutAction, lootItems);
        if (payload.items.Count > 0 && payload.items[0].kind == CelebrationItem.Kind.XP)
        {
            CombatSummary cs = payload.items[0].combatSummary;
            cs.showVictoryWithXP = true;
            payload.items[0].combatSummary = cs;
        }
        else
        {
            payload.items.Insert(0, CelebrationItem.Victory());
        }
        _popupManager.ShowPopup<CelebrationPopup>(payload, null, popup => closeAction.SafeInvoke());

        //Sync after popup has been constructed
        quickLootModule.SyncCelebrationLoot(lootItems);
    }

    /// <summary>
    /// Show defeat
    /// </summary>
    public void StartDefeatAnimation(Action defeatPreFadeOutAction, Action closeAction)
    {
        bool overlaysPrevious = _popupManager.GetTopmostPopup() != null;
        _popupManager.ShowPopup<CelebrationPopup>(new CelebrationPayload(overlaysPrevious, null, null, CelebrationItem.Defeat(defeatPreFadeOutAction)), null,
            popup => closeAction.SafeInvoke());
    }

    /// <summary>
    /// Loot celebration, just pickup
    /// </summary>
    public void StartLootCelebration(Action postFadeInAction, Action preFadeOutAction, Action closeAction, List<Loot> lootItems)
    {
        bool overlaysPrevious = _popupManager.GetTopmostPopup() != null;
        _popupManager.ShowPopup<CelebrationPopup>(new CelebrationPayload(overlaysPrevious, postFadeInAction, preFadeOutAction, lootItems), null,
            popup => closeAction.SafeInvoke());

        //Sync after popup has been constructed
        quickLootModule.SyncCelebrationLoot(lootItems);
    }
    #endregion

    public QuickLootContainerModule quickLootModule { get; set; }

    void NotifyCollectLoot(List<Loot> lootItems)
    {
        quickLootModule.SyncCelebrationLoot(lootItems);
    }

    #endregion

    #region Notifications


    private void InitNotificationManager()
    {
        if (_notificationManager == null)
        {
            _notificationManager = new NotificationManager(screenAnchor);
        }
    }

    public void CreateMissionNotification(NotificationManager.Category[] categories, Action clickAction, string mainTitle = "", string subTitle = "", SpriteID iconSprite = SpriteID.None)
    {
        _notificationManager.EnqueueNotification(NotificationType.MissionCompleteNotification, categories, new IconTextNotification.Payload {subTitle = subTitle, title = mainTitle, iconSprite = iconSprite, audioKey = "UI_MissionCompleted", onFullyShown = () => ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.MissionComplete)}, clickAction);
    }

    public void CreateIconMainTitleSubtitleNotification(NotificationManager.Category[] categories, Action clickAction, string mainTitle = "", string subTitle = "", string subTitle2 = "", SpriteID iconSprite = SpriteID.None)
    {
        _notificationManager.EnqueueNotification(NotificationType.IconMainTitleSubTitleNotification, categories, new IconTextNotification.Payload {subTitle = subTitle, subTitle2 = subTitle2, title = mainTitle, iconSprite = iconSprite}, clickAction);
    }

    public void CreateGearReminder(NotificationManager.Category[] categories, List<GearType> gearType, string mainTitle = "", string subTitle = "")
    {
        Action onFullyShown = null;
        SpriteID spriteID = SpriteID.None;

        for (int i = 0; i < gearType.Count; i++)
        {
            switch (gearType[i])
            {
                case GearType.Sword:
                    ExploreScreen.LockGameEventTypeBreadcrumb(GameEventType.SwordForgingCompleted);
                    spriteID = SpriteID.HighResAtlas_sidebar_icon_sword;
                    onFullyShown += () => { ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.SwordForgingCompleted); };
                    break;
                case GearType.Armor:
                    ExploreScreen.LockGameEventTypeBreadcrumb(GameEventType.ArmorForgingCompleted);
                    spriteID = SpriteID.HighResAtlas_sidebar_icon_armor;
                    onFullyShown += () => { ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.ArmorForgingCompleted); };
                    break;
                case GearType.Helmet:
                    ExploreScreen.LockGameEventTypeBreadcrumb(GameEventType.HelmetForgingCompleted);
                    spriteID = SpriteID.HighResAtlas_sidebar_icon_helmet;
                    onFullyShown += () => { ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.HelmetForgingCompleted); };
                    break;
            }
        }

        if (gearType.Count > 1)
        {
            spriteID = SpriteID.HighResAtlas_icon_gear_notification;
        }

        _notificationManager.EnqueueNotification(NotificationType.IconMainTitleSubTitleNotification, categories, new IconTextNotification.Payload { subTitle = subTitle, title = mainTitle, iconSprite = spriteID, onFullyShown = onFullyShown }, () => { PushScreen<PlayerScreen>(); });
    }

    public void CreateGearNotification(NotificationManager.Category[] categories, Action clickAction, string mainTitle = "", string subTitle = "", SpriteID iconSprite = SpriteID.None, GameEventType showBreadcrumbForGameEventType = GameEventType.None)
    {
        Action onFullyShown = null;
        switch (showBreadcrumbForGameEventType)
        {
            case GameEventType.SwordForgingCompleted:
                onFullyShown += () => { ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.SwordForgingCompleted); };
                break;
            case GameEventType.ArmorForgingCompleted:
                onFullyShown += () => { ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.ArmorForgingCompleted); };
                break;
            case GameEventType.HelmetForgingCompleted:
                onFullyShown += () => { ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.HelmetForgingCompleted); };
                break;
        }

        _notificationManager.EnqueueNotification(NotificationType.GearNotification, categories, new IconTextNotification.Payload { subTitle = subTitle, title = mainTitle, iconSprite = iconSprite, onFullyShown = onFullyShown }, clickAction);
    }

    public void CreateDailyQuestNotification(NotificationManager.Category[] categories, Action clickAction, string mainTitle = "", string subTitle = "", SpriteID iconSprite = SpriteID.None)
    {
        _notificationManager.EnqueueNotification(NotificationType.DailyChallengeNotification, categories, new IconTextNotification.Payload { subTitle = subTitle, title = mainTitle, iconSprite = iconSprite, onFullyShown = () => ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.DailyDemonReady) }, clickAction);
    }

    public void CreateMainQuestNotification(Action clickAction, string mainTitle = "", string subTitle = "", string subTitle2 = "", bool isReminder = false)
    {
        NotificationManager.Category[] notificationCategory = {NotificationManager.Category.MainQuest};

        if (isReminder)
        {
            notificationCategory = new[] {NotificationManager.Category.Reminder};
            clickAction = () => { instance.CreateMainQuestPopup(null); };
        }

        _notificationManager.EnqueueNotification(NotificationType.MainQuestCompleteNotification, notificationCategory, new IconTextNotification.Payload { subTitle = subTitle, subTitle2 = subTitle2, title = mainTitle, onFullyShown = () => ExploreScreen.UnlockGameEventTypeBreadcrumb(GameEventType.MainQuestProgress) }, clickAction);
    }

    public void CreateSimpleTextNotification(string payload, NotificationManager.Category[] categories, Action clickAction = null)
    {
        _notificationManager.EnqueueNotification(NotificationType.SimpleTextNotification, categories, payload, clickAction);
    }

    public void CreateSimpleTextNotification(string payload)
    {
        _notificationManager.EnqueueNotification(NotificationType.SimpleTextNotification, new[] {NotificationManager.Category.World}, payload);
    }

    public void CreateRegionChangeNotification(string regionName, string remiderText, SpriteID reminderIcon, QuestObjectiveAbs reminderObjective)
    {
        _notificationManager.EnqueueNotification(NotificationType.RegionChangeNotification, new[] {NotificationManager.Category.RegionChange}, new RegionChangeNotification.Payload(regionName, remiderText, reminderIcon, reminderObjective));
    }

    public NotificationManager.NotificationData CreateObjectiveNotification(string message, NotificationManager.Category[] categories, SpriteID spriteId = SpriteID.None)
    {
        return _notificationManager.EnqueueNotification(NotificationType.ObjectiveNotification, categories, new RegionChangeNotification.Payload(string.Empty, message, spriteId, null));
    }

    public void CreateBridgeTextNotification(string bridgeText)
    {
        _notificationManager.EnqueueNotification(NotificationType.BridgeTextNotification, new[] { NotificationManager.Category.BridgeText }, bridgeText);
    }

    public void CreateAnnouncementNotification(AnnouncementModule.Payload payload, NotificationManager.Category category)
    {
        _notificationManager.EnqueueNotification(NotificationType.Announcement, new[] { category }, payload);
    }
    /// <summary>
    /// Hide all notifications and cancel coming notifications until ResumeNotificationCategory is called
    /// </summary>
    public void DisableNotificationCategory(NotificationManager.Category category, float delaySeconds = 0)
    {
        _notificationManager.DisableCategory(category, delaySeconds);
    }

    /// <summary>
    /// Enable all notifications
    /// </summary>
    /// <param name="category"></param>
    /// <param name="delaySeconds"></param>
    public void EnableNotificationCategory(NotificationManager.Category category, float delaySeconds = 0)
    {
        _notificationManager.EnableCategory(category, delaySeconds);
    }

    /// <summary>
    /// Logically pause all notifications without hiding current Notification
    /// </summary>
    /// <param name="category"></param>
    /// <param name="delaySeconds"></param>
    public void PauseNotificationCategory(NotificationManager.Category category, float delaySeconds = 0)
    {
        _notificationManager.PauseCategory(category, delaySeconds);
    }

    /// <summary>
    /// Resume from PauseNotificationCategory(), clear current notifications, show next notification if any
    /// </summary>
    /// <param name="category"></param>
    /// <param name="delaySeconds"></param>
    public void ResumeNotificationCategory(NotificationManager.Category category, float delaySeconds = 0)
    {
        _notificationManager.ResumeCategory(category, delaySeconds, true);
    }

    public void PauseNotificationsForCombat(float delaySeconds = 0)
    {
        PauseAllNotifications(delaySeconds);
    }

    public void ResumeNotificationsForCombat(float delaySeconds = 0)
    {
        ResumeAllNotifications(delaySeconds);
    }

    public void PauseAllNotifications(float delaySeconds = 0)
    {
        _notificationManager.PauseAllCategories(delaySeconds);
    }

    public void ResumeAllNotifications(float delaySeconds = 0)
    {
        _notificationManager.ResumeAllCategories(delaySeconds);
    }

    public void ClearNotificationCategory(NotificationManager.Category category)
    {
        _notificationManager.ClearCategory(category);
    }

    public bool HasNotificationInCategory(NotificationManager.Category category)
    {
        return _notificationManager.HasNotificationInCategory(category);
    }

    private void CreateDungeonNotification()
    {
        DungeonSpawnManager dm = GameController.world.currentZone.dungeonSpawnManager;
        Dungeon currentDungeon = GameController.world.currentZone.currentDungeon;

        string regionReminder = string.Empty;
        SpriteID reminderIcon = SpriteID.None;
        QuestObjectiveAbs reminderObjective = null;

        bool mayShowNotification = false;
        if (Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective.location is DungeonLocation)
        {
            if (dm != null)
            {
                mayShowNotification = dm.GetEntrancesForQuestEventArgs(Hero.questManager.mainQuest.currentObjective.questEventArgs).Contains(currentDungeon.entrance);
            }
            regionReminder = Hero.questManager.mainQuest.currentObjective.objectivePresentation.GetTitle() + " " + Hero.questManager.mainQuest.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
            reminderIcon = SpriteID.HighResAtlas_icon_map_quest_relic;
            reminderObjective = Hero.questManager.mainQuest.currentObjective;
        }

        if (!mayShowNotification && Hero.questManager.missionManager.easyMission != null)
        {
            Mission mission = Hero.questManager.missionManager.easyMission;
            if (dm != null)
            {
                mayShowNotification = dm.GetEntrancesForQuestEventArgs(mission.currentObjective.questEventArgs).Contains(currentDungeon.entrance);
            }
            regionReminder = mission.title + mission.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
            reminderIcon = SpriteID.HighResAtlas_icon_easy_mission;
            reminderObjective = mission.currentObjective;
        }

        if (!mayShowNotification && Hero.questManager.missionManager.hardMission != null)
        {
            Mission mission = Hero.questManager.missionManager.hardMission;
            if (dm != null)
            {
                mayShowNotification = dm.GetEntrancesForQuestEventArgs(mission.currentObjective.questEventArgs).Contains(currentDungeon.entrance);
            }
            regionReminder = mission.title + mission.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
            reminderIcon = SpriteID.HighResAtlas_icon_hard_mission;
            reminderObjective = mission.currentObjective;
        }

        if (!mayShowNotification && Hero.questManager.missionManager.epicMission != null)
        {
            Mission mission = Hero.questManager.missionManager.epicMission;
            if (dm != null)
            {
                mayShowNotification = dm.GetEntrancesForQuestEventArgs(mission.currentObjective.questEventArgs).Contains(currentDungeon.entrance);
            }
            regionReminder = mission.title + mission.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
            reminderIcon = SpriteID.HighResAtlas_icon_epic_mission;
            reminderObjective = mission.currentObjective;
        }

        if(mayShowNotification)
            CreateRegionChangeNotification(currentDungeon.displayName, regionReminder, reminderIcon, reminderObjective);
    }

    #endregion

    #region 3d
    public void ParentToPool(GameObject go)
    {
        ParentToPool(go.transform);
    }
    public void ParentToPool(Transform t)
    {
        t.parent = ui3DPool.transform;
    }

    public Camera CreateRTCam(Camera sourceCam)
    {
        GameObject go = Instantiate(sourceCam.gameObject);

        if (go == null)
        {
            return null;
        }

        Camera newCam = go.GetComponent<Camera>();

        go.transform.localPosition = go.transform.localPosition + new Vector3(20, -20, 0);
        go.name = "_RTCam_" + sourceCam.name;
        go.transform.parent = sourceCam.transform.parent; // root

        return newCam;
    }

    /// <summary>
    /// Sets up a RenderTexture from a given Camera's response.
    /// </summary>
    /// <param name="cam">Camera to record from.</param>
    /// <returns>RenderTexture to use as UITexture mainTexture</returns>
    public RenderTexture StartRTCamForScreen(Camera cam)
    {
        return StartRTCam(cam, new Vector2(Screen.width, Screen.height));
    }

    /// <summary>
    /// Sets up a RenderTexture from a given Camera's response.
    /// </summary>
    /// <param name="w">Widget that will display the RenderTexture (typically a UITexture).</param>
    /// <param name="cam">Camera to record from.</param>
    /// <returns>RenderTexture to use as UITexture mainTexture</returns>
    public RenderTexture StartRTCamForWidget(UIWidget w, Camera cam)
    {
        return StartRTCam(cam, new Vector2(w.width, w.height));
    }

    public RenderTexture StartRTCam(Camera cam, Vector2 renderTextureSize)
    {
        bool hiDpi = Screen.dpi > 200f;
        int textureWidth = Mathf.RoundToInt(renderTextureSize.x) * (hiDpi ? 2 : 1);
        int textureHeight = Mathf.RoundToInt(renderTextureSize.y) * (hiDpi ? 2 : 1);

        float factor = CalculateClampFactor(textureWidth < textureHeight ? textureHeight : textureWidth, RenderTextureMaxSize.SIZE_2048);

        if (Math.Abs(factor - 1) > 0.01f)
        {
            textureWidth = (textureWidth * factor).RoundToInt();
            textureHeight = (textureHeight * factor).RoundToInt();
        }

        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.clear;

        return cam.SetupRenderTexture(textureWidth, textureHeight);
    }

    private float CalculateClampFactor(int currentSize, int maxSize)
    {
        int newSize = Mathf.Min(currentSize, maxSize);

        return (float)newSize / currentSize;
    }

    /// <summary>
    /// Disable RTCam to stop rendering to texture
    /// </summary>
    public void StopRTcam(Camera cam)
    {
        if (cam == null)
        {
            return;
        }

        cam.ClearRenderTexture();

        cam.clearFlags = CameraClearFlags.Depth;
    }

    #endregion

    public void SetMenuLights(LightType type)
    {
        lightType = type;

        _swordLights.SetActive(type == LightType.Sword);
        _shardOreLights.SetActive(type == LightType.ShardOre);
        _lootLights.SetActive(type == LightType.Loot);

        Light[] lights = _generalLights.GetComponentsInChildren<Light>();

        const int portraitLayer = (1 << 28) | (1 << 30);

        foreach (Light l in lights)
        {
            if (type == LightType.Sword || type == LightType.ShardOre || type == LightType.Loot)
            {
                l.cullingMask &= ~portraitLayer;
            }
            else
            {
                l.cullingMask |= portraitLayer;
            }
        }
    }

    public NameTag RequestNameTag(Transform target, NameTag.Kind kind)
    {
        if (_nameTagManager == null)
        {
            _nameTagManager = new NameTagManager(GameController.persistentRoot);
        }
        return _nameTagManager.RequestNameTag(target, kind);
    }

    public void ReleaseNameTag(NameTag nt)
    {
        _nameTagManager.ReleaseNameTag(nt);
    }

    public bool compassFaded
    {
        get { return _compassFaded; }
        set
        {
            _compassFaded = value;
            UIScreen screen = GetTopScreen();
            if (screen is ExploreScreen)
            {
                (screen as ExploreScreen).SetCompassFaded(_compassFaded);
            }
        }
    }

    #region Fade effects
    
    private void SetFadeTexture()
    {
        if (_blankTex == null)
        {
            _blankTex = Resource.CreateTinyColoredTexture(Color.white);
        }
        _fadeTexture.mainTexture = _blankTex;           // @HACK cannot assign texture directly in inspector, breaks on android
    }

    /// <summary>
    /// Fade to any color from the current alpha (0 if faded out earlier)
    /// </summary>
    /// <param name="color"></param>
    /// <param name="duration"></param>
    /// <param name="blocksInput"></param>
    /// <param name="callbackOnComplete"></param>
    public void FadeToColor(Color color, float duration, bool blocksInput = true, EventDelegate callbackOnComplete = null)
    {
        _fadeTexture.gameObject.SetActive(true);

        _fadeTexture.GetComponent<Collider>().enabled = blocksInput;

        SetFadeTexture();

        _fadeTexture.color = color;
        _fadeTexture.alpha = 0f;

        TweenAlpha tween = TweenAlpha.Begin(_fadeTexture.gameObject, duration, 1f);
        tween.method = UITweener.Method.EaseInOut;
        tween.SetOnFinished( callbackOnComplete );
    }

    /// <summary>
    /// NOTE - Don't call this when too many colours with different ends are tweening one at a time.
    /// 
    /// Solves problem which will occur when two fade tweens are playing at the same time
    /// to two different target colours. 
    /// The last alpha value will be that of the previous tween, which will result in an abrupt
    /// alpha change.
    /// 
    /// FadeToColor will bring the alpha to 0 before starting the fade in, making us possible to
    /// play multiple fade tweens in a row.
    /// </summary>
    /// <param name="color"></param>
    /// <param name="duration"></param>
    /// <param name="blocksInput"></param>
    /// <param name="callbackOnComplete"></param>
    public void FadeFromCurrentColor(Color color, float duration, bool blocksInput, EventDelegate callbackOnComplete = null)
    {
        _fadeTexture.gameObject.SetActive(true);

        _fadeTexture.GetComponent<Collider>().enabled = blocksInput;

        SetFadeTexture();

        bool tweening = false;
        TweenColor tc = _fadeTexture.GetComponent<TweenColor>();
        if (tc)
        {
            tweening = tc.enabled;
        }

        tc = TweenColor.Begin(_fadeTexture.gameObject, duration, color);

        tc.method = UITweener.Method.EaseInOut;

        if (tweening)
        {
            if (callbackOnComplete != null)
            {
                tc.AddOnFinished(callbackOnComplete);
            }
        }
        else
        {
            tc.SetOnFinished(callbackOnComplete);
        }
    }

    public bool FadeTextureActive()
    {
        return _fadeTexture.gameObject.activeInHierarchy && _fadeTexture.alpha > 0f;
    }
    /// <summary>
    /// Fade from the given color alpha to transparent to reveal everything below.
    /// </summary>
    /// <param name="color"></param>
    /// <param name="duration"></param>
    /// <param name="blocksInput"></param>
    /// <param name="callbackOnComplete"></param>
    public void FadeFromColor(Color color, float duration, bool blocksInput = true, EventDelegate callbackOnComplete = null)
    {
        _fadeTexture.gameObject.SetActive(true);

        _fadeTexture.GetComponent<Collider>().enabled = blocksInput;

        SetFadeTexture();

        _fadeTexture.color = color;
        _fadeTexture.alpha = 1f;

        TweenAlpha tween = TweenAlpha.Begin(_fadeTexture.gameObject, duration, 0f);
        tween.method = UITweener.Method.EaseInOut;
        tween.SetOnFinished( callbackOnComplete );
    }

    public void FadeToUI(float duration, bool blocksInput = true, EventDelegate callbackOnComplete = null)
    {
        _fadeTexture.gameObject.SetActive(true);

        _fadeTexture.GetComponent<Collider>().enabled = blocksInput;

        SetFadeTexture();
        TweenAlpha tween = TweenAlpha.Begin(_fadeTexture.gameObject, duration, 0f);
        tween.method = UITweener.Method.EaseInOut;
        tween.onFinished.Clear();
        tween.SetOnFinished(callbackOnComplete);
        tween.AddOnFinished(() => _fadeTexture.gameObject.SetActive(false));
    }

    /// <summary>
    /// Only removes all TweenAlpha on finished callbacks from the _fadeTexture.
    /// </summary>
    public void ClearFadeTextureAlphaTweenCallbacks()
    {
        TweenAlpha tween = _fadeTexture.GetComponent<TweenAlpha>();
        if (tween != null)
        {
            while (tween.onFinished.Count > 0)
            {
                tween.RemoveOnFinished(tween.onFinished[0]);
            }
        }
    }
    /// <summary>
    /// Removes all callbacks in the TweenAlpha that might still be active on the
    /// _fadeTexture and sets the alpha to 0 directly.
    /// </summary>
    public void ClearFade()
    {
        ClearFadeTextureAlphaTweenCallbacks();

        _fadeTexture.alpha = 0f;
    }

    #endregion

    #region Tutorial Message
    public void PushTutorialMessage(string message = null, string smallText = null, bool forceFade = false, TutorialMessageModule.Placement placement = TutorialMessageModule.Placement.Default, UIWidget targetWidget = null, Vector2 anchorOffset = default(Vector2))
    {
        if(GameController.gameStateManager.currentState != GameState.Cinematic)
        {
            // Default placement depends on what screen is currently open
            _tutorialMessageModule.PushMessage(message, smallText, 27, forceFade, placement, targetWidget, Vector2.zero, anchorOffset);
        }
        else            // Don't show message when we are in a cinematic, as our hand drawn text is located on the layer we use for the the Tutorial messages
        {
            ClearTutorialMessage( true );
        }
    }

    public void PushTutorialMessage(string message, string smallText, bool forceFade, TutorialMessageModule.Placement placement, UIWidget placementTarget, Vector2 placementTargetOffset, Vector2 messageOffset)
    {
        if (GameController.gameStateManager.currentState != GameState.Cinematic)
        {
            _tutorialMessageModule.PushMessage(message, smallText, 27,
                forceFade, placement, placementTarget, placementTargetOffset, messageOffset);
        }
        else            // Don't show message when we are in a cinematic, as our hand drawn text is located on the layer we use for the the Tutorial messages
        {
            ClearTutorialMessage(true);
        }
    }


    public void PushMenuTutorialMessage(string message = null, string smallText = null, bool forceFade = false)
    {
        _tutorialMessageModule.PushMessage(message, smallText, 31, forceFade, TutorialMessageModule.Placement.Default, null, Vector2.zero, Vector2.zero);
    }

    public void PushMenuTutorialMessage(string message, string smallText, bool forceFade, TutorialMessageModule.Placement placement, UIWidget placementTarget, Vector2 placementTargetOffset, Vector2 messageOffset = default(Vector2))
    {
        _tutorialMessageModule.PushMessage(message, smallText, 31, forceFade, placement, placementTarget, placementTargetOffset, messageOffset);
    }
    
    public void PushMenuTutorialMessage(string message, string smallText, bool forceFade, TutorialMessageModule.Placement placement, UIWidget placementTarget = null)
    {
        _tutorialMessageModule.PushMessage(message, smallText, 31, forceFade, placement, placementTarget, Vector2.zero, Vector2.zero);
    }

    public void PopTutorialMessage()
    {
        _tutorialMessageModule.Pop();
    }

    public void ClearTutorialMessage(bool immediate = false)
    {
        if (immediate)
        {
            _tutorialMessageModule.HideImmediate();
        }
        else
        {
            _tutorialMessageModule.Hide();
        }
        _tutorialMessageModule.ClearStack();
    }



    #endregion



    public bool mainQuestObjectiveToAnimate { get; set; }
    public bool mainQuestRelicProgressToAnimate { get; set; }

    public void ShowProgressOverlay(string message)
    {
        _progressOverlay.Show(message);
    }
    public void HideProgressOverlay()
    {
        _progressOverlay.Hide();
    }

    public enum LightType
    {
        None,
        General,
        Sword,
        ShardOre,
        Loot,
    }
}
