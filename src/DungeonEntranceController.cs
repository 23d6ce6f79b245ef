/*
 * Drives a dungeon entrance in the world. On Awake it hooks the AggroRange proximity callbacks and
 * spawns a hidden DungeonTrigger prefab under itself, which OpenDungeon and CloseDungeon later
 * show or hide along with the door renderer. While open, the corrupted and non-corrupted object
 * lists are toggled from the shared isCorrupt flag, the hero's relic quest and whether the
 * introduction feature is highlighted. Entering happens through TriggerEnter or the inspector
 * EnterDungeon flag polled in Update; both stop the hero and invoke onEnterDungeon. A size-based
 * introduction feature id ties the door cutscene, the tutorial message and effect visibility
 * together.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DorteVan;
using Seltalio.data;
using Seltalio.Common.Extensions;
using JetBrains.Annotations;

/// <summary>
/// Controlling the dungeon entrance open/close depending on the various logic.
/// Triggering the dungeon when the player walks close to it.
/// </summary>
public class DungeonEntranceController : MonoBehaviour, ICorrupted
{
    /// <summary>
    /// Entrance data read by most methods: its currentStructure selects the introduction feature
    /// and its isCorrupted flag feeds OpenDungeon, so it must be set before OpenDungeon,
    /// StartEffects or IntroduceDungeons run.
    /// </summary>
    public DungeonEntrance entrance;
    /// <summary>
    /// Shown only while the entrance is open and either corrupted or tied to the hero's relic
    /// quest; null entries are skipped.
    /// </summary>
    [UnityEngine.SerializeField]
    List<GameObject> _corruptedObjects;
    /// <summary>
    /// Counterpart of _corruptedObjects: shown only while open with neither corruption nor a relic
    /// quest, so the shown toggles never leave both lists visible at once.
    /// </summary>
    [UnityEngine.SerializeField]
    List<GameObject> _dissableWhenCorrupt;
    [UnityEngine.SerializeField]
    UILabel _corruptedLabel;
    [UnityEngine.SerializeField]
    Renderer _doorRenderer;
    [UnityEngine.SerializeField]
    GameObject DoorForward;
    [UnityEngine.SerializeField]
    GameObject _effectObject;
    [UnityEngine.SerializeField]
    SphereCollider _sphereCollider;
    /// <summary>
    /// Inspector toggle polled by Update; setting it runs the same enter path as TriggerEnter, but
    /// without ending a running introduction.
    /// </summary>
    [UnityEngine.SerializeField]
    bool EnterDungeon;
    public Action onEnterDungeon;
    AggroRange _aggroRange;
    /// <summary>
    /// Instance of the Resources prefab Prefabs/DungeonTrigger created in Init and parented here;
    /// it stays inactive except between OpenDungeon and CloseDungeon.
    /// </summary>
    GameObject _dungeonTrigger;
    public Cinematics.CutsceneObject cameraMotion;
    public Transform exitPosition;

    /// <summary>
    /// Written only by EnableCorruption and DisableCorruption and read when the object lists are
    /// toggled.
    /// </summary>
    bool isCorrupt = false;
    bool _open = false;

    [UniqueIdentifierAttribute]
    [UnityEngine.SerializeField]
    public string ID = string.Empty;

    /// <summary>
    /// Called when the entarance needs to spawn a new dungeon structure.
    /// </summary>
    public event Action<DungeonData.DungeonSize> onOpenDungeon;

    /// <summary>
    /// Forwards subscriptions to AggroRange.OnLeaveProximity. _aggroRange is only assigned in Init
    /// during Awake, so handlers added before then are ignored.
    /// </summary>
    public event Action onLeaveProximty
    {
        add
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnLeaveProximity += value;
            }
        }
        remove
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnLeaveProximity -= value;
            }
        }
    }
    public event Action onFarProximity
    {
        add
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnFarProximity += value;
            }
        }
        remove
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnFarProximity -= value;
            }
        }
    }
    public event Action onNearProximity
    {
        add
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnNearProximity += value;
            }
        }
        remove
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnNearProximity -= value;
            }
        }
    }
    /// <summary>
    /// Maps to AggroRange.OnVeryNearProximity, not to a same-named event; the null guard behaves as
    /// for onLeaveProximity.
    /// </summary>
    public event Action onAttackProximity
    {
        add
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnVeryNearProximity += value;
            }
        }
        remove
        {
            if (_aggroRange != null)
            {
                _aggroRange.OnVeryNearProximity -= value;
            }
        }
    }

    /// <summary>
    /// Returns true if the entrance is open.
    /// </summary>
    public bool open
    {
        get { return _open; }
    }

    /// <summary>
    /// Start runs after Awake, so Init has already built the trigger. Under a HideFlagsSetup parent
    /// the whole entrance is switched off with a warning. Otherwise, until the feature is both
    /// unlocked and used, a PlayCutsceneWithFeature is added that plays PlayFirstLairOpens at a
    /// play distance of 175.
    /// </summary>
    void Start()
    {
        if (gameObject.GetComponentInParent<HideFlagsSetup>() == null)
        {
            if (!FeatureUnlockSystem.IsGameFeatureUnlocked("1a55b97d-2b41-4a48-aef3-0f51010eb987") || !FeatureUnlockSystem.IsGameFeatureUsed("1a55b97d-2b41-4a48-aef3-0f51010eb987"))
            {
                var playCutscene = gameObject.AddComponent<PlayCutsceneWithFeature>();
                playCutscene.featureTypeId = "1a55b97d-2b41-4a48-aef3-0f51010eb987";
                playCutscene.playCutscene = PlayCutsceneWithFeature.cutsceneToPlay.PlayFirstLairOpens;
                playCutscene.playDistance = 175f;
                playCutscene.Init();
            }
        }
        else
        {
            gameObject.SetActive(false);
            Debug.LogWarning("There is old dungeons in the scene", gameObject);
        }
    }

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Requires an AggroRange on the same GameObject and an assigned _sphereCollider; without them
    /// the calls below throw. After hooking the proximity handlers it builds the trigger prefab and
    /// wires its children to this controller before hiding it.
    /// </summary>
    void Init()
    {
        _aggroRange = GetComponent<AggroRange>();
        _aggroRange.OnFarProximity += OnFarProximity;
        _aggroRange.OnLeaveProximity += OnLeaveProximity;
        _aggroRange.OnNearProximity += OnNearProximity;
        _aggroRange.OnVeryNearProximity += OnVeryNearProximity;
        _aggroRange.ignoreYDif = true;

        _dungeonTrigger = Instantiate(Resources.Load("Prefabs/DungeonTrigger"), transform.position, Quaternion.identity) as GameObject;
        _dungeonTrigger.transform.parent = transform;

        // When both references exist, orientation is set twice. The DoorForward branch runs second
        // and wins: it points the trigger along -DoorForward.right and moves it to the door.
        if (_doorRenderer != null)
            _dungeonTrigger.transform.forward = _doorRenderer.transform.right;

        if (DoorForward != null)
        {
            _dungeonTrigger.transform.forward = -DoorForward.transform.right;
            _dungeonTrigger.transform.position = DoorForward.transform.position;

            // An invisible sphere of scale 2 at the door becomes an extra collider target for both
            // TapToRunHandler children, which are also moved onto the door. This path needs the
            // prefab to contain TapToRunHandler/Cube and TapToRunHandler/Sphere.
            GameObject doorSphere = GameObject.CreatePrimitive(UnityEngine.PrimitiveType.Sphere);
            doorSphere.GetComponent<Renderer>().enabled = false;
            doorSphere.transform.localScale = new Vector3(2f, 2f, 2f);
            doorSphere.transform.parent = _dungeonTrigger.transform;
            doorSphere.transform.position = DoorForward.transform.position;
            Transform tapCubeInTrigger = _dungeonTrigger.transform.FindChild("TapToRunHandler").FindChild("Cube");
            Transform tapSphereInTrigger = _dungeonTrigger.transform.FindChild("TapToRunHandler").FindChild("Sphere");
            tapCubeInTrigger.GetComponent<DorteVan.Trigger2>().triggerColliders.Add(doorSphere);
            tapCubeInTrigger.transform.position = DoorForward.transform.position;
            tapSphereInTrigger.GetComponent<DorteVan.Trigger2>().triggerColliders.Add(doorSphere);
            tapSphereInTrigger.transform.position = DoorForward.transform.position;
        }

        // This GameObject becomes a target of the Trigger2 on the prefab's StartLoadingDungeon
        // child.
        DorteVan.Trigger2 loadingTrigger = _dungeonTrigger.transform.FindChild("StartLoadingDungeon").GetComponent<DorteVan.Trigger2>();
        loadingTrigger.targetGameObjects.Add(gameObject);

        // Also init the RunToObject.
        RunToObject[] runToTriggers = _dungeonTrigger.GetComponentsInChildren<RunToObject>();
        if (runToTriggers != null)
        {
            for (int i = 0; i < runToTriggers.Length; ++i)
            {
                runToTriggers[i].deController = this;
            }
        }

        // The trigger stays hidden until OpenDungeon activates it.
        _dungeonTrigger.SetActive(false);
        _sphereCollider.enabled = false;
    }

    private void DelayedInit()
    {
        // Sets canTriggerIntro only when a structure is loaded and the introduction feature for
        // its size is highlighted.
        if (this.entrance.currentStructure != null && FeatureUnlockSystem.IsGameFeatureHighlighted(GetIntroductionFeature()))
        {
            canTriggerIntro = true;
        }
    }
    [System.NonSerialized]
    GameObject guardian;

    [SerializeField]
    Transform _nameTagPivot;
    public Transform nameTagPivot
    {
        // Falls back to this object's transform when no pivot is assigned and caches it, so
        // OnDrawGizmos has a position.
        get { return _nameTagPivot ?? (_nameTagPivot = transform); }
    }

    public string dungeonId
    {
        get { return this.ID; }
    }

    [System.NonSerialized]
    Action LastCombatCall;

    void Update()
    {
        // EnterDungeon is cleared before the handler check, so one toggle fires at most once and
        // is discarded when nobody has subscribed.
        if (EnterDungeon)
        {
            EnterDungeon = false;
            if (onEnterDungeon != null)
            {
                GameInterface.StopHero();
                onEnterDungeon();
            }
        }
    }

    /// <summary>
    /// Triggered when the player runs into the entrance.
    /// </summary>
    [UsedImplicitly]
    void TriggerEnter()
    {
        // Unlike the Update path, a running introduction is ended first with useFeature true,
        // which marks the feature used. Nothing happens without an onEnterDungeon subscriber.
        if (this.onEnterDungeon != null)
        {
            this.EndIntro(true);
            GameInterface.StopHero();
            this.onEnterDungeon();
            return;
        }
    }

    /// <summary>
    /// Closes the dungeon, restoring the door visual as well.
    /// </summary>
    public void CloseDungeon()
    {
        // _open is cleared first because DisableCorruption reads open. With it false, both object
        // lists end up hidden, or on a relic quest EnableEffect(false) hides them.
        _open = false;
        _effectObject.SetActive(false);
        if (_doorRenderer != null)
            _doorRenderer.gameObject.SetActive(true);
        _dungeonTrigger.SetActive(false);
        DisableCorruption();
    }

    /// <summary>
    /// Opens the dungeon to spawn the entrance and lets the player enter.
    /// </summary>
    public void OpenDungeon()
    {
        // A second call while open only logs an error, so trigger setup and the spawn log run once
        // per opening.
        if (_open)
        {
            Log.Error("Entrance is already open");
            return;
        }

        _open = true;

        if (_doorRenderer != null)
            _doorRenderer.gameObject.SetActive(false);

        _dungeonTrigger.SetActive(true);

        // The true argument includes inactive children, so every trigger in the prefab gets the
        // entrance data.
        DorteVan.TriggerInterface[] dungeonTrigger = _dungeonTrigger.GetComponentsInChildren<TriggerInterface>(true);
        foreach (DorteVan.TriggerInterface trigger in dungeonTrigger)
            trigger.dungeonEntrance = this.entrance;

        // A relic quest on this entrance shows the corrupted visuals even when the entrance itself
        // is not corrupted.
        if (this.entrance.isCorrupted || Hero.HasRelicQuest(this.entrance))
            EnableCorruption();
        else
            DisableCorruption();

        // GetIntroductionFeature returns an empty string when no structure is loaded, which skips
        // this step. A highlighted feature passes false and hides both lists.
        string featId = this.GetIntroductionFeature();
        if (featId != null && featId != string.Empty)
            EnableEffect(!FeatureUnlockSystem.IsGameFeatureHighlighted(featId));

        // For example, a corrupted entrance logs "Spawned a corrupted " followed by the dungeon
        // name. A relic quest alone does not add the word.
        Seltalio.data.SpawnLog.AddEntry("Spawned a " + (!this.entrance.isCorrupted ? string.Empty : "corrupted ") + entrance.GetDungeonName());
    }

    /// <summary>
    /// Maps the loaded structure's size to one of three feature ids. An unlisted size throws, and a
    /// missing structure logs an error and returns an empty string rather than null.
    /// </summary>
    private string GetIntroductionFeature()
    {
        if (this.entrance.currentStructure != null)
        {
            switch (this.entrance.currentStructure.dungeonSize)
            {
                case DungeonData.DungeonSize.Small:
                    return "dc309d81-ba51-41f3-9650-16a0d605f5e7";
                case DungeonData.DungeonSize.Medium:
                    return "7e888ab8-f805-4fcb-9c3c-2287695a9ad6";
                case DungeonData.DungeonSize.Large:
                    return "495c9400-9700-4fdd-a516-0d4eb37d4684";
                default:
                    throw new ArgumentOutOfRangeException("entrance.currentStructure.dungeonSize");
            }
        }
        Debug.LogError("There is no structure loaded for the entrance controller", gameObject);
        return string.Empty;
    }

    /// <summary>
    /// Needs currentStructure loaded. Small dungeons get no cutscene: they only mark an intro as
    /// running, so a later TriggerEnter or leaving proximity ends it through EndIntro. Medium and
    /// Large play the generic door cutscene at DoorForward, with the first argument true only for
    /// Large. On completion the cutscene marks the feature used, shows _effectObject and then calls
    /// back.
    /// </summary>
    public void IntroduceDungeons(Action callback = null)
    {
        if (this.entrance.currentStructure.dungeonSize == DungeonData.DungeonSize.Small)
        {
            _introducingDungeons = true;
            callback.SafeInvoke();
            return;
        }

        GameCutscenes.PlayGenericDungeonDoor(this.entrance.currentStructure.dungeonSize == DungeonData.DungeonSize.Large, DoorForward, () =>
        {
            FeatureUnlockSystem.UseFeature(this.GetIntroductionFeature(), true);
            _effectObject.SetActive(true);
            callback.SafeInvoke();
        }, null, NpcDialogData.Category.Any, null, string.Empty, true);

    }

    private bool canTriggerIntro = false;
    bool _introducingDungeons = false;

    /// <summary>
    /// Acts only while an intro is running and clears the flag first, so repeated calls do nothing.
    /// useFeature is true when the player enters and false when they walk away, so leaving clears
    /// the tutorial message without using the feature.
    /// </summary>
    void EndIntro(bool useFeature)
    {
        if (_introducingDungeons)
        {
            _introducingDungeons = false;
            UIController.instance.ClearTutorialMessage(useFeature);
            if (useFeature)
            {
                FeatureUnlockSystem.UseFeature(this.GetIntroductionFeature(), true);
            }
        }
    }

    void OnLeaveProximity()
    {
        this.EndIntro(false);
    }

    void OnFarProximity()
    {
    }

    void OnNearProximity()
    {
    }

    void OnVeryNearProximity()
    {
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(nameTagPivot.position, "neutral_dungeon");
    }

    /// <summary>
    /// Recomputes both lists from isCorrupt, the relic quest and open. EnableEffect then reapplies
    /// the same rule, and it hides everything when the introduction feature is highlighted.
    /// </summary>
    public void StartEffects()
    {
        bool relicQuest = Hero.HasRelicQuest(this.entrance);
        // The lists are only toggled while the feature is locked or already used; while it is
        // unlocked but not yet used, they are left untouched.
        bool useOldDungeon = !FeatureUnlockSystem.IsGameFeatureUnlocked("1a55b97d-2b41-4a48-aef3-0f51010eb987") || FeatureUnlockSystem.IsGameFeatureUsed("1a55b97d-2b41-4a48-aef3-0f51010eb987");
        if (useOldDungeon)
        {
            if (_corruptedObjects != null)
            {
                for (int i = 0; i < _corruptedObjects.Count; ++i)
                {
                    if (_corruptedObjects[i] != null)
                    {
                        // Example: corrupted and open shows this list and hides
                        // _dissableWhenCorrupt; when closed, both are hidden whatever the
                        // corruption.
                        _corruptedObjects[i].SetActive((isCorrupt || relicQuest) && this.open);
                    }
                }
            }
            if (_dissableWhenCorrupt != null)
            {
                for (int i = 0; i < _dissableWhenCorrupt.Count; ++i)
                {
                    if (_dissableWhenCorrupt[i] != null)
                    {
                        _dissableWhenCorrupt[i].SetActive(!isCorrupt && !relicQuest && this.open);
                    }
                }
            }
        }
        string featId = this.GetIntroductionFeature();
        if (featId != null && featId != string.Empty)
            EnableEffect(!FeatureUnlockSystem.IsGameFeatureHighlighted(featId));
    }

    /// <summary>
    /// Unlike the other toggles, this ignores the relic quest. Corrupted objects follow open, and
    /// the other list is hidden even while closed.
    /// </summary>
    public void EnableCorruption()
    {
        isCorrupt = true;
        bool useOldDungeon = !FeatureUnlockSystem.IsGameFeatureUnlocked("1a55b97d-2b41-4a48-aef3-0f51010eb987") || FeatureUnlockSystem.IsGameFeatureUsed("1a55b97d-2b41-4a48-aef3-0f51010eb987");
        if (useOldDungeon)
        {
            if (_corruptedObjects != null)
            {
                for (int i = 0; i < _corruptedObjects.Count; ++i)
                {
                    if (_corruptedObjects[i] != null)
                    {
                        _corruptedObjects[i].SetActive(this.open);
                    }
                }
            }
            if (_dissableWhenCorrupt != null)
            {
                for (int i = 0; i < _dissableWhenCorrupt.Count; ++i)
                {
                    if (_dissableWhenCorrupt[i] != null)
                    {
                        _dissableWhenCorrupt[i].SetActive(false);
                    }
                }
            }
        }
    }

    public void EnableEffect()
    {
        EnableEffect(true);
    }
    /// <summary>
    /// Same rule as StartEffects, with flag as an extra gate: flag false hides every listed object.
    /// Example: not corrupted, no relic quest, open and flag true leaves _dissableWhenCorrupt
    /// active and _corruptedObjects inactive.
    /// </summary>
    public void EnableEffect(bool flag)
    {
        bool relicQuest = Hero.HasRelicQuest(this.entrance);
        bool useOldDungeon = !FeatureUnlockSystem.IsGameFeatureUnlocked("1a55b97d-2b41-4a48-aef3-0f51010eb987") || FeatureUnlockSystem.IsGameFeatureUsed("1a55b97d-2b41-4a48-aef3-0f51010eb987");
        if (useOldDungeon)
        {
            if (_corruptedObjects != null)
            {
                for (int i = 0; i < _corruptedObjects.Count; ++i)
                {
                    if (_corruptedObjects[i] != null)
                    {
                        _corruptedObjects[i].SetActive((isCorrupt || relicQuest) && this.open ? flag : false);
                    }
                }
            }
            if (_dissableWhenCorrupt != null)
            {
                for (int i = 0; i < _dissableWhenCorrupt.Count; ++i)
                {
                    if (_dissableWhenCorrupt[i] != null)
                    {
                        _dissableWhenCorrupt[i].SetActive(!isCorrupt && !relicQuest && this.open ? flag : false);
                    }
                }
            }
        }
    }


    public GameObject GetClosestEnemy()
    {
        // minDist is a squared distance, so only spawn points closer than 30 units (30 squared is
        // 900) are candidates. The strict comparison keeps the first child on ties, and null is
        // returned when no child of the spawn point root is close enough.
        float minDist = 900f;
        int selectedIndex = -1;
        Transform spawnManager = ZoneSystem.Spawn.EnemySpawnManager.enemySpawnPointRoot;
        for (int i = 0; i < spawnManager.childCount; ++i)
        {
            float dist = (spawnManager.GetChild(i).position - transform.position).sqrMagnitude;
            if (dist < minDist)
            {
                minDist = dist;
                selectedIndex = i;
            }
        }

        if (selectedIndex != -1)
        {
            return spawnManager.GetChild(selectedIndex).gameObject;
        }

        return null;
    }

    /// <summary>
    /// Removes the corruption from the dungeon.
    /// </summary>
    public void DisableCorruption()
    {
        // With a relic quest the corrupted visuals stay. EnableEffect(open) now sees isCorrupt
        // false but relic true, so it shows _corruptedObjects whenever the entrance is open.
        isCorrupt = false;
        bool relicQuest = Hero.HasRelicQuest(this.entrance);
        if (relicQuest)
        {
            this.EnableEffect(this.open);
        }
        else
        {
            bool useOldDungeon = !FeatureUnlockSystem.IsGameFeatureUnlocked("1a55b97d-2b41-4a48-aef3-0f51010eb987") || FeatureUnlockSystem.IsGameFeatureUsed("1a55b97d-2b41-4a48-aef3-0f51010eb987");
            if (useOldDungeon)
            {
                // Without a relic quest the corrupted list is hidden and the normal list follows
                // open.
                if (_corruptedObjects != null)
                {
                    for (int i = 0; i < _corruptedObjects.Count; ++i)
                    {
                        if (_corruptedObjects[i] != null)
                        {
                            _corruptedObjects[i].SetActive(false);
                        }
                    }
                }
                if (_dissableWhenCorrupt != null)
                {
                    for (int i = 0; i < _dissableWhenCorrupt.Count; ++i)
                    {
                        if (_dissableWhenCorrupt[i] != null)
                        {
                            _dissableWhenCorrupt[i].SetActive(this.open);
                        }
                    }
                }
            }
        }
    }

    public GameObject GetForward()
    {
        return DoorForward;
    }
}
