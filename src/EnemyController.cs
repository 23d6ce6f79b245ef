/*
 * Drives one enemy outside combat and hands it into combat. Its AggroRange component reports
 * proximity, and Init subscribes handlers to it. Those handlers show or hide the range model, tint
 * the aggro circles by difficulty, switch patrolling on or off, turn the enemy toward the hero and
 * choose idle, fury or aggressive animations. The very-near event starts combat through
 * CombatController and CombatAction. Order matters: Awake caches components and subscribes,
 * OnEnable resets the grace timer, starts the fade-in and adds cutscene components, and Start
 * finally allows aggro. SetDead, KillEnemy, ResetEnemy and OnEnemyReadyToRecycle take the enemy
 * down and restore it for reuse.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Seltalio.data;
using DorteVan.Utility;
using UnityEngine;
using Seltalio.Common.Extensions;
using UnityEngine.SceneManagement;

public class EnemyController : MonoBehaviour, ICorrupted
{
    /// <summary>
    /// Value that OnEnable loads into _graceTimer on every enable. While the timer is at or above
    /// zero, UpdateEnemyPatrol forces the idle stance.
    /// </summary>
    private const float GRACE_TIMER = 2.5f;
    /// <summary>
    /// Built once on first use and shared by every enemy: one tinted copy of the circle material
    /// for each difficulty level, indexed the same way as DifficultyData.data.difficultyLevels.
    /// </summary>
    private static List<Material> _aggroCircleNormalMaterials;
    private static List<Material> _aggroCircleBossMaterials;

    [SerializeField]
    private List<Renderer> _aggroCircleRenderers;

    private AggroRange _aggroRange;

    /// <summary>
    /// Stays false until Start, so the ForceUpdateAggro call in the first OnEnable returns early.
    /// Start then sets it and runs the first real update.
    /// </summary>
    private bool _allowAggro;

    [SerializeField]
    private UILabel _corruptedLabel;

    private LazyAnimationList _enemyLazyAnim;

    private EnemyVariation _enemyVariation;

    [SerializeField]
    private GameObject _foundArrow;

    [SerializeField]
    private Transform _nameTagPivot;

    public PatrolPointAI _patrolAi;

    /// <summary>
    /// True once the fade-in has run or has been deliberately skipped. TryFadeInDissolve only fades
    /// in while it is false. OnDisable clears it so the next enable fades in again.
    /// </summary>
    private bool _addedFadeInEffect;

    public CombatSequenceLoader CombatSequenceNodePack;

    public Enemy enemy;

    public EnemyData.EnemyType EnemyType;

    private bool _isCorrupt;

    public bool IsDead;

    private NemesisController _nemesisController;

    public Action onEnemyKilled;

    public Action onEnterCombat;

    private PlayCutsceneWithFeature _player;

    public GameObject TrailEffect;

    public Action tutorialParryClosed;

    public Action tutorialParryOpened;

    public GameObject WrathEffect;

    /// <summary>
    /// -1 is the "no timer" sentinel. It is only ever assigned as exactly -1, so Update can compare
    /// against it with equality.
    /// </summary>
    private float _timerToTurnTrailEffectOff = -1f;

    [SerializeField]
    private float _turnSpeed = 4f;

    public string CharacterName = string.Empty;

    /// <summary>
    /// The initial 3 is replaced by GRACE_TIMER in OnEnable, which runs before the first Update.
    /// </summary>
    private float _graceTimer = 3f;

    /// <summary>
    /// True while the enemy was last out of range or far. The first near-proximity update then
    /// passes true to ExecAggressiveStance, which breaks whatever animation is playing.
    /// </summary>
    private bool OutOffRange = true;

    /// <summary>
    /// Subscriptions are forwarded straight to the AggroRange's very-near event. If there is no
    /// AggroRange, adding or removing a handler is silently dropped. The other proximity events
    /// below follow the same pattern.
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

    public event Action onDeath;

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
    /// Loads the material on first access and clones it once per difficulty level, tinting each
    /// clone with that level's color. With four levels the list holds four materials. Later calls
    /// return the same list.
    /// </summary>
    private static List<Material> aggroCircleNormalMaterials
    {
        get
        {
            if (_aggroCircleNormalMaterials == null)
            {
                Material circleMaterial = (Material)Resources.Load("Art/Effects/AggroCircles/AggroCircle_Normal_Demons01");

                List<DifficultyData.DifficultyLevel> difficultyLevels = DifficultyData.data.difficultyLevels;

                _aggroCircleNormalMaterials = new List<Material>(difficultyLevels.Count);
                for (int i = 0; i < difficultyLevels.Count; i++)
                {
                    Material material = new Material(circleMaterial);
                    material.SetColor("_TintColor", difficultyLevels[i].color);
                    _aggroCircleNormalMaterials.Add(material);
                }
            }

            return _aggroCircleNormalMaterials;
        }
    }

    private static List<Material> aggroCircleBossMaterials
    {
        get
        {
            if (_aggroCircleBossMaterials == null)
            {
                Material circleMaterial = (Material)Resources.Load("Art/Effects/AggroCircles/AggroCircle_Boss_Demons01");

                List<DifficultyData.DifficultyLevel> difficultyLevels = DifficultyData.data.difficultyLevels;

                _aggroCircleBossMaterials = new List<Material>(difficultyLevels.Count);
                for (int i = 0; i < difficultyLevels.Count; i++)
                {
                    Material material = new Material(circleMaterial);
                    material.SetColor("_TintColor", difficultyLevels[i].color);
                    _aggroCircleBossMaterials.Add(material);
                }
            }

            return _aggroCircleBossMaterials;
        }
    }

    /// <summary>
    /// Cached on first access, so the GetComponent lookup runs only once unless it returns null.
    /// </summary>
    private LazyAnimationList enemyLazyAnim
    {
        get
        {
            if (_enemyLazyAnim == null)
            {
                _enemyLazyAnim = GetComponent<LazyAnimationList>();
            }

            return _enemyLazyAnim;
        }
    }

    public Transform nameTagPivot
    {
        // Falls back to the enemy's own transform when no pivot is assigned, and stores that
        // fallback for later calls.
        get { return _nameTagPivot ?? (_nameTagPivot = transform); }
    }

    /// <summary>
    /// Hides the corruption label and hands an attached EnemyCorruption component its recycle call.
    /// </summary>
    public void DisableCorruption()
    {
        _isCorrupt = false;
        if (_corruptedLabel != null)
        {
            _corruptedLabel.enabled = false;
        }

        EnemyCorruption enemyCorruption = gameObject.GetComponent<EnemyCorruption>();
        if (enemyCorruption != null)
        {
            enemyCorruption.ReadyToRecycle();
        }

    }

    public void EnableCorruption()
    {
        _isCorrupt = true;
        // Assumes Awake found an EnemyVariation. The flag set here is later passed to the dissolve
        // and fade calls on the parts.
        _enemyVariation.EnableCorruption(true);
    }

    private void Awake()
    {
        // A label placed under a different object has that parent deactivated, so the label cannot
        // show until something re-enables it.
        if (_corruptedLabel != null && _corruptedLabel.parent != gameObject)
        {
            _corruptedLabel.parent.gameObject.SetActive(false);
        }
        // These components must be cached before Init, because Init subscribes to _aggroRange and
        // returns early without it.
        _enemyVariation = GetComponent<EnemyVariation>();
        _aggroRange = GetComponent<AggroRange>();
        if (_corruptedLabel != null)
        {
            _corruptedLabel.enabled = false;
        }
        Init();
    }

    public void DemonWrath(bool aValue)
    {
        if (aValue)
        {
            WrathEffect.SetActive(true);
        }
        else
        {
            WrathEffect.SetActive(false);
        }
    }

    /// <summary>
    /// With overrideCombatAction, the dissolve runs directly and skips both the smoke effect and
    /// the combat checks. The default path reads the enemy that CombatAction is currently fighting,
    /// so it needs an active combat.
    /// </summary>
    public void DissolveEnemy(Action completeCallback = null, bool dissableWhenDone = true, bool overrideCombatAction = false)
    {
        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_DISSOLVE);
        if (overrideCombatAction)
        {
            if (_enemyVariation != null)
            {
                _enemyVariation.DissolveParts(_isCorrupt, completeCallback, dissableWhenDone);
            }
        }
        else
        {
            Singleton<EffectManager>.GetInstance.DemonSmokeEffect();
            //If we're in nemesis combat with the veil(using the rift) skip this part but wait for callback
            if (CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3 && GameInterface.ActiveRift != null)
            {
                return;
            }
            //If we're in nemesis combat with the veil(not using the rift) dont dissolve yet. that is handled later when we call DissolveEnemy
            if (CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3)
            {
                return;
            }
            if (_enemyVariation != null)
            {
                _enemyVariation.DissolveParts(_isCorrupt, completeCallback, dissableWhenDone);
            }
        }
    }

    public void DissolveOnePart()
    {

    }

    public virtual void EnableFoundArrow(bool activate = true)
    {
        if (_foundArrow != null)
        {
            _foundArrow.SetActive(activate);
        }
    }

    /// <summary>
    /// Maps three zones to a feature id and a cutscene type. For any other zone it returns without
    /// doing anything.
    /// </summary>
    public void EnableGateKeeperCutscene(Zone.ZoneId zone)
    {
        string id;
        PlayCutsceneWithFeature.cutsceneToPlay cutsceneType = PlayCutsceneWithFeature.cutsceneToPlay.None;
        if (zone == Zone.ZoneId.Forest1) //FYR
        {
            id = "0b068559-552f-416f-8bc0-c185cf716fe7";
            cutsceneType = PlayCutsceneWithFeature.cutsceneToPlay.PlayGateKeeperForest;
        }
        else if (zone == Zone.ZoneId.Mountain1) //BREIA
        {
            id = "f070ba89-d24c-4054-8d20-ffe0188672a9";
            cutsceneType = PlayCutsceneWithFeature.cutsceneToPlay.PlayGateKeeperMountain;
        }
        else if (zone == Zone.ZoneId.Swamp1) //MEREM
        {
            id = "3c436c52-ad1c-4670-9ff3-4b783b4e47bc";
            cutsceneType = PlayCutsceneWithFeature.cutsceneToPlay.PlayGateKeeperSwamp;
        }
        else
        {
            return;
        }

        // A cutscene component is added when the feature is not yet unlocked or has not been used.
        // Each such call adds another component, and KillEnemy, ResetEnemy and UpdatePlayer
        // destroy all of them.
        if (!FeatureUnlockSystem.IsGameFeatureUnlocked(id) || FeatureUnlockSystem.IsGameFeatureUsed(id) == false)
        {
            PlayCutsceneWithFeature playCutscene = gameObject.AddComponent<PlayCutsceneWithFeature>();
            playCutscene.featureTypeId = id;
            playCutscene.playCutscene = cutsceneType;
            playCutscene.Init();
        }
    }

    private void EnterCombat()
    {
        // On the lowest device preset, animations are loaded only when combat begins. KillEnemy
        // unloads them again.
        if (MobileDeviceManager.CurrentSettings == MobileDeviceManager.presets.superLowSettings)
        {
            DynamicAnimationLoading dynAnimLoad = GetComponent<DynamicAnimationLoading>();
            if (dynAnimLoad != null)
            {
                dynAnimLoad.LoadAnimations();
            }
        }

        // Clears any idle override left from a previous fight before combat starts.
        CombatAction.GetInstance().CombatIdleOveride = false;

        // Listeners run before StartCombat. The roar below is chosen from the enemy controller
        // that CombatAction holds.
        onEnterCombat.SafeInvoke();
        Singleton<OftenUsedObjectsCache>.GetInstance.TheCombatController.StartCombat(gameObject);
        Singleton<InputManager>.GetInstance.SetActive(true);
        if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
        {
            Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ROAR, false,false);
        }
        else
        {
            Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ROAR, false,false);
        }
        
        

        // Advances the current opponent's state before any animation is chosen.
        if (CombatAction.GetInstance() != null && CombatAction.GetInstance()._CurOpponent != null)
        {
            CombatAction.GetInstance()._CurOpponent.DonSetNextState();
        }

        BaseAction.StopAnim(gameObject);

        // After the rift completes in nemesis combat, the opponent plays its descent animation
        // instead of fury. The flag is then cleared and the rift disconnected, so this branch runs
        // once. Both branches require the opponent to be a BlockerOpponent.
        if (GameInterface.CompletetRiftInNemesisCombat)
        {
            NodeSys.AnimNode fallendown =
                ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).GetNodeFromName("Flying Down");
            BaseAction.PlayAnim(gameObject, fallendown);
            GameInterface.CompletetRiftInNemesisCombat = false;
            GameInterface.ActiveRift.Disconnect();
        }
        else
        {
            NodeSys.AnimNode furyNode =
                ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).GetNodeFromType(BaseAction.ActionType.DemonFury);
            BaseAction.PlayAnim(gameObject, furyNode);
        }

        // During the nemesis tutorial, a parry objective starts the scripted attack right away,
        // using the direction from the objective's first event argument.
        if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.NemesisInFyr && enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
        {
            EnemyQuestEventArgs eventArgs = (EnemyQuestEventArgs)TutorialManager.currentTutorial.currentObjective.questEventArgs[0];
            if (eventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Parry)
            {
                TutorialManager.StartEnemyAttackSequence(eventArgs.attackParryDirection, false);
            }
        }
    }

    public void ExecAggressiveStance(bool shouldBreakCurrentAnimation)
    {
        // Random.Range with ints excludes the upper bound, so furyRoll is 0..254. Values below 96 pick
        // DemonFury, which is 96 out of 255 or about 38%. The roll is made before the null check,
        // so it is drawn even when nothing plays.
        int furyRoll = UnityEngine.Random.Range(0, 255);
        if (CombatSequenceNodePack == null)
        {
            return;
        }
        if (!enemyLazyAnim.isPlaying || shouldBreakCurrentAnimation)
        {
            if (furyRoll < 96)
            {
                NodeSys.AnimNode node = CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.DemonFury);
                enemyLazyAnim.CrossFade(node.AttackClip.itemName, node.KeyFrameEvents, 0.3f);
            }
            else
            {
                NodeSys.AnimNode nodeForBaseAction = CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
                enemyLazyAnim.CrossFade(nodeForBaseAction.AttackClip.itemName, nodeForBaseAction.KeyFrameEvents, 0.3f);
            }
        }
    }

    /// <summary>
    /// Uses the same 96-in-255 fury roll as ExecAggressiveStance, but plays a plain idle instead of
    /// the aggressive idle. It never interrupts a playing animation and uses Play rather than a
    /// crossfade.
    /// </summary>
    public void ExecIdleStance()
    {
        int furyRoll = UnityEngine.Random.Range(0, 255);
        if (CombatSequenceNodePack == null)
        {
            return;
        }
        if (!enemyLazyAnim.isPlaying)
        {
            if (furyRoll < 96)
            {
                NodeSys.AnimNode node = CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.DemonFury);
                enemyLazyAnim.Play(node.AttackClip.itemName, node.KeyFrameEvents);
            }
            else
            {
                NodeSys.AnimNode nodeForBaseAction = CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAnim);
                enemyLazyAnim.Play(nodeForBaseAction.AttackClip.itemName, nodeForBaseAction.KeyFrameEvents);
            }
        }
    }

    /// <summary>
    /// Nemesis enemies are skipped here, as they are in TryFadeInDissolve. Otherwise the fade is
    /// only finished if it was started or marked.
    /// </summary>
    public void FinishFadeInDissolve()
    {
        NemesisController nemesisController = gameObject.GetComponent <NemesisController>();
        if (nemesisController != null)
            return;

        if (_addedFadeInEffect)
        {
            _enemyVariation.FinishFadeOnParts(_isCorrupt);
        }
    }

    public static void FlashToWhite()
    {
        UIInterface.FadeFromColor(Color.white, 2f);
    }

    /// <summary>
    /// With showError set, the warning fires only when the enemy is already in very-near range more
    /// than one second after level load. This keeps enemies placed at load time from being
    /// reported.
    /// </summary>
    public void ForceUpdateAggro(bool showError = true)
    {
        if (!_allowAggro || _aggroRange == null)
        {
            return;
        }

        // Forces a proximity refresh, then runs the same handler and patrol update that normal
        // proximity updates use.
        _aggroRange.UpdateProximity(true);
        OnUpdateAggroProximity();
        UpdateEnemyPatrol();

        if (showError  && _aggroRange.state == AggroRange.ProximityState.VeryNearProximity && Time.timeSinceLevelLoad > 1)
        {
            Debug.LogWarning("Enemy: " + gameObject.name + " spawned next to the hero.",gameObject);
        }
    }

    public AggroRange GetAggroRange()
    {
        return _aggroRange;
    }

    /// <summary>
    /// Registers the enemy with EnemyHandler even when it has no AggroRange. The early return then
    /// also leaves _nemesisController unset.
    /// </summary>
    private void Init()
    {
        EnemyHandler.GetInstance().AddEnemyToList(gameObject);
        _patrolAi = GetComponent<PatrolPointAI>();

        if (_aggroRange == null)
        {
            return;
        }
        UpdateAggroCircle();
        _aggroRange.OnUpdateProximity += OnUpdateAggroProximity;
        _aggroRange.OnVeryNearProximity += OnVeryNearProximity;
        _aggroRange.OnNearProximity += OnNearProximity;
        _aggroRange.OnFarProximity += OnFarProximity;
        _aggroRange.OnLeaveProximity += OnLeaveProximity;
        // Cinematic proximity updates only drive the idle stance, never turning toward the hero or
        // patrolling.
        _aggroRange.OnUpdateProximityCinematic += ExecIdleStance;
        _nemesisController = GetComponent<NemesisController>();
    }

    /// <summary>
    /// Order on death: unload low-preset animations, reset the combat rendering settings, show
    /// loot, spawn an exit portal for a ShardKeeper, hide the trail, and drop any cutscene
    /// components. Unity destroys those components at the end of the frame.
    /// </summary>
    public void KillEnemy()
    {
        if (MobileDeviceManager.CurrentSettings == MobileDeviceManager.presets.superLowSettings)
        {
            DynamicAnimationLoading dynAnimLoad = GetComponent<DynamicAnimationLoading>();
            if (dynAnimLoad != null)
            {
                dynAnimLoad.UnloadAnimations();
            }
        }

        SingletonMono<CombatController>.GetInstance().gameObject.GetComponent<RenderingSettings>().Reset();
        CommonEnemyFunctions.GetInstance().CombatEndedShowLootScreen();
        if (EnemyType == EnemyData.EnemyType.ShardKeeper)
        {
            SpawnDungeonExitPortal();
        }

        if (TrailEffect != null)
        {
            TrailEffect.SetActive(false);
        }

        PlayCutsceneWithFeature[] cutscenePlayers = gameObject.GetComponents<PlayCutsceneWithFeature>();
        foreach (PlayCutsceneWithFeature cutscene in cutscenePlayers)
        {
            Destroy(cutscene);
        }
    }

    private void OnDestroy()
    {

    }

    private void OnDisable()
    {
        _addedFadeInEffect = false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        if (enemy != null && enemy.corruptionState == EnemyData.CorruptionState.Corrupted)
        {
            Gizmos.color = Color.black;
        }
    }

    /// <summary>
    /// In a cinematic, for objects tagged CinematicObject, or before the tutorial is over, the
    /// fade-in is marked as done without playing. Otherwise it starts immediately.
    /// </summary>
    private void OnEnable()
    {
        _graceTimer = GRACE_TIMER;
        if (PlayerStatus.GetInstance().Status != StatusEnum.Cinematic && !CompareTag("CinematicObject"))
        {
            if (Hero.playerProfile.isTutorialOver)
            {
                TryFadeInDissolve();
            }
            else
            {
                _addedFadeInEffect = true;
            }
        }
        else
        {
            _addedFadeInEffect = true;
        }
        ForceUpdateAggro();

        Scene scene = SceneManager.GetActiveScene();

        //So I can go and test working with the level
        if (scene.name == "CombatTestScene")
        {
            return;
        }
        //So I can go and test working with the level NEW COMBATSCENE
        if (SceneManager.GetActiveScene().name == "CombatWandererTestScene")
        {
            return;
        }

        // A first-encounter cutscene component is added when the feature has not been used, or
        // when a non-daily enemy meets a locked feature. The two checks differ only in feature id
        // and cutscene type. _player keeps only the last component added.
        if ((!enemy.isDaily && !FeatureUnlockSystem.IsGameFeatureUnlocked("5b21b695-08ff-486d-b105-7b6186b32738")) || (FeatureUnlockSystem.IsGameFeatureUsed("5b21b695-08ff-486d-b105-7b6186b32738") == false))
        {
            _player = gameObject.AddComponent<PlayCutsceneWithFeature>();
            _player.featureTypeId = "5b21b695-08ff-486d-b105-7b6186b32738";
            _player.playCutscene = PlayCutsceneWithFeature.cutsceneToPlay.PlayFirstDemonObjective;
            _player.Init();
        }

        if ((!enemy.isDaily && !FeatureUnlockSystem.IsGameFeatureUnlocked("4357f1f1-4f8f-45e8-9951-ab2c877825ad")) || (FeatureUnlockSystem.IsGameFeatureUsed("4357f1f1-4f8f-45e8-9951-ab2c877825ad") == false))
        {
            _player = gameObject.AddComponent<PlayCutsceneWithFeature>();
            _player.featureTypeId = "4357f1f1-4f8f-45e8-9951-ab2c877825ad";
            _player.playCutscene = PlayCutsceneWithFeature.cutsceneToPlay.PlayFirstRelicBossObjective;
            _player.Init();
        }
    }

    /// <summary>
    /// The enemy is restored before listeners hear of the kill, so they see it alive again.
    /// </summary>
    public void OnEnemyReadyToRecycle()
    {
        ResetEnemy();
        this.onEnemyKilled.SafeInvoke();
    }

    /// <summary>
    /// Returning to far range hides the range model, refreshes the circle tint and resumes
    /// patrolling.
    /// </summary>
    private void OnFarProximity()
    {
        _aggroRange.ShowModel(false);
        UpdateAggroCircle();

        if (_patrolAi != null)
        {
            _patrolAi.DoPatrolling = true;
        }

    }

    private void OnLeaveProximity()
    {
        OnFarProximity();
    }

    private void OnNearProximity()
    {
        _aggroRange.ShowModel(true);

        if (_patrolAi != null)
        {
            _patrolAi.DoPatrolling = false;
        }

        UpdateAggroCircle();
    }

    /// <summary>
    /// In combat, the range model is hidden and nothing else happens. That keeps the enemy from
    /// turning or switching stances mid-fight.
    /// </summary>
    private void OnUpdateAggroProximity()
    {
        if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
        {
            _aggroRange.ShowModel(false);
            return;
        }

        if (_aggroRange.state == AggroRange.ProximityState.NearProximity)
        {
            // Zeroing y keeps the rotation on the horizontal plane, so the enemy never tilts
            // toward the hero. Slerp moves a fraction of the remaining angle on each call: at 60
            // frames per second with a turn speed of 4, that is about 0.067. The turn therefore
            // eases in rather than snapping.
            Vector3 dir = Hero.ingameModel.transform.position - transform.position;
            dir.y = 0;
            var lookRot = Quaternion.LookRotation(dir, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, TimeHandler.GetInstance().DeltaTime * _turnSpeed);
        }

        UpdateEnemyPatrol();
    }

    public void OnVeryNearProximity()
    {
        // Guards against entering combat twice when very-near fires again during a fight.
        if (PlayerStatus.GetInstance().Status != StatusEnum.Combat)
        {
            _aggroRange.ShowModel(false);
            EnterCombat();
        }
        else
        {
            Log.Error("We are already in combat dont go into combat again!",gameObject);
        }
    }

    public void PauseCombat(bool shouldPause)
    {
        if (shouldPause)
        {
            CombatAction.GetInstance().FreezeCombat();
        }
        else
        {
            CombatAction.GetInstance().UnFreezeCombat();
        }
    }

    public void ReAddBrokenArmor()
    {
        _enemyVariation.ReAddBrokenArmor();
    }
    
    /// <summary>
    /// Marks the fade as done, so the next TryFadeInDissolve does not fade the parts in again.
    /// </summary>
    public void RemoveDissolve()
    {
        _enemyVariation.RemoveDissolveParts();
        _addedFadeInEffect = true;
    }

    /// <summary>
    /// Undoes SetDead: it resets the dissolved parts, clears the dead flag, re-enables proximity
    /// tracking and removes every cutscene component.
    /// </summary>
    public void ResetEnemy()
    {
        _enemyVariation.ResetAfterDissolve();
        IsDead = false;
        _aggroRange.enabled = true;

        PlayCutsceneWithFeature[] cutscenePlayers = gameObject.GetComponents<PlayCutsceneWithFeature>();
        foreach (PlayCutsceneWithFeature cutscene in cutscenePlayers)
        {
            Destroy(cutscene);
        }
    }

    /// <summary>
    /// The model scale sets the visible circle size. The three distances passed to SetRanges set
    /// the proximity thresholds and are independent of that scale.
    /// </summary>
    public void SetAggroSize(float aggroSize, float aggroVeryNear, float aggroNear, float aggroFar)
    {
        if (_aggroRange != null)
        {
            _aggroRange.rangeModel.localScale = new Vector3(aggroSize, aggroSize, aggroSize);
            _aggroRange.SetRanges(aggroVeryNear, aggroNear, aggroFar);
        }
    }

    /// <summary>
    /// Only the cutscene component held in _player is destroyed here. Disabling the AggroRange at
    /// the end stops further proximity events until ResetEnemy.
    /// </summary>
    public void SetDead()
    {
        if (_player != null)
        {
            Destroy(_player);
            _player = null;
        }

        IsDead = true;
        onDeath.SafeInvoke();

        _aggroRange.enabled = false;
    }

    /// <summary>
    /// Turning the override off also advances the current opponent to its next state, so combat
    /// resumes at once.
    /// </summary>
    public void SetIdleStance(bool shouldIdle)
    {
        if (shouldIdle)
        {
            CombatAction.GetInstance().CombatIdleOveride = true;
        }
        else
        {
            CombatAction.GetInstance().CombatIdleOveride = false;
            CombatAction.GetInstance()._CurOpponent.SetNextState();
        }
    }

    public void SetTrailEffect(bool aValue)
    {
    }

    /// <summary>
    /// Arms a countdown in seconds. Update decrements it only while _enemyVariation.enemyController
    /// is null. When it drops below zero, Update resets it to -1 and calls the one-argument
    /// overload.
    /// </summary>
    public void SetTrailEffect(bool aValue, float aTime)
    {
        _timerToTurnTrailEffectOff = aTime;
    }

    /// <summary>
    /// Applies the visual variation first, then records the type and loads the combat node pack
    /// from the character package. It then sets a walk speed per tribe and type. A Skulk Wanderer,
    /// for example, gets 0.785. Any other tribe or type leaves the patrol speed unchanged.
    /// </summary>
    public void SetupVariation(Enemy aType)
    {
        EnemyVariationEngine.GetInstance().Process(gameObject, _isCorrupt, aType);
        EnemyType = aType.type;
        CombatSequenceNodePack = new CombatSequenceLoader(CharacterPackage.package.GetCharacter(aType.type, aType.tribe, aType.uniqueID).nodePackagePath);

        if (_patrolAi != null)
        {
            if (aType.tribe == EnemyData.Tribe.Fury)
            {
                if (aType.type == EnemyData.EnemyType.Wanderer)
                {
                    _patrolAi.enemyAnimationWalkSpeed = 0.74f;
                }
                else if (aType.type == EnemyData.EnemyType.Blocker)
                {
                    _patrolAi.enemyAnimationWalkSpeed = 0.4f;
                }
            }
            else if (aType.tribe == EnemyData.Tribe.Reaver)
            {
                if (aType.type == EnemyData.EnemyType.Wanderer)
                {
                    _patrolAi.enemyAnimationWalkSpeed = 0.7f;
                }
                else if (aType.type == EnemyData.EnemyType.Blocker)
                {
                    _patrolAi.enemyAnimationWalkSpeed = 0.5f;
                }
            }
            else if (aType.tribe == EnemyData.Tribe.Skulk)
            {
                if (aType.type == EnemyData.EnemyType.Wanderer)
                {
                    _patrolAi.enemyAnimationWalkSpeed = 0.785f;
                }
                else if (aType.type == EnemyData.EnemyType.Blocker)
                {
                    _patrolAi.enemyAnimationWalkSpeed = 0.5f;
                }
            }
        }
    }

    public void SetWaitingForFinishingBlowAndAfterDoCombat()
    {
        // Throws if the current opponent is not a BlockerOpponent. The same cast appears in
        // StartAttackSequence and StartFreeAttackSequenceWithSpeedup.
        BlockerOpponent enemyBlocker = (BlockerOpponent)(CombatAction.GetInstance()._CurOpponent);

        //If you wait on the blocker forever nothing will happen
        //And when you press parry it will go into WaitingForFinishingBlow anyway
        CombatAction.GetInstance()._Hero.ListenForWrathFinishingHit = 100.0f;

        enemyBlocker.Tutorial_TriggerNormalCombatAfterFinishingBlow = true;
    }

    public void SpawnDungeonExitPortal()
    {
    }

    private void Start()
    {
        _allowAggro = true;
        ForceUpdateAggro();
    }

    /// <summary>
    /// Sets the blocker's sequence name from the direction. A direction not listed leaves the
    /// previous name in place.
    /// </summary>
    public void StartAttackSequence(CombatManager.DirectionEnum directionOfAttack, bool willBeStunned, bool startWithTaunt = false, bool parrySlowdown = false)
    {
        BlockerOpponent enemyBlocker = (BlockerOpponent)(CombatAction.GetInstance()._CurOpponent);

        if (directionOfAttack == CombatManager.DirectionEnum.Left)
        {
            enemyBlocker.CurrentAnimationSeq = "Left";
        }
        if (directionOfAttack == CombatManager.DirectionEnum.Right)
        {
            enemyBlocker.CurrentAnimationSeq = "Right";
        }
        if (directionOfAttack == CombatManager.DirectionEnum.Down)
        {
            enemyBlocker.CurrentAnimationSeq = "Down";
        }
        if (directionOfAttack == CombatManager.DirectionEnum.DownLeft)
        {
            enemyBlocker.CurrentAnimationSeq = "DownLeft";
        }
        if (directionOfAttack == CombatManager.DirectionEnum.DownRight)
        {
            enemyBlocker.CurrentAnimationSeq = "DownRight";
        }
        if (directionOfAttack == CombatManager.DirectionEnum.Any)
        {
            enemyBlocker.CurrentAnimationSeq = "Any";
        }

        enemyBlocker.StunAfterParry = willBeStunned;
        enemyBlocker.StartWithTaunt = startWithTaunt;

        // If the enemy is stunned, it is advanced to its next event immediately rather than
        // waiting for the stun to end.
        if (enemyLazyAnim.IsPlaying("stunned") || enemyLazyAnim.IsPlaying("stunned_v02"))
        {
            enemyBlocker.ProcessNextEvent();
        }

        CombatAction.GetInstance().ShouldDoParrySlowdown = parrySlowdown;
    }

    public void StartFreeAttackSequenceWithSpeedup(Action onHitAction)
    {
        StartAttackSequence(CombatManager.DirectionEnum.Any, false, false);
        BlockerOpponent enemyBlocker = (BlockerOpponent)(CombatAction.GetInstance()._CurOpponent);
        enemyBlocker.Tutorial_NemesisSpeedUpPhase = true;
        // Clearing the static handler before adding means onHitAction replaces any earlier
        // subscriber instead of joining it.
        GameInterface.onHeroGetHitInTutorialEndPhase = null;
        GameInterface.onHeroGetHitInTutorialEndPhase += onHitAction;

    }

    public void ToggleAggroCircle(bool active, bool overrideFuture, bool overrideValue)	
    {
        if (_aggroRange != null)
        {
            _aggroRange.ShowModel(active, overrideFuture, overrideValue);
        }
    }

    public void TutorialParryWindowClosed()
    {
        tutorialParryClosed.SafeInvoke();
    }

    public void TutorialParryWindowOpened()
    {
        tutorialParryOpened.SafeInvoke();
    }

    /// <summary>
    /// Update calls this every frame while the enemy variation has a controller. The flag, set
    /// before FadeInParts, makes the fade run once per enable.
    /// </summary>
    private void TryFadeInDissolve()
    {
        if (_nemesisController != null)
        {
            return;
        }

        if (!_addedFadeInEffect)
        {
            _addedFadeInEffect = true;
            _enemyVariation.FadeInParts(_isCorrupt);
        }
    }

    private void Update()
    {
        
        // The grace timer uses TimeHandler's delta, while the trail countdown uses Time.deltaTime.
        // The two branches are exclusive, so the trail timer only ticks while the variation has no
        // controller.
        if (_enemyVariation.enemyController != null)
        {
            _graceTimer -= TimeHandler.GetInstance().DeltaTime;
            TryFadeInDissolve();
        }
        else if (_timerToTurnTrailEffectOff != -1.0f)
        {
            _timerToTurnTrailEffectOff -= Time.deltaTime;
            if (_timerToTurnTrailEffectOff < 0.0f)
            {
                _timerToTurnTrailEffectOff = -1.0f;
                SetTrailEffect(false);
            }
        }
    }

    private void UpdateAggroCircle()
    {
        if (enemy != null && Hero.playerProfile != null)
        {
            // The difficulty index is clamped into the list. With four materials, an index of 6
            // uses the material at index 3. Inside a dungeon the boss set is used.
            int indexForColor = DifficultyData.GetIndexForColor(enemy);
            List<Material> aggroCircleMaterials = !Hero.isInsideDungeon ? aggroCircleNormalMaterials : aggroCircleBossMaterials;
            Material targetMaterial = aggroCircleMaterials[Mathf.Clamp(indexForColor, 0, aggroCircleMaterials.Count - 1)];
            // Assigning sharedMaterial lets every renderer use the one static material, with no
            // per-renderer copy.
            foreach (Renderer current in _aggroCircleRenderers)
            {
                current.sharedMaterial = targetMaterial;
            }
        }
    }

    /// <summary>
    /// Unlike ForceUpdateAggro, this ignores _allowAggro and calls the AggroRange's Update
    /// directly.
    /// </summary>
    public void UpdateArenaAggro()
    {
        _aggroRange.Update();
        OnUpdateAggroProximity();
        UpdateEnemyPatrol();
    }

    /// <summary>
    /// During the grace period the enemy only idles. After it, out-of-range and far states patrol
    /// when there are at least two patrol points, and idle otherwise. Near range stops patrolling
    /// and plays the aggressive stance. Very-near has no case and does nothing here.
    /// </summary>
    private void UpdateEnemyPatrol()
    {
        if (_graceTimer >= 0)
        {
            ExecIdleStance();
        }
        else
        {
            switch (_aggroRange.state)
            {
                case AggroRange.ProximityState.OutOfRange:
                case AggroRange.ProximityState.FarProximity:
                    if (_patrolAi != null && _patrolAi.patrolPoints.Count > 1)
                    {
                        _patrolAi.DoPatrolling = true;
                        _patrolAi.ExecAnim();
                    }
                    else
                    {
                        ExecIdleStance();
                    }
                    OutOffRange = true;
                    break;
                case AggroRange.ProximityState.NearProximity:
                    if (_patrolAi != null)
                    {
                        _patrolAi.DoPatrolling = false;
                    }
                    ExecAggressiveStance(OutOffRange);
                    OutOffRange = false;
                    break;
            }
        }
    }

    public void UpdatePlayer()
    {
        // Daily enemies lose all cutscene components, including any that OnEnable added.
        if (enemy.isDaily)
        {
            PlayCutsceneWithFeature[] cutscenePlayers = gameObject.GetComponents<PlayCutsceneWithFeature>();
            foreach (PlayCutsceneWithFeature cutscene in cutscenePlayers)
            {
                Destroy(cutscene);
            }
        }
    }
}
