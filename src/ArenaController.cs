/*
 * Drives the daily champion arena. It finds the daily enemy spawn points of the current zone or
 * dungeon, reacts when one holds a live enemy, and shows or hides the arena effects with a timed
 * colour fade. Spawn events, a delayed retry in Update and the champion's inactivity all feed
 * ActivateArena and DeactivateArena, which share hasDaily, controller and usedSpawn. When the hero
 * comes within triggerDistance, Update moves the hero next to the champion and listens for the
 * combat result. A separate tutorial path spawns an enemy model at a scene locator, cycles its
 * idle and taunt animations, and uses a two-step activation.
 */
using DorteVan;
using static DorteVan.Intersection;
using System.Collections.Generic;
using UnityEngine;
using ZoneSystem;
using Spawn = ZoneSystem.Spawn;
using Seltalio.data;

public class ArenaController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null before any instance starts and refers to the most recently
    /// started one afterwards.
    /// </summary>
    public static ArenaController ourInstance;
    public GameObject tempSpawnedDemon;
    private Animation tempSpawnedDemonAnimation;
    /// <summary>
    /// Daily spawn points this arena has hooked into. While the list is empty, Update calls
    /// UpdateSpawns again every frame.
    /// </summary>
    private List<Spawn.EnemySpawnPoint> dailySpawns = new List<Spawn.EnemySpawnPoint>();
    public List<ParticleSystem> activeEffects = new List<ParticleSystem>();
    /// <summary>
    /// Particle systems whose renderer material colour fades between startColor and endColor.
    /// Entries with no particles are dropped in Start.
    /// </summary>
    public List<FadeData> activeMeshes = new List<FadeData>();
    /// <summary>
    /// Compared in squared form against the hero's squared distance, so the hero counts as inside
    /// when closer than 16.5 units (16.5² = 272.25).
    /// </summary>
    public float triggerDistance = 16.5f;
    /// <summary>
    /// Seconds a colour fade takes. With 1.4, a fade is halfway after 0.7 s.
    /// </summary>
    public float fadeComplete = 1.4f;
    /// <summary>
    /// World-space offset from the champion where the hero is placed while the tutorial is not
    /// over. It does not rotate with the champion.
    /// </summary>
    private Vector3 positionPlacementOverride = new Vector3(0.89f, 0.38f, -2.7f);
    private EnemyController controller;
    private bool hasDaily = false;
    private bool heroIsInArena = false;
    private Spawn.SpawnPoint usedSpawn;
    /// <summary>
    /// Countdown in seconds before Update starts looking for an already spawned daily enemy. It
    /// drops every frame and is never reset.
    /// </summary>
    private float lateUpdate = 0.3f;
    private float animationPlayTime = 0f;
    /// <summary>
    /// Seconds the current demon clip holds before swapping. The value 5 applies only to the first
    /// swap; later values are drawn at random.
    /// </summary>
    private float animationPlayToTime = 5f;
    /// <summary>
    /// True when the next swap goes to the idle clip, false when it goes to the taunt clip.
    /// </summary>
    private bool animationSwapper = true;
    /// <summary>
    /// Used only in the tutorial. The first live daily enemy seen is skipped, and the second
    /// activation sets up the champion.
    /// </summary>
    private bool foundPotential = false;

    [System.Serializable]
    public class FadeData
    {
        public ParticleSystem particles;
        public Color startColor;
        public Color endColor;
    }

    void Start()
    {
        for (int i = 0; i < activeEffects.Count; i++)
            if (activeEffects[i] == null)
            {
                // Removing at i and then decrementing re-checks the same index, which now holds
                // the next element, so consecutive nulls are all removed.
                activeEffects.RemoveAt(i--);
                continue;
            }
        for (int i = 0; i < activeMeshes.Count; i++)
            if (activeMeshes[i].particles == null)
            {
                activeMeshes.RemoveAt(i--);
                continue;
            }
        ourInstance = this;
        // This runs after the null cleanup because it calls Stop on every remaining entry. It also
        // starts a fade toward startColor.
        StopEffect();
        UpdateSpawns();
    }
    void OnDisable()
    {
        for (int i = 0; i < dailySpawns.Count; i++)
            if (dailySpawns[i] != null)
            {
                // Unhooks the handlers added in UpdateSpawns. The dailySpawns list itself is kept.
                dailySpawns[i].onSpawn -= ActivateArena;
                dailySpawns[i].onDespawn -= DeactivateArena;
            }
    }
    void OnDestroy()
    {
        // Combat handlers are only added when the hero enters the arena, and removing an absent
        // handler does nothing.
        CombatManager.onLoseCombat -= CombatLost;
        CombatManager.onWinCombat -= CombatWon;
    }
    void Update()
    {
        UpdateFade();
        UpdateJumperAnimations();
        if (dailySpawns.Count == 0)
        {
            UpdateSpawns();
            return;
        }
        // Catches a daily enemy that is already live without an onSpawn call. This check waits
        // until lateUpdate has run down and runs only while no arena is active; the first point
        // with a live enemy wins.
        if (lateUpdate < 0f && !hasDaily)
            for (int i = 0; i < dailySpawns.Count; i++)
                if (dailySpawns[i].enemy != null && dailySpawns[i].enemy.enemyGo != null)
                {
                    ActivateArena(dailySpawns[i]);
                    break;
                }
        lateUpdate -= Time.deltaTime;
        if (hasDaily && usedSpawn != null)
        {
            // usedSpawn is only set outside the tutorial, so this automatic deactivation on
            // champion loss happens only there.
            if (IsChampionDead())
            {
                // Clearing controller first makes DeactivateArena skip its aggro-circle call.
                controller = null;
                DeactivateArena(usedSpawn);
            }
            else if (CombatManager.isInCombat && CombatManager.currentEnemy != controller.enemy)
                LookAtPlayer();
        }
        if (hasDaily)
            if (!IsChampionDead() && (LiMov2.GetInstance().transform.position - transform.position).sqrMagnitude < triggerDistance * triggerDistance)
            {
                // Runs only on the frame the hero crosses into range, so repositioning and event
                // hooks happen once per entry. heroIsInArena resets when the hero leaves or the
                // champion is gone.
                if (!heroIsInArena)
                {
                    heroIsInArena = true;
                    // During the tutorial the hero goes to the fixed offset. Afterwards the hero
                    // goes one unit in front of the champion along its forward axis.
                    if (!Hero.playerProfile.isTutorialOver)
                        LiMov2.GetInstance().transform.position = controller.transform.position + positionPlacementOverride;
                    else
                        LiMov2.GetInstance().transform.position = controller.transform.position + controller.transform.forward;
                    controller.UpdateArenaAggro();
                    // Passes the position just written to the transform, together with the current
                    // rotation, through the movement component.
                    LiMov2.GetInstance().SetPositionRotation(LiMov2.GetInstance().transform.position, LiMov2.GetInstance().transform.rotation, false, true, false);
                    controller.ToggleAggroCircle(false, true, false);
                    // These subscriptions pair with the removals in CombatLost, CombatWon and
                    // OnDestroy.
                    CombatManager.onLoseCombat += CombatLost;
                    CombatManager.onWinCombat += CombatWon;
                }
            }
            else
                heroIsInArena = false;
    }

    [ContextMenu("Start Effect")]
    public void StartEffect()
    {
        // Particle effects play only after the tutorial, but the material fade toward endColor
        // runs either way.
        if (Hero.playerProfile.isTutorialOver)
            for (var i = 0; i < activeEffects.Count; i++)
            {
                activeEffects[i].gameObject.SetActive(true);
                activeEffects[i].Play(true);
            }
        // Resetting fadeDuration to 0 restarts UpdateFade, and calling it at once applies the
        // first step this frame.
        fadingIn = true;
        fadeDuration = 0f;
        UpdateFade();
    }
    [ContextMenu("Stop Effect")]
    public void StopEffect()
    {
        for (int i = 0; i < activeEffects.Count; i++)
            activeEffects[i].Stop(true);
        fadingIn = false;
        fadeDuration = 0f;
        UpdateFade();
    }
    private bool fadingIn = true;
    private float fadeDuration = 1f;
    private void UpdateFade()
    {
        // Does work only while a fade is in progress. Once fadeDuration reaches fadeComplete, the
        // final colour is written once, and nothing more happens until StartEffect or StopEffect
        // resets the timer.
        if (fadeDuration < fadeComplete)
        {
            fadeDuration += Time.deltaTime;
            if (fadeDuration >= fadeComplete)
            {
                // The last step writes the exact target colour instead of a lerped value.
                for (int i = 0; i < activeMeshes.Count; i++)
                {
                    Color targetColor = fadingIn ? activeMeshes[i].endColor : activeMeshes[i].startColor;
                    ParticleSystemRenderer rend = activeMeshes[i].particles.GetComponent<ParticleSystemRenderer>();
                    if (rend != null)
                    {
                        // sharedMaterial is changed, so every renderer using that material takes
                        // the colour too. Whichever of the two colour properties the material has
                        // is set.
                        if (rend.sharedMaterial.HasProperty("_Color"))
                            rend.sharedMaterial.SetColor("_Color", targetColor);
                        if (rend.sharedMaterial.HasProperty("_TintColor"))
                            rend.sharedMaterial.SetColor("_TintColor", targetColor);
                    }
                }
            }
            else
                for (int i = 0; i < activeMeshes.Count; i++)
                {
                    // The lerp factor is fadeDuration / fadeComplete. For example, at 0.35 s of
                    // 1.4 s the colour is a quarter of the way to its target. Fading out runs from
                    // endColor to startColor.
                    Color targetColor = fadingIn ? Color.Lerp(activeMeshes[i].startColor, activeMeshes[i].endColor, fadeDuration / fadeComplete) : Color.Lerp(activeMeshes[i].endColor, activeMeshes[i].startColor, fadeDuration / fadeComplete);
                    ParticleSystemRenderer rend = activeMeshes[i].particles.GetComponent<ParticleSystemRenderer>();
                    if (rend != null)
                    {
                        if (rend.sharedMaterial.HasProperty("_Color"))
                            rend.sharedMaterial.SetColor("_Color", targetColor);
                        if (rend.sharedMaterial.HasProperty("_TintColor"))
                            rend.sharedMaterial.SetColor("_TintColor", targetColor);
                    }
                }
        }
    }

    public void SpawnJumperDemon()
    {
        // Only one demon exists at a time. Unity's null check on a destroyed object also allows a
        // respawn after DestroyJumperDemon.
        if (tempSpawnedDemon == null)
        {
            Locator point = Locator.FindSceneLocator("TutorialDailyDemonPosition");
            CharacterPackage.CharacterData data = CharacterPackage.package.GetCharacter(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Fury, EnemyData.UniqueEnemyIdentifier.NotSet);
            string path = data.projectPath;
            // Turns the asset's project path into a Resources.Load path. For example,
            // "Assets/Resources/Enemies/Demon.prefab" becomes "Enemies/Demon".
            path = path.Replace("Assets/Resources/", string.Empty);
            path = path.Replace(".prefab", string.Empty);

            tempSpawnedDemon = Instantiate(Resources.Load<GameObject>(path));
            tempSpawnedDemon.transform.position = point.transform.position;
            tempSpawnedDemon.transform.rotation = point.transform.rotation;
            tempSpawnedDemonAnimation = tempSpawnedDemon.GetComponent<Animation>();
            // Both clips loop, so each keeps playing until UpdateJumperAnimations cross-fades to
            // the other.
            tempSpawnedDemonAnimation["combat_idle_v005"].wrapMode = WrapMode.Loop;
            tempSpawnedDemonAnimation["taunt_v030"].wrapMode = WrapMode.Loop;

            EnemyVariation variation = tempSpawnedDemon.GetComponent<EnemyVariation>();
            if (variation != null)
                variation.SetNoArmor();
        }
    }

    public void DestroyJumperDemon()
    {
        // Clearing the Animation reference stops UpdateJumperAnimations from touching the
        // destroyed object.
        tempSpawnedDemonAnimation = null;
        Destroy(tempSpawnedDemon);
    }

    public void LinkUp(Cinematics.CutsceneObject cutsceneObject)
    {
        // Adds this GameObject to the cutscene's message listeners when the player has a cutscene.
        if (cutsceneObject.GetPlayer().cutscene != null)
            cutsceneObject.GetPlayer().cutscene.messageListeners.Add(gameObject);
    }

    private void UpdateSpawns()
    {
        // Uses the dungeon's spawn manager when the zone has a current dungeon, otherwise the
        // zone's own.
        if (GameController.world != null)
        {
            Spawn.EnemySpawnManager spawner = GameController.world.currentZone.enemySpawnManager;
            if (GameController.world.currentZone.currentDungeon != null)
                spawner = GameController.world.currentZone.currentDungeon.enemySpawnManager;
            if (spawner != null)
                for (int i = 0; i < spawner.GetSpawnPoints().Count; i++)
                    if (spawner.GetSpawnPoints()[i].isDailySpawnPoint)
                    {
                        // Each daily point is hooked and recorded. The scan stops at the first
                        // point that already holds a live enemy and activates the arena
                        // immediately, so points after it are neither hooked nor recorded.
                        spawner.GetSpawnPoints()[i].onSpawn += ActivateArena;
                        spawner.GetSpawnPoints()[i].onDespawn += DeactivateArena;
                        dailySpawns.Add(spawner.GetSpawnPoints()[i]);
                        if (spawner.GetSpawnPoints()[i].enemy != null && spawner.GetSpawnPoints()[i].enemy.enemyGo != null)
                        {
                            ActivateArena(spawner.GetSpawnPoints()[i]);
                            break;
                        }
                    }
        }
    }

    private void UpdateJumperAnimations()
    {
        if (tempSpawnedDemonAnimation != null)
        {
            if (!tempSpawnedDemonAnimation.isPlaying)
                tempSpawnedDemonAnimation.Play();
            // Trace: after the first 5 s it cross-fades to idle and holds 1–2 s, then to taunt for
            // 1–4 s, and so on. Each cross-fade takes 0.3 s.
            animationPlayTime += Time.deltaTime;
            if (animationPlayTime > animationPlayToTime)
            {
                string clip = animationSwapper ? "combat_idle_v005" : "taunt_v030";
                animationSwapper = !animationSwapper;
                tempSpawnedDemonAnimation.CrossFade(clip, 0.3f);
                animationPlayTime = 0f;
                animationPlayToTime = UnityEngine.Random.Range(1f, animationSwapper ? 4f : 2f);
            }
        }
    }

    private void ActivateArena(Spawn.SpawnPoint spawn)
    {
        // Spawn events pass the base SpawnPoint type, and daily points are EnemySpawnPoint.
        Spawn.EnemySpawnPoint point = spawn as Spawn.EnemySpawnPoint;
        if (point.enemy != null && point.enemy.enemyGo != null)
        {
            if (!Hero.playerProfile.isTutorialOver)
            {
                // The first call with a live enemy only sets foundPotential. The second call
                // equips weapon 0, resizes the aggro area and marks the arena active, without
                // starting effects or setting usedSpawn.
                if (!foundPotential)
                    foundPotential = true;
                else
                {
                    EnemyVariation variation = point.enemy.enemyController.gameObject.GetComponent<EnemyVariation>();
                    if (variation != null)
                        variation.SetWeapon(0);
                    controller = point.enemy.enemyController;
                    controller.SetAggroSize(11.6f, 6.3f, 21.2f, 25.9f);
                    controller.ToggleAggroCircle(true, true, true);
                    hasDaily = true;
                }
            }
            else
            {
                // After the tutorial, effects start and usedSpawn is kept, so Update can
                // deactivate the arena when the champion disappears.
                StartEffect();
                hasDaily = true;
                controller = point.enemy.enemyController;
                usedSpawn = spawn;
                controller.ToggleAggroCircle(false, true, true);
            }
        }
    }
    private void DeactivateArena(Spawn.SpawnPoint spawn)
    {
        // Reached from onDespawn, or from Update when the champion is gone. It clears all arena
        // state so the next ActivateArena starts fresh.
        StopEffect();
        hasDaily = false;
        if (controller != null)
            controller.ToggleAggroCircle(true, true, false);
        controller = null;
        usedSpawn = null;
    }
    /// <summary>
    /// "Dead" here means no active arena, no champion, or an inactive champion GameObject. No
    /// health value is read.
    /// </summary>
    bool IsChampionDead()
    {
        if (!hasDaily)
            return true;
        if (controller == null)
            return true;
        if (!controller.gameObject.activeSelf)
            return true;
        if (!controller.gameObject.activeInHierarchy)
            return true;
        return false;
    }
    void LookAtPlayer()
    {
    }
    public void CombatLost()
    {
        CombatManager.onLoseCombat -= CombatLost;
        CombatManager.onWinCombat -= CombatWon;
        // Losing shows the champion's aggro circle again, while winning only removes the handlers.
        if (controller != null)
            controller.ToggleAggroCircle(true, true, true);
    }
    public void CombatWon()
    {
        CombatManager.onLoseCombat -= CombatLost;
        CombatManager.onWinCombat -= CombatWon;
    }
}
