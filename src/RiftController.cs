/*
 * Runs a rift encounter: when the hero comes very near, TriggerRift freezes the hero, hooks
 * CombatManager's enemy-death and lose events and starts AnimateSpawn, which lights the crack,
 * rumbles the camera and spawns the enemy at _currentEnemyIndex. Each enemy death advances the
 * index through Continue, which schedules the next spawn after TimeBetweenSpawn; once the index is
 * past the last entry, the killed enemy's onKilled handler calls Win. Win and Lose both go through
 * Disconnect, which unhooks the events, clears GameInterface.ActiveRift, stops coroutines and
 * starts fading the listed particle renderers in Update. A win dissolves the crack, and five
 * seconds later fires onCompletedRift and loots the rift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinematics;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;

public class RiftController : MonoBehaviour, ICorrupted
{
    /// <summary>
    /// True from TriggerRift until Disconnect; it makes repeat triggers return early and drives the
    /// camera lock in Update.
    /// </summary>
    private bool _active;
    [SerializeField]
    private GameObject _aggroCircle;
    private AggroRange _aggroRange;
    [SerializeField]
    private GameObject _CorruptedCrack;
    [SerializeField]
    private GameObject _crack;
    private Material _crackMaterial;
    /// <summary>
    /// -1 means no fight is running; TriggerRift sets 0, Continue increments it, and Win and Lose
    /// reset it to -1. A value equal to riftEnemies.Count means every entry has been beaten.
    /// </summary>
    private int _currentEnemyIndex = -1;
    [NonSerialized]
    public Enemy _currentEnemy;
    /// <summary>
    /// Dim crack colour; AnimateRiftLight lerps between this and _activeColor.
    /// </summary>
    private Color _inactiveColor = new Color32(64, 21, 21, 255);
    /// <summary>
    /// Set by whichever of Start or FakeStart runs first, so TriggerRift is subscribed to the
    /// AggroRange only once.
    /// </summary>
    private bool _initialized;
    [SerializeField]
    private GameObject _NormalCrack;

    [SerializeField]
    private ParticleSystem _smoke;

    public CutsceneObject InbetweenCutScene;
    public CutsceneObject IntroCutScene;
    public bool QuickSpawnOfDemon;
    public Rift rift;

    [SerializeField]
    public List<RiftEnemy> riftEnemies = new List<RiftEnemy>();
    public List<GameObject> RiftParticleEffectsToDissable = new List<GameObject>();
    private const float LIGHT_UP_DURATION = 1;

    public GameObject SpawnDemonEffect;

    public float TimeBetweenSpawn = 2;
    /// <summary>
    /// Only the first spawn in this controller's lifetime pushes the crack back; Win and Lose do
    /// not reset it.
    /// </summary>
    private bool firstEnemy = true;
    private Color _activeColor = Color.white;
    /// <summary>
    /// Rumble values: amplitude 1 on camera x and y, 10 cycles per second for 1.5 s, which gives 15
    /// full swings.
    /// </summary>
    private const float CAM_RUMBLE_DISTANCE = 1;
    private const float CRACK_RUMBLE_DISTANCE = 0.15f;
    private const float RUMBLE_DURATION = 1.5f;
    private const float RUMBLES_PER_SECOND = 10;

    /// <summary>
    /// Set by Disconnect; while true, Update fades the alpha of every renderer in
    /// RiftParticleEffectsToDissable. ResetParticles clears it.
    /// </summary>
    private bool _StartFadeOutOfEffects;
    public event Action onCompletedRift;

    /// <summary>
    /// Swaps in the corrupted crack and re-reads the material from its first child's renderer, so
    /// AnimateRiftLight and the win dissolve act on the visible crack. Unity's Renderer.material
    /// returns a per-renderer instance.
    /// </summary>
    public void EnableCorruption()
    {
        _NormalCrack.SetActive(false);
        _CorruptedCrack.SetActive(true);
        _crack = _CorruptedCrack;
        _crackMaterial = _crack.transform.GetChild(0).GetComponent<Renderer>().material;
    }

    public void DisableCorruption()
    {
        _CorruptedCrack.SetActive(false);
        _NormalCrack.SetActive(true);
        _crack = _NormalCrack;
        _crackMaterial = _crack.transform.GetChild(0).GetComponent<Renderer>().material;
    }

    // Use this for initialization
    private void Start()
    {
        if (_initialized)
        {
            return;
        }

        _aggroRange = GetComponent<AggroRange>();
        _aggroRange.OnVeryNearProximity += TriggerRift;

        if (_crack)
        {
            _crackMaterial = _crack.transform.GetChild(0).GetComponent<Renderer>().material;
        }

        _initialized = true;

        // The rift-intro cutscene helper is added only when the feature is not unlocked or not yet
        // used; FakeStart leaves this step out.
        if (!FeatureUnlockSystem.IsGameFeatureUnlocked("ea574990-f5d3-49a8-b570-c91a4b777a29") || !FeatureUnlockSystem.IsGameFeatureUsed("ea574990-f5d3-49a8-b570-c91a4b777a29"))
        {
            var playCutsceneFeature = gameObject.AddComponent<PlayCutsceneWithFeature>();
            playCutsceneFeature.featureTypeId = "ea574990-f5d3-49a8-b570-c91a4b777a29";
            playCutsceneFeature.playCutscene = PlayCutsceneWithFeature.cutsceneToPlay.PlayRiftIntro;
            playCutsceneFeature.Init();
        }
    }

    /// <summary>
    /// Same setup as Start without the cutscene check; because of the shared _initialized guard,
    /// whichever runs first does the work and the other returns.
    /// </summary>
    public void FakeStart()
    {
        if (_initialized)
        {
            return;
        }

        _aggroRange = GetComponent<AggroRange>();
        _aggroRange.OnVeryNearProximity += TriggerRift;

        if (_crack)
        {
            _crackMaterial = _crack.transform.GetChild(0).GetComponent<Renderer>().material;
        }

        _initialized = true;
    }

    /// <summary>
    /// Builds demonAmount entries of the rift's enemy type with rising relative levels; for
    /// demonAmount 3 and levelIncrease 2 the levels are 0, 2 and 4 above Hero.level.
    /// </summary>
    public void SetRift(Rift r)
    {
        rift = r;

        riftEnemies.Clear();
        int tmpLevel = 0;
        for (int i = 0; i < rift.demonAmount; i++)
        {
            riftEnemies.Add(new RiftEnemy
            {
                enemyType = rift.enemyType,
                relativeLevel = tmpLevel,
            });
            tmpLevel += rift.levelIncrease;
        }
    }

    public void TriggerRift()
    {
        // Called before the _active check, so a repeated trigger during a running rift still halts
        // the hero.
        GameInterface.StopHero();

        if (_active)
        {
            return;
        }

        Hero.ingameModel.GetComponent<LazyAnimationList>().CrossFade("idle");

        if (CombatManager.currentEnemy == null)
        {
            UIController.instance.ClearStackAndPushScreen<EmptyScreen>();
        }
        else
        {
            UIController.instance.ClearStackAndPushScreen<CombatScreen>();
        }

        // These subscriptions stay until Disconnect; the early return above keeps a running rift
        // from subscribing twice.
        CombatManager.onEnemyDeath += Continue;
        CombatManager.onLoseCombat += Lose;

        // AnimateSpawn reads ActiveRift to detect that it was disconnected, and the static
        // OnCuSceneDone reads it to find the current enemy.
        GameInterface.ActiveRift = this;
        _aggroCircle.SetActive(false);
        _active = true;
        _currentEnemyIndex = 0;

        StartCoroutine(AnimateSpawn());

        var pStatus = PlayerStatus.GetInstance();
        pStatus.CurrentSpeed = 0;
        pStatus.CurrentDeltaSpeed = 0;
    }

    /// <summary>
    /// Runs on every CombatManager enemy death while this rift is connected, and moves on to the
    /// next entry.
    /// </summary>
    private void Continue()
    {
        Hero.ingameController.SetSwordPositionHand(false);
        GameInterface.StopHero();
        Hero.ingameController.SetSwordPositionHand(false);

        _currentEnemyIndex++;
        // With 3 entries, the first death makes the index 1 and schedules a spawn; the third makes
        // it 3, so no spawn is made and ActiveRift is cleared. Win then comes from
        // HandleEnemyRecycle.
        if (_currentEnemyIndex < riftEnemies.Count)
        {
            // The delay runs through Timer, not a coroutine, so Disconnect's StopAllCoroutines
            // does not cancel it; AnimateSpawn's ActiveRift check then stops the spawn.
            Timer.ExecuteWithDelay(TimeBetweenSpawn, () => StartCoroutine(AnimateSpawn()));
        }
        else
        {
            GameInterface.ActiveRift = null;
        }

        Hero.ingameController.SetSwordPositionHand(false);
    }

    private void Win()
    {
        _currentEnemyIndex = -1;
        Disconnect();

        CrackWinEvent();

        if (UIController.instance.GetTopScreenType() == typeof(CombatScreen))
        {
            UIController.instance.ClearStackAndPushScreen<EmptyScreen>();
        }
    }

    /// <summary>
    /// destroyAfter is true only on the nemesis path from OnCuSceneDone, where the rift object is
    /// removed after the delay.
    /// </summary>
    private void CrackWinEvent(bool destroyAfter = false)
    {
        if (_crack)
        {
            // Like the enemies' dissolves, it gets the material to put back when done, and the
            // dissolved crack stays hidden.
            DisolvingScript disolve = _crack.AddComponent<DisolvingScript>();
            disolve.oldMaterial = _crack.GetComponent<Renderer>().sharedMaterial;
            disolve.disableWhenDone = true;
        }

        _smoke.Stop();
        _aggroRange.enabled = false;

        // After five seconds the dissolve component is removed, the crack material's
        // _DissolveValue is left at 1, completion listeners run and the rift's loot is granted.
        Timer.ExecuteWithDelay(5, () =>
        {
            if (_crack)
            {
                Destroy(_crack.GetComponent<DisolvingScript>());
                _crackMaterial.SetFloat("_DissolveValue", 1);
            }

            if (destroyAfter)
            {
                Destroy(gameObject);
            }

            onCompletedRift.SafeInvoke();

            Hero.lootManager.LootRift(rift, null, null, null);
        });
    }

    private void Lose()
    {
        // Captured before Disconnect and the cleanup below run.
        bool completingRiftWhileInNemesisFight = GameInterface.CurrentNemesisGO != null || GameInterface.CompletetRiftInNemesisCombat;

        _currentEnemyIndex = -1;
        Disconnect();

        CleanupEnemy(_currentEnemy);
        // The aggro circle comes back and _active is now false, so the hero can trigger the rift
        // again unless the nemesis branch below destroys it.
        _aggroCircle.SetActive(true);

        if (UIController.instance.GetTopScreenType() == typeof(CombatScreen))
        {
            UIController.instance.ClearStackAndPushScreen<EmptyScreen>();
        }

        // A lost nemesis rift resets the shared nemesis state, allows rifts to be activated again,
        // and removes this rift.
        if (completingRiftWhileInNemesisFight)
        {
            GameInterface.NemesisHealthWhenRiftActive = 0;
            GameInterface.CompletetRiftInNemesisCombat = false;
            GameInterface.CurrentNemesisGO = null;
            GameInterface.isAllowedToActivateRift = true;

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Disconnect's StopAllCoroutines also halts a running AnimateSpawn, rumble or light animation
    /// wherever it is.
    /// </summary>
    public void Disconnect()
    {
        CombatManager.onEnemyDeath -= Continue;
        CombatManager.onLoseCombat -= Lose;

        _active = false;
        GameInterface.ActiveRift = null;
        StopAllCoroutines();
        _StartFadeOutOfEffects = true;
    }

    // Update is called once per frame
    private void Update()
    {
        // Between TriggerRift and the start of combat, touch input is blocked and the camera is
        // kept turned to the hero's heading.
        if (_active && !CombatManager.isInCombat)
        {
            UIInterface.TouchAvailable = false;
            MouseOrbit orbit = MouseOrbit.GetInstance();
            orbit.SetTargetRotation(orbit.GetY(), Hero.ingameModel.transform.eulerAngles.y);
        }

        if (_StartFadeOutOfEffects)
        {
            for (int i = 0; i < RiftParticleEffectsToDissable.Count; i++)
            {
                Renderer renderer = RiftParticleEffectsToDissable[i].GetComponent<Renderer>();
                if (renderer != null)
                {
                    var color = renderer.material.color;
                    // Lerping by Time.deltaTime each frame moves alpha toward 0 but never quite to
                    // it; at 60 fps alpha falls by about 1/60 per frame, to roughly 0.36 after one
                    // second.
                    color = Color.Lerp(color, new Color(color.r, color.g, color.b, 0), Time.deltaTime);
                    renderer.material.color = color;
                    renderer.material.SetColor("_TintColor", color);
                }
            }
        }
    }

    /// <summary>
    /// Undoes the fade: stops it and sets the alpha of each listed renderer back to 1.
    /// </summary>
    private void ResetParticles()
    {
        _StartFadeOutOfEffects = false;
        for (int i = 0; i < RiftParticleEffectsToDissable.Count; i++)
        {
            Renderer renderer = RiftParticleEffectsToDissable[i].GetComponent<Renderer>();
            if (renderer != null)
            {
                var color = renderer.material.color;
                color = new Color(color.r, color.g, color.b, 1);
                renderer.material.color = color;
                renderer.material.SetColor("_TintColor", color);
            }
        }
    }

    private Enemy SpawnEnemy()
    {
        // dir points from the hero to the rift, keeping the rift's own forward y; the rift is
        // turned to face away from the hero and the hero is turned toward the rift.
        Vector3 dir = (transform.position - Hero.ingameModel.transform.position).normalized;
        dir.y = transform.forward.y;
        transform.forward = dir;
        // Every spawn moves the rift one unit further from the hero along dir, and the enemy
        // appears at the new position.
        transform.position -= transform.forward;
        Hero.ingameModel.transform.forward = dir;
        Hero.ingameModel.GetComponent<LiMov2>().ResetTargetForward();

        UIInterface.FadeFromColor(Color.white, 2, curtainCanvas: false);

        if (firstEnemy)
        {
            // The flattened hero-to-crack direction is subtracted, so the crack moves 2.5 units
            // horizontally away from the hero.
            var dirToGround = (Hero.ingameModel.transform.position - _crack.transform.position).normalized;
            dirToGround.y = 0f;
            dirToGround = dirToGround.normalized;
            _crack.transform.position -= dirToGround * 2.5f;
            firstEnemy = false;
        }

        Enemy enemy = null;
        RiftEnemy reiftEnemy = riftEnemies[_currentEnemyIndex];
        // A nemesis entry spawns the nemesis on Easy difficulty with the health it had when the
        // rift became active, and it stays lootable.
        if (reiftEnemy.uniqueType == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3)
        {
            // SPAWN NEMESIS IN STATE 3
            enemy = ZoneSystem.Spawn.EnemySpawnManager.SpawnEnemyAtPos(
                                transform.position,
                                EnemyData.EnemyType.None,
                                EnemyData.Tribe.None,
                                Hero.level + riftEnemies[_currentEnemyIndex].relativeLevel,
                                EnemyData.Difficulty.Easy,
                                EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3);

            enemy.nonlootable = false;
            enemy.sequential = _currentEnemyIndex != 0;
            enemy.healsBeforeCombat = false;
            enemy.currentLife = GameInterface.NemesisHealthWhenRiftActive;
            enemy.onKilled += () => HandleEnemyRecycle(enemy);

            enemy.enemyGo.transform.LookAt(Hero.ingameModel.transform.position);

            enemy.enemyGo.GetComponent<AggroRange>().enabled = false;

            // Setting this flag makes OnCuSceneDone, called right after this spawn, start the
            // crack's win dissolve and destroy the rift; the nemesis object from the earlier fight
            // is removed.
            GameInterface.CompletetRiftInNemesisCombat = true;
            Destroy(GameInterface.CurrentNemesisGO);
        }
        else
        {

            var riftTribe = rift.tribe;
            var riftEnemy = riftEnemies[_currentEnemyIndex];
            var riftEnemyType = rift.enemyType;

            // With shouldSpawnShardKeepers, the last entry is always a ShardKeeper. Otherwise the
            // wildcard types Any, None, DungeonBoss and Primordial are replaced by a random
            // concrete type.
            if (rift.shouldSpawnShardKeepers && _currentEnemyIndex == riftEnemies.Count - 1)
            {
                riftEnemyType = EnemyData.EnemyType.ShardKeeper;
            }
            else if ((rift.enemyType == EnemyData.EnemyType.Any || rift.enemyType == EnemyData.EnemyType.None || rift.enemyType == EnemyData.EnemyType.DungeonBoss || rift.enemyType == EnemyData.EnemyType.Primordial))
            {
                List<EnemyData.EnemyType> types = Enum.GetValues(typeof(EnemyData.EnemyType)).Cast<EnemyData.EnemyType>().ToList();
                types.Remove(EnemyData.EnemyType.None);
                types.Remove(EnemyData.EnemyType.Any);
                types.Remove(EnemyData.EnemyType.ShardKeeper);
                types.Remove(EnemyData.EnemyType.DungeonBoss);
                types.Remove(EnemyData.EnemyType.Primordial);
                var typesRand = types.GetRandomElement();

                riftEnemyType = typesRand;
            }

            // An Any or None tribe is likewise replaced by a random concrete tribe.
            if (rift.tribe == EnemyData.Tribe.Any || rift.tribe == EnemyData.Tribe.None)
            {
                List<EnemyData.Tribe> tribes = Enum.GetValues(typeof(EnemyData.Tribe)).Cast<EnemyData.Tribe>().ToList();
                tribes.Remove(EnemyData.Tribe.None);
                tribes.Remove(EnemyData.Tribe.Any);

                var tribeRand = tribes.GetRandomElement();
                riftTribe = tribeRand;
            }

            // riftEnemy is a struct copy, so the chosen type goes only to this spawn and is not
            // written back into riftEnemies.
            riftEnemy.enemyType = riftEnemyType;

            enemy = EnemyFactory.CreateDebugEnemy(transform.position, riftEnemy.enemyType, rift != null ? riftTribe : EnemyData.Tribe.Fury, Hero.level + riftEnemies[_currentEnemyIndex].relativeLevel, EnemyData.Difficulty.Normal, EnemyData.UniqueEnemyIdentifier.NotSet);

            // Corruption is always switched off first, then switched on only for corruptionState
            // 1.
            enemy.corruptionState = rift.corruptionState;
            enemy.enemyController.DisableCorruption();
            if (enemy.corruptionState == 1)
            {
                enemy.enemyController.EnableCorruption();
            }

            // Each rift enemy is marked non-lootable; the only loot call here is LootRift after
            // the win.
            enemy.nonlootable = true;
            enemy.location = rift.location;

            // Every enemy after the first is marked sequential.
            enemy.sequential = _currentEnemyIndex != 0;
            enemy.riftEnemy = true;

            enemy.onKilled += () => HandleEnemyRecycle(enemy);

            enemy.enemyGo.transform.LookAt(Hero.ingameModel.transform.position);

            // The enemy's own AggroRange is turned off; combat starts through OnVeryNearProximity
            // in OnCuSceneDone.
            enemy.enemyGo.GetComponent<AggroRange>().enabled = false;
        }

        return enemy;
    }

    /// <summary>
    /// Runs from each spawned enemy's onKilled. It calls Win only once Continue has moved the index
    /// past the last entry.
    /// </summary>
    private void HandleEnemyRecycle(Enemy enemy)
    {
        CleanupEnemy(enemy);

        if (_currentEnemyIndex >= riftEnemies.Count)
        {
            Win();
        }
    }

    private void CleanupEnemy(Enemy enemy)
    {
        enemy.Clean();
        if (enemy.enemyGo)
        {
            // The enemy object is destroyed after a one-second delay.
            Destroy(enemy.enemyGo, 1);
        }
    }

    private void PlayInbetweenCutScene()
    {
        PlaySpawnEffect();
        GameCutscenes.PlayRiftInbetween(_currentEnemy.enemyGo, NpcDialogData.Category.Any, null, string.Empty);
    }

    /// <summary>
    /// Starts combat at once and shows the combat UI after RUMBLE_DURATION.
    /// </summary>
    private void OnCutSceneDone()
    {
        OnCuSceneDone();
        Timer.ExecuteWithDelay(RUMBLE_DURATION, () => UIInterface.ShowCombatUI());
    }
    /// <summary>
    /// One planned spawn; relativeLevel is added to Hero.level, and uniqueType selects the nemesis
    /// branch in SpawnEnemy.
    /// </summary>
    [Serializable]
    public struct RiftEnemy
    {
        public EnemyData.EnemyType enemyType;
        public int relativeLevel;
        public EnemyData.UniqueEnemyIdentifier uniqueType;
    }

    /// <summary>
    /// Static so it can act through GameInterface.ActiveRift: it finishes a nemesis rift, starts
    /// combat with the current enemy and resets the camera for a new combat.
    /// </summary>
    public static void OnCuSceneDone ()
	{
		if (GameInterface.CompletetRiftInNemesisCombat)
		{
			GameInterface.ActiveRift.CrackWinEvent(true);
		}
		
		if (GameInterface.ActiveRift != null)
		{
			GameInterface.ActiveRift._currentEnemy.enemyGo.GetComponent<EnemyController>().OnVeryNearProximity();
		}
		
		DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().NewCombat();
	}	

    private void PlaySpawnEffect()
    {

    }

    /// <summary>
    /// The crack fades from dim to bright over LIGHT_UP_DURATION (1 s) when on is true, and back
    /// when false; for example, halfway through it is the midpoint of the two colours. It ends
    /// exactly on the end colour.
    /// </summary>
    private IEnumerator AnimateRiftLight(bool on)
    {
        var start = on ? _inactiveColor : _activeColor;
        var end = on ? _activeColor : _inactiveColor;
        for (float t = 0; t < LIGHT_UP_DURATION; t += Time.deltaTime)
        {
            _crackMaterial.color = Color.Lerp(start, end, t / LIGHT_UP_DURATION);
            yield return null;
        }
        _crackMaterial.color = end;
    }

    private IEnumerator AnimateRumble()
    {
        var mouseOrbit = MouseOrbit.GetInstance();
        var offset = MouseOrbit.GetInstance().OffsetCenterIdle;
        for (float t = 0; t < RUMBLE_DURATION; t += Time.deltaTime)
        {
            // x and y share the same sine, so the camera shakes diagonally; at t = 0.025 s the
            // phase is π/2 and both offsets are +1. The starting offset is put back afterwards.
            mouseOrbit.OffsetCenterIdle = new Vector3(offset.x + CAM_RUMBLE_DISTANCE * Mathf.Sin(t * RUMBLES_PER_SECOND * Mathf.PI * 2), offset.y + CAM_RUMBLE_DISTANCE * Mathf.Sin(t * RUMBLES_PER_SECOND * Mathf.PI * 2), offset.z);
            yield return null;
        }
        mouseOrbit.OffsetCenterIdle = offset;
    }

    private IEnumerator AnimateSpawn()
    {
        if (_crack)
        {
            // The light-up is started but not awaited, so it runs alongside the rumble.
            StartCoroutine(AnimateRiftLight(true));
        }
        if (!QuickSpawnOfDemon)
        {
            yield return StartCoroutine(AnimateRumble());
        }
        // After the first spawn this stays true, so later spawns skip the rumble.
        QuickSpawnOfDemon = true;
        // The rumble takes time; if Lose or Win disconnected the rift during it, nothing is
        // spawned.
        if (GameInterface.ActiveRift != this)
        {
            yield break;
        }
        _currentEnemy = SpawnEnemy();
        PlaySpawnEffect();
        OnCutSceneDone();
        if (_crack)
        {
            yield return StartCoroutine(AnimateRiftLight(false));
        }
    }
}
