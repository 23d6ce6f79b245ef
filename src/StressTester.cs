/*
 * Runs an automated soak test of the game from Update, one step per frame. Each frame it either
 * counts down a pause, plays the current fight by sending random swipes and refilling the hero's
 * health, or, while idle, starts the next task from per-scene quotas. LoadNewScene refills the six
 * quotas once they all reach zero, and may load a random zone or leave a dungeon. KillEnemy,
 * DestroyDestuctible and EnterDungeon each spend one quota unit, teleport the hero to a target and
 * set state. The event handlers SceneCompletedLoad, CombatOver and SmashedDestructible detach
 * themselves, set state back to NOTHING and start a pause, so the loop resumes on its own.
 */
using System;
using Seltalio.data;
using Seltalio.UI;
using Seltalio.Common.Extensions;
using DorteVan;
using UnityEngine;

public class StressTester : MonoBehaviour
{
    /// <summary>
    /// Only read by OnGUI; ShowUI flips it.
    /// </summary>
    public bool showUI = false;
    /// <summary>
    /// These toggles are read when LoadNewScene refills the quotas, so changing one takes effect at
    /// the next refill; DestroyObj is also checked in DestroyDestuctible, where turning it off
    /// clears the object quotas at once.
    /// </summary>
    public bool testScenes = false;
    public bool killDemons = false;
    public bool DestroyObj = false;
    /// <summary>
    /// UseCorruption fills only the corrupted quotas instead of the normal ones; MixCorruption
    /// fills both sets whatever UseCorruption says.
    /// </summary>
    public bool UseCorruption = false;
    public bool MixCorruption = false;
    public bool TestDungeons = false;

    /// <summary>
    /// Cached result of GameObject.Find, looked up again while null, which includes after its scene
    /// object is destroyed.
    /// </summary>
    private GameObject destructableCorpseRoot;
    /// <summary>
    /// The destructible whose onSmashed event is currently subscribed, kept so SmashedDestructible
    /// can detach from it.
    /// </summary>
    private DestructibleController controllerUsed;

    /// <summary>
    /// NOTHING means Update may start a new task; any other value makes the idle branch wait for a
    /// handler to reset it.
    /// </summary>
    public StressState state = StressState.NOTHING;
    private string loadingScene = string.Empty;
    /// <summary>
    /// Seconds left in the current pause; while positive, Update only counts down. Starts at -1 so
    /// the first frame does not wait.
    /// </summary>
    private float waitTime = -1f;

    /// <summary>
    /// Cached dungeon entrances, refreshed by EnterDungeon when empty or when any entry has been
    /// destroyed.
    /// </summary>
    private DungeonEntranceController[] dungeons;

    // Swipe directions;
    private Vector2[] swipeDirections = new Vector2[]{
        new Vector2 (0f, 1f),
        new Vector2 (0f, -1f),
        new Vector2 (-1f, 0f),
        new Vector2 (1f, 0f),
        new Vector2 (-1f, 1f),
        new Vector2 (1f, 1f),
        new Vector2 (-1f, -1f),
        new Vector2 (1f, -1f)};

    /// <summary>
    /// Set on entering a dungeon; the next EnterDungeon or quota refill calls ExitDungeon before
    /// doing anything else.
    /// </summary>
    private bool isInDungeon = false;

    /// <summary>
    /// Running totals of targets chosen, kept across scenes and only ever incremented here.
    /// </summary>
    public int totalKills = 0;
    public int testedScenes = 0;
    public int destroyedObjects = 0;
    public int corruptedKills = 0;
    public int corruptedObjDestroyed = 0;
    public int dungeonsTested = 0;
    public int corruptedDungeonsTested = 0;
    
    public enum StressState
    {
        FIGHTING, // Dude you already know this means
        LOADING, // Loading a new scene
        DESTROYING, // in the Act of destroying shit
        SMASHING, // The actual destruction callback hasn't get back from impact
        ENTERING_DUNGEON, // Entering the dungeon. Trippy man
        NOTHING
    }

    /// <summary>
    /// Per-scene counts, incremented alongside the totals.
    /// </summary>
    private int sceneKills = 0;
    private int sceneDestroyedObjects = 0;
    private int sceneCorruptedKills = 0;
    private int sceneCorruptedObjDestroyed = 0;
    private int sceneDungeonsTested = 0;
    private int sceneCorruptedDungeonsTested = 0;

    /// <summary>
    /// Tasks left for the current scene; each task method spends one unit before looking for a
    /// target, and LoadNewScene refills them only when all six are zero.
    /// </summary>
    private int sceneKillsLeft = 0;
    private int sceneDestroyedObjectsLeft = 0;
    private int sceneCorruptedKillsLeft = 0;
    private int sceneCorruptedObjDestroyedLeft = 0;
    private int sceneDungeonsTestedLeft = 0;
    private int sceneCorruptedDungeonsTestedLeft = 0;

    void Start()
    {
    }

    /// <summary>
    /// Handles at most one step per frame: a pause, combat input, or one idle task chosen in a
    /// fixed priority order.
    /// </summary>
    void Update()
    {
        // Wait proper time until another scene load
        if (waitTime > 0f)
        {
            // Popups are closed on every frame of the pause so that no dialog is left blocking the
            // next step.
            waitTime -= Time.deltaTime;
            UIController.instance.CloseAllPopups();
            return;
        }
        // Anything other than Combat or Cinematic falls through to the idle branch that picks new
        // tasks.
        switch(PlayerStatus.GetInstance().Status)
        {
            case StatusEnum.Combat:
            {
                // Default skill so the sword is not super weak
                if ((Seltalio.data.Hero.sword != null) && (Seltalio.data.Hero.sword.level < 23) )
                {
                    // This whole sequence repeats on every combat frame while the sword's level is
                    // below 23.
                    Seltalio.data.Hero.sword.StartUpgrade(false);
                    Seltalio.data.Hero.sword.SpeedUpUpgrade();
                    Seltalio.data.Hero.sword.StartClaiming();
                    Seltalio.data.Hero.sword.LevelUp();
                }
                switch(state)
                {
                // Entering combat while a smash is pending counts as the smash being done, so the
                // destructible task cannot block after the fight.
                case StressState.SMASHING:
                    {
                        SmashedDestructible();
                    }break;
                }

                // Wrath unlocked but never used pauses the fight on "Tap your portrait": tap it.
                if (Seltalio.data.CombatManager.isPaused)
                    ((CombatScreen)UIController.instance.GetTopScreen()).WrathClicked();

                // Don't attack if we have a pending weapon
                if (CombatAction.GetInstance().DisableAttackingForTime > 0f)
                    return;

                // Once the enemy is at zero life, no more swipes are sent; CombatOver resets the
                // state when the fight ends.
                if (Seltalio.data.CombatManager.currentEnemy.currentLife <=0f)
                    return;

                // Only one swipe is queued at a time. Range with int arguments excludes the upper
                // bound, so the index is 0 to 7 and covers all eight directions. The second vector
                // is always the same.
                if (!CombatAction.GetInstance().HasPendingSwipe())
                {
                    // Attack someone;
                    CombatAction.GetInstance().HandleSwipeMessage(
                        swipeDirections[UnityEngine.Random.Range(0, swipeDirections.Length)]
                , new Vector2(140f, 149f));
                }

                // Health is restored on every combat frame so the hero never dies during the run,
                // but only once both the profile and the shard manager exist.
                if (Seltalio.data.Hero.playerProfile != null && Seltalio.data.Hero.shardManager != null)
                        Seltalio.data.Hero.RestoreFullHealth();

            }
            break;
            // During cinematics no task is started and the state is left unchanged.
            case StatusEnum.Cinematic:
            {
                // Do nothing when we have thinggy like this
                return;
            }
            default:
                {
                    // Reaching a non-combat status after the dungeon pause means the transition
                    // has finished, so the idle loop can go on.
                    if ( state == StressState.ENTERING_DUNGEON)
                    {
                        state = StressState.NOTHING;
                    }
                    
                    if ( state == StressState.NOTHING)
                    {
                        // Priority order: refill quotas or load, normal kills, corrupted kills,
                        // normal objects, corrupted objects, normal dungeons, corrupted dungeons.
                        // The first call that returns true ends the frame.
                        if (LoadNewScene()) return;
                        if (KillEnemy()) return;
                        if (KillEnemy(true)) return;
                        if (DestroyDestuctible()) return;
                        if (DestroyDestuctible(true)) return;
                        if (EnterDungeon()) return;
                        if (EnterDungeon(true)) return;
                    }
                    else
                    {
                        switch(state)
                        {
                        // If the hero is no longer running toward an object, the smash is treated
                        // as done; otherwise the hero is pushed to full walking speed so it gets
                        // there.
                        case StressState.SMASHING:
                            {
                                // The destructible controller never came back...;
                                if( LiMov2.GetInstance().RunningToObject == null )
                                {
                                    SmashedDestructible();
                                }
                                else
                                {
                                    LiMov2.GetInstance().SetRunSpeedFromCode();
                                    PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxWalkingSpeed;
                                    PlayerStatus.GetInstance().CurrentDeltaSpeed = 6;
                                }
                            }break;
                        }
                    }
                }break;
        }
    }

    /// <summary>
    /// Draws one toggle button per test flag below a 128-pixel gap. Each label names what a press
    /// will do, so it reads "off" while the flag is on.
    /// </summary>
    private void OnGUI()
    {
        if(showUI && Application.isPlaying)
        {
            GUILayout.Space(128);
            if (GUILayout.Button("Scene loading"+ (testScenes? " off" : " on")))
            {
                testScenes = !testScenes;
            }
            if (GUILayout.Button("Killing demons"+ (killDemons ? " off" : " on")))
            {
                killDemons = !killDemons;
            }
            if (GUILayout.Button("Destroying obj"+ (DestroyObj ? " off" : " on")))
            {
                DestroyObj = !DestroyObj;
            }
            if (GUILayout.Button("Use corruption"+ (UseCorruption ? " off" : " on")))
            {
                UseCorruption = !UseCorruption;
            }
            if (GUILayout.Button("Mix corruption"+ (MixCorruption ? " off" : " on")))
            {
                MixCorruption = !MixCorruption;
            }
            if (GUILayout.Button("Load Dungeons" + (TestDungeons ? " off" : " on")))
            {
                TestDungeons = !TestDungeons;
            }
        }
    }

    #region Visual
    /// <summary>
    /// Flips the visibility of the OnGUI toggle buttons.
    /// </summary>
    public void ShowUI()
    {
        showUI = !showUI;
    }
    #endregion Visual

    #region TestFunctions
    /// <summary>
    /// Does something only when every quota is zero, and then returns true, so no other task runs
    /// in the same frame. With every toggle off the quotas stay zero, and this returns true on
    /// every idle frame.
    /// </summary>
    private bool LoadNewScene()
    {
        if( sceneKillsLeft == 0 && sceneDestroyedObjectsLeft == 0 && sceneCorruptedKillsLeft == 0 && sceneCorruptedObjDestroyedLeft == 0 && sceneDungeonsTestedLeft == 0 && sceneCorruptedDungeonsTestedLeft == 0)
        {
            // Leaving a dungeon comes first. The quotas stay zero, so after the exit pause the
            // next call goes on to load a zone.
            if ( isInDungeon )
            {
                ExitDungeon();
                return true;
            }
            // Here we pick a new scene to load
            if (testScenes)
            {
                // Five equal 20-point bands pick the zone; for example, rand 57.3 is not below 40
                // but is below 60, so Forest1 is chosen.
                float rand = UnityEngine.Random.Range(0f,100f);
                string selectZone = string.Empty;
                if (rand < 20)
                    selectZone = Seltalio.data.Zone.GetZoneInternalName(Seltalio.data.Zone.ZoneId.OuterSanctum);
                else if(rand < 40)
                    selectZone = Seltalio.data.Zone.GetZoneInternalName(Seltalio.data.Zone.ZoneId.InnerSanctum);
                else if(rand < 60)
                    selectZone = Seltalio.data.Zone.GetZoneInternalName(Seltalio.data.Zone.ZoneId.Forest1);
                else if(rand < 80)
                    selectZone = Seltalio.data.Zone.GetZoneInternalName(Seltalio.data.Zone.ZoneId.Mountain1);
                else
                    selectZone = Seltalio.data.Zone.GetZoneInternalName(Seltalio.data.Zone.ZoneId.Swamp1);

                UIController.instance.CloseAllPopups();
                Seltalio.data.Hero.spawnWaypointFxOnTeleport = true;
                Seltalio.data.Hero.levelStartPlacement = Seltalio.data.Hero.LevelStartPlacement.NEAREST_WAYPOINT;
                // LOADING stops the idle branch from starting tasks until SceneCompletedLoad runs.
                // The handler is attached before LoadScene so the level-start event is not missed.
                state = StressState.LOADING;
                SceneLoader.onLevelStarted += SceneCompletedLoad;
                SceneLoader.LoadScene(selectZone, SceneLoadMode.LOAD_EMPTY_FIRST);
                testedScenes++;
            }
            // Normal quotas are filled when corruption is off or mixed, and corrupted ones when it
            // is on or mixed. For example, UseCorruption on and MixCorruption off fills only the
            // corrupted kill, object and dungeon quotas.
            if (killDemons)
            {
                if (!UseCorruption || MixCorruption)
                    sceneKillsLeft = 10;
            }
            if (DestroyObj)
            {
                if (!UseCorruption || MixCorruption)
                    sceneDestroyedObjectsLeft = 10;
            }
            if (DestroyObj)
            {
                if (UseCorruption || MixCorruption)
                    sceneCorruptedObjDestroyedLeft = 10;
            }
            if (killDemons)
            {
                if (UseCorruption || MixCorruption)
                    sceneCorruptedKillsLeft = 10;
            }
            if (TestDungeons)
            {
                if (!UseCorruption || MixCorruption)
                    sceneDungeonsTestedLeft = 5;
            }
            if (TestDungeons)
            {
                if (UseCorruption || MixCorruption)
                    sceneCorruptedDungeonsTestedLeft = 5;
            }
            // The quotas are filled in the same frame the load starts, so they apply to the newly
            // loaded zone.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called once the new level starts. It detaches itself and then pauses 5 seconds to let the
    /// scene settle.
    /// </summary>
    private void SceneCompletedLoad()
    {
        state = StressState.NOTHING;
        SceneLoader.onLevelStarted -= SceneCompletedLoad;
        waitTime = 5f;
    }

    /// <summary>
    /// Looks for the first living enemy in the current zone or dungeon, teleports the hero to it
    /// and waits for the fight to end. Returns false when there is no quota left or no living enemy
    /// is found.
    /// </summary>
    private bool KillEnemy(bool corrupted = false)
    {
        // In the inner sanctum both kill quotas are cleared, so no kills are tried there.
        if (SceneLoader.currentScene != null && SceneLoader.currentScene.sceneName.
                        ToLower().Contains("innersanctum"))
        {
            sceneCorruptedKillsLeft = 0;
            sceneKillsLeft = 0;
        }

        bool hasKillsLeft = corrupted ? (sceneCorruptedKillsLeft > 0) : (sceneKillsLeft > 0) ;

        if(hasKillsLeft)
        {
            // The unit is spent before the search, so a search that finds nothing still uses up
            // quota and falls through to the next task.
            if(corrupted)
                sceneCorruptedKillsLeft--;
            else
                sceneKillsLeft--;

            // Inside a dungeon, that dungeon's spawn manager is used instead of the zone's.
            ZoneSystem.Spawn.EnemySpawnManager spawnManager =Seltalio.data.GameController.world.currentZone.enemySpawnManager;

            if (Seltalio.data.GameController.world.currentZone.currentDungeon != null)
            {
                spawnManager =Seltalio.data.GameController.world.currentZone.currentDungeon.enemySpawnManager;
            }
            // With no spawns at all, three game features are unlocked by ID, and the loop below
            // does nothing in this frame.
            if (spawnManager.totalSpawns == 0)
            {
                if (!FeatureUnlockSystem.IsGameFeatureUnlocked("28c639cd-399f-42f5-8946-23a14337076e"))
                    FeatureUnlockSystem.UnlockFeature("28c639cd-399f-42f5-8946-23a14337076e", true);
                if (!FeatureUnlockSystem.IsGameFeatureUnlocked("999483b5-8af6-4030-91db-b6bd145e1043"))
                    FeatureUnlockSystem.UnlockFeature("999483b5-8af6-4030-91db-b6bd145e1043", true);
                if (!FeatureUnlockSystem.IsGameFeatureUnlocked("2bd8f113-0c7e-4378-82ec-98e949db626b"))
                    FeatureUnlockSystem.UnlockFeature("2bd8f113-0c7e-4378-82ec-98e949db626b", true);
            }
            for (int i = 0; i < spawnManager.totalSpawns; i++)
            {
                ZoneSystem.Spawn.EnemySpawnPoint spawnPoint = spawnManager.GetSpawnPoints()[i];
                Seltalio.data.Enemy enemy = spawnPoint.enemy;
                // An empty spawn point with a specific tribe asks the zone's spawn manager (even
                // inside a dungeon) to create a spawn, which later frames can then find.
                if (enemy == null || enemy.enemyGo == null)
                {
                    if ( spawnPoint.tribe != Seltalio.data.EnemyData.Tribe.None && spawnPoint.tribe != Seltalio.data.EnemyData.Tribe.Any)
                        Seltalio.data.GameController.world.currentZone.enemySpawnManager.CreateSpawn(false);

                    continue;
                }

                // Dead enemies and a missing hero controller are skipped without returning, so the
                // search goes on to the next spawn point.
                if (enemy.enemyController.IsDead)
                    continue;
                if (LiMov2.GetInstance() == null)
                    continue;

                // For corrupted runs, corruption is turned on for the enemy before it is counted.
                if(corrupted)
                {
                    enemy.enemyController.EnableCorruption();
                    sceneCorruptedKills++;
                    corruptedKills++;
                }
                else
                {
                    sceneKills++;
                    totalKills++;
                }
                    
                // Teleports the hero to one unit along the enemy's forward direction and keeps the
                // hero's current rotation.
                LiMov2.GetInstance().SetPositionRotation(enemy.enemyGo.transform.position + enemy.enemyGo.transform.forward, 
                    LiMov2.GetInstance().transform.rotation, true);

                // Attaches CombatOver to onCombatEnd; CombatOver detaches it again and resets the
                // state.
                state = StressState.FIGHTING;
                Seltalio.data.CombatManager.onCombatEnd += CombatOver;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called when combat ends. It detaches itself and then pauses 4 seconds before the next task.
    /// </summary>
    private void CombatOver()
    {
        waitTime = 4f;
        Seltalio.data.CombatManager.onCombatEnd -= CombatOver;
        state = StressState.NOTHING;
    }

    /// <summary>
    /// Sends the hero to the first active, not yet destroyed child under the destructible root and
    /// waits for the smash. If no child qualifies, it asks the zone to spawn more destructibles and
    /// corpses.
    /// </summary>
    private bool DestroyDestuctible(bool corrupted = false)
    {
        // Returning true while a smash is pending keeps the lower-priority tasks from running.
        if(state == StressState.SMASHING)
            return true;

        // Turning DestroyObj off clears both object quotas even before the next refill.
        if(!DestroyObj){
            sceneDestroyedObjectsLeft = 0;
            sceneCorruptedObjDestroyedLeft = 0;
        }

        if(destructableCorpseRoot == null)
        {
            // The root is found by object name and cached in the field.
            destructableCorpseRoot = GameObject.Find("DESTRUCTIBLE_SPAWNS_ROOT");
        }

        // Zero ends the task; otherwise one unit is spent before the search, the same way
        // KillEnemy does.
        var test = corrupted ? sceneCorruptedObjDestroyedLeft : sceneDestroyedObjectsLeft;

        if(test == 0)
            return false;

        if(corrupted)
            sceneCorruptedObjDestroyedLeft--;
        else
            sceneDestroyedObjectsLeft--;
            
        if(destructableCorpseRoot != null)
        {
            for(int i = 0; i<destructableCorpseRoot.transform.childCount;i++)
            {
                GameObject target = destructableCorpseRoot.transform.GetChild(i).gameObject;
                // The child must be active both itself and through its parents.
                if(target.activeSelf && target.activeInHierarchy)
                {
                    DestructibleController con = target.GetComponent<DestructibleController>();
                    if(con.destructed)
                        continue;

                    if (LiMov2.GetInstance() != null)
                    {
                        // Places the hero one unit above the target, facing against the target's
                        // forward direction.
                        LiMov2.GetInstance().SetPositionRotation(target.transform.position + Vector3.up, 
                            Quaternion.LookRotation(-target.transform.forward), true);

                        if(corrupted)
                        {
                            con.EnableCorruption();
                            corruptedObjDestroyed++;
                            sceneCorruptedObjDestroyed++;
                        }
                        else
                        {
                            destroyedObjects++;
                            sceneDestroyedObjects++;
                        }

                        // controllerUsed remembers which event was subscribed, so
                        // SmashedDestructible can remove the handler.
                        con.onSmashed += SmashedDestructible;

                        controllerUsed = con;

                        // If the destructible has a RunToObject child, it starts the hero's run
                        // toward it; the SMASHING branch in Update watches that run.
                        RunToObject run = con.GetComponentInChildren<RunToObject>();

                        if (run != null)
                            run.RunToThisObject();

                        state = StressState.SMASHING;
                        return true;
                    }
                }
            }
            // No usable child was found, so more destructibles and corpses are spawned. It returns
            // true to end the frame, and the spent unit is not given back.
            Seltalio.data.GameController.world.currentZone.destructibleSpawnManager.CreateSpawn(false);
            Seltalio.data.GameController.world.currentZone.corpseSpawnManager.CreateSpawn(false);
            return true;
            
        }
        // Without the root object, the task returns false so the dungeon tasks can run.
        return false;
    }

    /// <summary>
    /// Called by the onSmashed event, or by Update when combat starts or the hero is no longer
    /// running to an object. It clears the subscription and pauses half a second.
    /// </summary>
    private void SmashedDestructible()
    {
        if(controllerUsed != null)
        {
            controllerUsed.onSmashed -= SmashedDestructible;
            controllerUsed = null;
        }
        else
        {
            // Reached when no subscription is held, for example when the fallback in Update runs
            // after the event has already fired.
            Debug.LogError("This should not be null");
        }
        waitTime = 0.5f;
        state = StressState.NOTHING;
    }

    /// <summary>
    /// Opens a random dungeon entrance if it is closed, then enters it through its event and
    /// triggers, and sets small in-dungeon quotas. It also leaves the dungeon when the hero is
    /// already inside one.
    /// </summary>
    private bool EnterDungeon(bool corrupted = false)
    {
        var test = corrupted ? sceneCorruptedDungeonsTestedLeft : sceneDungeonsTestedLeft;

        // While a dungeon transition is running, returns true so that nothing else starts.
        if(state == StressState.ENTERING_DUNGEON)
            return true;

        if(test == 0)
            return false;

        if(corrupted)
            sceneCorruptedDungeonsTestedLeft--;
        else
            sceneDungeonsTestedLeft--;

        // Being inside a dungeon spends a unit on leaving it instead of entering another.
        if(isInDungeon)
        {
            ExitDungeon();
            return true;
        }
        // The cache is refreshed when it is empty or when any entry has been destroyed.
        bool needUpdate = dungeons == null || dungeons.Length == 0;
        // The loop step sets needUpdate from the current entry before advancing, and the loop
        // stops at the first null one; for [A, null, B], i=0 gives false and i=1 gives true, so
        // the loop ends.
        for(int i = 0; !needUpdate && i< dungeons.Length; needUpdate = dungeons[i] == null, i++){}

        if(needUpdate)
        {
            dungeons = FindObjectsOfType<DungeonEntranceController>();
        }

        if(dungeons != null && dungeons.Length > 0)
        {
            // Picks any cached entrance with equal chance; the int upper bound is excluded.
            int dungeonIndex = UnityEngine.Random.Range(0, dungeons.Length);
            if(dungeons[dungeonIndex] != null && dungeons[dungeonIndex].exitPosition != null)
            {
                // A closed entrance is opened first. OpenEntrance is passed 1 for corrupted runs
                // and 2 otherwise, together with a random size.
                if(!dungeons[dungeonIndex].open)
                {
                    Seltalio.data.DungeonData.DungeonSize size;
                    // Range(1,100)/100 gives 0.01 to 1.0; for example, 50 gives 0.5, which is not
                    // below 0.33 but is below 0.66, so Medium.
                    float randSize = UnityEngine.Random.Range(1f, 100f)/100f;
                    if(randSize < 0.33f)
                        size = Seltalio.data.DungeonData.DungeonSize.Small;
                    else if (randSize < 0.66f)
                        size = Seltalio.data.DungeonData.DungeonSize.Medium;
                    else
                        size = Seltalio.data.DungeonData.DungeonSize.Large;
                    // Open the dungeon with difficult mode
                    dungeons[dungeonIndex].entrance.OpenEntrance(corrupted ? 1 : 2, size);
                    dungeons[dungeonIndex].entrance.CreateVisual();
                    // It is counted only if opening actually left the entrance open.
                    if(dungeons[dungeonIndex].open)
                    {
                        if(corrupted)
                        {
                            sceneCorruptedDungeonsTested++;
                            corruptedDungeonsTested++;
                        }
                        else
                        {
                            sceneDungeonsTested++;
                            dungeonsTested++;
                        }
                    }
                    // This 1-second pause starts before the open check below, which can still
                    // enter the dungeon in the same frame.
                    waitTime = 1f;
                }

                // Entering means raising the entrance's onEnterDungeon event and then running
                // Execute on every TriggerInterface under the entrance.
                if(dungeons[dungeonIndex].open)
                {
                    // Enter the thing
                    dungeons[dungeonIndex].onEnterDungeon.Invoke();
                    // Basically open the properties
                    DorteVan.TriggerInterface[] triggers = dungeons[dungeonIndex].
                        GetComponentsInChildren<TriggerInterface>();
                    if(triggers != null)
                    {
                        for(int i = 0; i < triggers.Length; i++)
                        {
                            triggers[i].Execute();
                        }
                    }
                    dungeonsTested++;
                    // ENTERING_DUNGEON plus a 5-second pause keeps the loop idle until Update sees
                    // a non-combat status again and clears the state.
                    state = StressState.ENTERING_DUNGEON;
                    isInDungeon = true;
                    waitTime = 5f;
                    
                    // Inside the dungeon the quotas of the same kind as this entry are
                    // overwritten: 2 kills and 5 objects, following the same corruption rules as
                    // LoadNewScene.
                    if(!corrupted && killDemons)
                    {
                        if (!UseCorruption || MixCorruption)
                            sceneKillsLeft = 2;
                    }
                    if(corrupted && killDemons)
                    {
                        if (UseCorruption || MixCorruption)
                            sceneCorruptedKillsLeft = 2;
                    }
                    if(!corrupted && DestroyObj)
                    {
                        if (!UseCorruption || MixCorruption)
                            sceneDestroyedObjectsLeft = 5;
                    }
                    if(corrupted && DestroyObj)
                    {
                        if (UseCorruption || MixCorruption)
                            sceneCorruptedObjDestroyedLeft = 5;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the UI to the explore screen, stops the hero, leaves the dungeon and reloads the
    /// zone's area scene.
    /// </summary>
    private void ExitDungeon()
    {
        UIController.instance.CloseAllPopups();
	    UIController.instance.ClearStackAndPushScreen<Seltalio.UI.ExploreScreen>();
		GameInterface.StopHero();
		if (Seltalio.data.GameController.world != null)
		{
			// If the zone knows its current dungeon, the zone's own ExitDungeon is used; otherwise
			// the leave event is raised and the zone is marked as exited and re-entered by hand.
			if (Seltalio.data.GameController.world.currentZone != null && Seltalio.data.GameController.world.currentZone.currentDungeon != null)
			{
				Seltalio.data.GameController.world.currentZone.ExitDungeon();
			}
			else
			{
				Seltalio.data.GameController.world.onLeaveDungeon.SafeInvoke();
                Seltalio.data.GameController.world.currentZone.exitedDungeon = true;
				Seltalio.data.GameController.world.currentZone.EnterArea();
			}
			// Reloads the zone's area scene whichever exit path was taken.
			SceneLoader.LoadScene(Seltalio.data.GameController.world.currentZone.areaName, SceneLoadMode.LOAD_EMPTY_FIRST);
		}
		else
        {
			Debug.LogError("No world found");
        }
        // ENTERING_DUNGEON is reused for the way out as well, so the same pause-then-clear
        // handling in Update applies.
        waitTime = 5f;
        state = StressState.ENTERING_DUNGEON;
        isInDungeon = false;
    }

    #endregion TestFunctions
}
