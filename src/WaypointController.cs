/*
 * Runs one world waypoint. It shows a quest cue when the main quest's current objective refers to
 * this waypoint, discovers the waypoint when the hero comes close, and manages its particle
 * effects. Each frame, Update toggles the cue and turns it toward the camera. Once the tutorial is
 * over, it also scales or fires the distance trigger, toggles the dormant effect and clears a
 * stale tap. Discovery fires a locate quest event, plays the large effect and starts a short timer
 * that holds off RunToOpenMap. Effects are created on first use from Resources, parented here and
 * then reused by toggling them. Fading stops the particles, and CheckDisable hides them once they
 * are dead.
 */
#region Unity

using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using Seltalio.Common.Timer;
using UnityEngine;

#endregion

public class WayPointController : MonoBehaviour
{
    #region Constants

    private const string WAYPOINT_TELEPORT_FX = "Art/Effects/FX_WaypointTeleport";
    private const string WAYPOINT_TELEPORT_FX_SMALL = "Art/Effects/FX_WaypointInteractable";
    private const string WAYPOINT_TELEPORT_SOUND_WALK_OVER = "ActivateWaypointWalk";
    private const string WAYPOINT_TELEPORT_SOUND_TELEPORT = "ActivateWaypointTeleport";
    private const string WAYPOINT_TELEPORT_FX_SMALL_DORMENT = "Art/Effects/FX_WaypointDormant";
    private const float VISUAL_CUE_FADE_DURATION = 0.5f;

    /// <summary>
    /// Both are squared distances compared with sqrMagnitude: 20 units gives 400 and 1.3 units
    /// gives 1.69.
    /// </summary>
    private const float SQRDISTANCE_TO_ACTIVATE_TRIGGER = 20f * 20f;
    private const float SQRDISTANCE_TO_TRIGGER = 1.3f * 1.3f;

    #endregion

    #region Public Fields

    [LocalizeKey(typeof(Seltalio.data.strings.Strings.World), false)]
    public string nameKey = string.Empty;

    [UniqueIdentifier]
    [SerializeField]
    public string id = string.Empty;

    public Seltalio.data.WayPoint waypoint;
    public RunToObject runTo;

    public SphereCollider distanceTrigger;
    public DorteVan.Trigger2 addCollidersTo;

    #endregion

    #region Private Fields

    /// <summary>
    /// Records whether the dormant effect is shown, so Update toggles it only on a state change.
    /// </summary>
    private bool _dormentEffectActive;
    private GameObject _effects;
    private GameObject _effectsSmall;
    private GameObject _effectsDorment;
    /// <summary>
    /// Set by FadeOutEffects and cleared by CheckDisable once every particle has died and the
    /// effects are hidden.
    /// </summary>
    private bool _disableWhenStopped;

    /// <summary>
    /// -1 until discovery, then set to 0.3 and counted down in Update. RunToOpenMap acts only once
    /// this is at or below zero.
    /// </summary>
    private float _timeSinceDiscovered = -1;
    private bool _waypointTapped;

    private GameObject _visualCueGo;

    [SerializeField] private GameObject _visualCuePrefab;
    [SerializeField] private GameObject _visualCueRoot;

    private VisualCueController _visualCueController;

    #endregion

    /// <summary>
    /// Both serialized fields must be set. The cue is placed at the root's origin, and its
    /// GameObject is cached for the activeSelf checks.
    /// </summary>
    private void Awake()
    {
        _visualCueController = Instantiate(_visualCuePrefab).GetComponent<VisualCueController>();
        _visualCueController.transform.parent = _visualCueRoot.transform;
        _visualCueController.transform.localPosition = Vector3.zero;
        _visualCueController.transform.rotation = Quaternion.Euler(Vector3.zero);
        _visualCueGo = _visualCueController.gameObject;
    }

    [UsedImplicitly]
    private void Start()
    {
        // With neither an area name nor a name, the object is deactivated, but the rest of Start
        // still runs.
        if (string.IsNullOrEmpty(waypoint.areaName) && string.IsNullOrEmpty(waypoint.name))
        {
            gameObject.SetActive(false);
        }

        // The waypoint with this name key is forced to be activated and discovered.
        if (nameKey == "OuterSanctumRegion3_Name")
        {
            waypoint.activated = true;
            waypoint.discovered = true;
        }

        // A null profile counts as the tutorial being over. The same guard appears in Update,
        // TriggerOnEnterWayPoint and WaypointTapped.
        if (Seltalio.data.Hero.playerProfile != null && !Seltalio.data.Hero.playerProfile.isTutorialOver)
        {
            return;
        }

        if (waypoint.discovered)
        {
            // An already discovered waypoint shows the small effect; false selects the small
            // branch.
            MakePoofFx(false);
        }

        // A null current scene passes this zone check and the forest check below.
        if (SceneLoader.currentScene == null ||
            SceneLoader.currentScene.type == ZoneType.OUTER_SANCTUM)
        {
            // The cutscene component is added when this feature is either not unlocked or not yet
            // used.
            if (!FeatureUnlockSystem.IsGameFeatureUnlocked("cca63c95-aed5-4d76-972e-b01fbce39c69") ||
                !FeatureUnlockSystem.IsGameFeatureUsed("cca63c95-aed5-4d76-972e-b01fbce39c69"))
            {
                PlayCutsceneWithFeature pcwf = gameObject.AddComponent<PlayCutsceneWithFeature>();
                pcwf.featureTypeId = "cca63c95-aed5-4d76-972e-b01fbce39c69";
                pcwf.playCutscene = PlayCutsceneWithFeature.cutsceneToPlay.PlayFindWaypoints;
                pcwf.Init();
            }
        }

        if (SceneLoader.currentScene == null ||
            SceneLoader.currentScene.type == ZoneType.FOREST)
        {
            if (addCollidersTo != null)
            {
                // Objects are found by this waypoint's name plus a suffix. Each one found is added
                // to the trigger's colliders, and missing ones are skipped.
                GameObject spawnPortalCollider =
                    GameObject.Find(this.name + "_Forest_SpawnPortal_01");
                GameObject environmentPortalCollider =
                    GameObject.Find(this.name + "_Sanctum_PortalDecor_01");
                if (spawnPortalCollider != null)
                {
                    addCollidersTo.triggerColliders.Add(spawnPortalCollider);
                }

                if (environmentPortalCollider != null)
                {
                    addCollidersTo.triggerColliders.Add(environmentPortalCollider);
                }
            }
        }
    }

    private void EnableVisualCue(bool enable)
    {
        if (_visualCueGo != null)
        {
            // && binds tighter than ||, so this returns when the cue is already in the requested
            // state. Tweens therefore start only on a change.
            if (enable && _visualCueGo.activeSelf ||
                !enable && !_visualCueGo.activeSelf)
            {
                return;
            }

            Tweener tween;
            if (enable)
            {
                // Activates the cue and fades its panel alpha from 0 to 1 over 0.5 seconds.
                _visualCueGo.SetActive(true);
                var panel = _visualCueController.uiPanel;
                DOTween.To(a => { panel.alpha = a; }, 0f, 1f, VISUAL_CUE_FADE_DURATION);
            }
            else
            {
                var panel = _visualCueController.uiPanel;
                // Fades from the current alpha to 0 and deactivates the cue only when the tween
                // completes.
                tween = DOTween.To(a => { panel.alpha = a; }, panel.alpha, 0f, VISUAL_CUE_FADE_DURATION);
                tween.OnComplete(() => { _visualCueGo.SetActive(false); });
            }
        }
    }

    [UsedImplicitly]
    private void Update()
    {
        if (Seltalio.data.Hero.questManager.mainQuest != null &&
            Seltalio.data.Hero.questManager.mainQuest.currentObjective != null)
        {
            // Only the objective's first event argument is checked; an objective with an empty
            // questEventArgs list shows no cue.
            WaypointQuestEventArgs wpqea =
                Seltalio.data.Hero.questManager.mainQuest.currentObjective.questEventArgs.FirstOrDefault() as WaypointQuestEventArgs;
            // The cue is shown only when that argument is a waypoint event whose waypoint equals
            // this one.
            EnableVisualCue(wpqea != null && wpqea.wayPoint.Equals(waypoint));
        }
        else
        {
            EnableVisualCue(false);
        }

        if (_visualCueGo != null && _visualCueGo.activeSelf)
        {
            // Faces the cue along the reversed camera forward. Zeroing x and z keeps only y and w,
            // a turn about the vertical axis.
            var rotation = Quaternion.LookRotation(-DorteVan.GameCamera.camera.transform.forward);
            rotation.x = 0;
            rotation.z = 0;
            _visualCueGo.transform.rotation = rotation;
        }

        if (Seltalio.data.Hero.playerProfile != null && !Seltalio.data.Hero.playerProfile.isTutorialOver)
        {
            return;
        }

        CheckDisable();

        if (distanceTrigger != null)
        {
            if (waypoint.activated)
            {
                // Squared distance from the hero to this waypoint.
                float dist = (Seltalio.data.Hero.ingameModel.transform.position - transform.position).sqrMagnitude;
                if (dist > SQRDISTANCE_TO_ACTIVATE_TRIGGER)
                {
                    distanceTrigger.gameObject.SetActive(true);

                    // The trigger grows with distance. For a hero 40 units away, 1600 / 400 gives
                    // a scale of 4.
                    float scaleValue = dist / SQRDISTANCE_TO_ACTIVATE_TRIGGER;

                    distanceTrigger.transform.localScale = Vector3.one * scaleValue;
                }
                else if (!waypoint.discovered && dist <= SQRDISTANCE_TO_TRIGGER)
                {
                    // An undiscovered waypoint is discovered when the hero is within 1.3 units,
                    // for example 1 unit away (1 ≤ 1.69).
                    TriggerOnEnterWayPoint();
                }
                else
                {
                    distanceTrigger.transform.localScale = Vector3.one;

                    // Between the two ranges, the trigger is shown at scale 1, but only while the
                    // waypoint is undiscovered.
                    distanceTrigger.gameObject.SetActive(!waypoint.discovered);
                }
            }
            else
            {
                // An inactive waypoint always keeps its trigger on.
                distanceTrigger.gameObject.SetActive(true);
            }
        }

        // The dormant effect shows while the waypoint is activated but undiscovered. It is created
        // once and then toggled.
        if (waypoint.activated && !waypoint.discovered)
        {
            if (!_dormentEffectActive)
            {
                if (_effectsDorment == null)
                {
                    CreateDormentEffect();
                }
                else
                {
                    _effectsDorment.SetActive(true);
                }

                _dormentEffectActive = true;
            }
        }
        else if (_dormentEffectActive)
        {
            if (_effectsDorment != null)
            {
                _effectsDorment.SetActive(false);
            }

            _dormentEffectActive = false;
        }

        // A tap is forgotten once the hero is no longer running to this object.
        if (_waypointTapped && LiMov2.GetInstance().RunningToObject != gameObject)
        {
            _waypointTapped = false;
        }

        // The countdown stops once it drops below zero.
        if (_timeSinceDiscovered >= 0)
        {
            _timeSinceDiscovered -= Time.deltaTime;
        }
    }

    public void TriggerOnEnterWayPoint()
    {
        if (Seltalio.data.Hero.playerProfile != null && !Seltalio.data.Hero.playerProfile.isTutorialOver)
        {
            return;
        }

        if (waypoint.activated)
        {
            // If the hero was running here to discover it, the run target is cleared.
            if (!waypoint.discovered && LiMov2.GetInstance().RunningToObject == gameObject)
            {
                LiMov2.GetInstance().RunningToObject = null;
            }

            //Fire new Quest Event       
            Seltalio.Controllers.QuestManager.FireQuestEvent(new WaypointQuestEventArgs(waypoint, WaypointQuestEventArgs.WayPointQuestEventAction.Locate));

            // The discovery steps run once. The 0.3-second timer delays RunToOpenMap, and the hero
            // is stopped after 0.5 seconds.
            if (!waypoint.discovered)
            {
                MakePoofFx(true);
                waypoint.discovered = true;
                _timeSinceDiscovered = 0.3f;

                Timer.ExecuteWithDelay(0.5f, GameInterface.StopHero);
            }

            if (LiMov2.GetInstance() != null)
            {
                // The safe position is set 0.1 units above the waypoint.
                LiMov2.GetInstance().safePosition = transform.position + new Vector3(0, 0.1f, 0);
            }
        }

        _waypointTapped = false;
    }

    #region Visual Effects

    private void CreateDormentEffect()
    {
        // The prefab's DestroyAfterTime is removed from the instance, so it persists and can be
        // toggled. A missing prefab only logs an error.
        if (_effectsDorment == null)
        {
            var effectPrefab = Resources.Load(WAYPOINT_TELEPORT_FX_SMALL_DORMENT);
            if (effectPrefab != null)
            {
                _effectsDorment = Instantiate(Resources.Load(WAYPOINT_TELEPORT_FX_SMALL_DORMENT),
                                              transform.position,
                                              Quaternion.identity) as GameObject;
                _effectsDorment.transform.parent = transform;

                DestroyAfterTime dat = _effectsDorment.GetComponent<DestroyAfterTime>();
                if (dat)
                {
                    Destroy(dat);
                }
            }
            else
            {
                Debug.LogError("Missing effect: " + WAYPOINT_TELEPORT_FX_SMALL_DORMENT);
            }
        }
    }

    private void MakePoofFx(bool useLargEffect, bool overideSound = false)
    {
        bool effectActive = false;

        if (_effects != null)
        {
            effectActive = effectActive || _effects.activeSelf;
        }

        if (_effectsSmall != null)
        {
            effectActive = effectActive || _effectsSmall.activeSelf;
        }

        // If either effect is already showing, nothing new is played.
        if (effectActive)
        {
            return;
        }

        if (useLargEffect && !effectActive)
        {
            // Within 0.5 seconds of a level load, the teleport sound is skipped unless
            // overideSound is set.
            if (Time.timeSinceLevelLoad > 0.5f || overideSound)
            {
                Singleton<SoundManager>.GetInstance.PlaySoundEvent(WAYPOINT_TELEPORT_SOUND_TELEPORT, true, false, null);
            }

            if (_effects == null)
            {
                var effectPrefab = Resources.Load(WAYPOINT_TELEPORT_FX);
                if (effectPrefab != null)
                {
                    _effects = Instantiate(Resources.Load(WAYPOINT_TELEPORT_FX),
                                           transform.position,
                                           Quaternion.identity) as GameObject;
                    _effects.transform.parent = transform;

                    DestroyAfterTime dat = _effects.GetComponent<DestroyAfterTime>();
                    if (dat)
                    {
                        Destroy(dat);
                    }
                }
                else
                {
                    Debug.LogError("Missing effect: " + WAYPOINT_TELEPORT_FX);
                }
            }
            else
            {
                _effects.SetActive(true);
            }
        }

        if (!useLargEffect &&
            !effectActive)
        {
            // The small effect and its sound are skipped entirely in the InnerSanctum zone.
            if (waypoint.location.zoneId != Seltalio.data.Zone.ZoneId.InnerSanctum)
            {
                if (Time.timeSinceLevelLoad > 0.5f)
                {
                    Singleton<SoundManager>.GetInstance.PlaySoundEvent(WAYPOINT_TELEPORT_SOUND_WALK_OVER, true, false, null);
                }

                if (_effectsSmall == null)
                {
                    var effectPrefab = Resources.Load(WAYPOINT_TELEPORT_FX_SMALL);
                    if (effectPrefab != null)
                    {
                        _effectsSmall = Instantiate(effectPrefab, transform.position, Quaternion.identity) as GameObject;
                        _effectsSmall.transform.parent = transform;

                        DestroyAfterTime dat = _effectsSmall.GetComponent<DestroyAfterTime>();
                        if (dat)
                        {
                            Destroy(dat);
                        }
                    }
                    else
                    {
                        Debug.LogError("Missing effect: " + WAYPOINT_TELEPORT_FX_SMALL);
                    }
                }
                else
                {
                    _effectsSmall.SetActive(true);
                }
            }
        }
    }

    public void TriggerTeleportEffect(bool overideSound = false)
    {
        // Both effects are hidden first, so the active check in MakePoofFx cannot block the large
        // effect from replaying.
        if (_effects != null)
        {
            _effects.SetActive(false);
        }

        if (_effectsSmall != null)
        {
            _effectsSmall.SetActive(false);
        }

        MakePoofFx(true, overideSound);
    }

    public void RemovePoofFx(float delay = -1)
    {
        if (delay <= 0)
        {
            RemoveEffects();
        }
        else
        {
            // Invoke looks the method up by name, so this string must stay equal to RemoveEffects.
            Invoke("RemoveEffects", delay);
        }
    }

    public void RemoveInnersanctumEffect(float delay = -1)
    {
        if (_effects != null)
        {
            // The "SpitFire" child of the large effect is hidden at once, ahead of the fade below.
            Transform particleBeingDestroyed = _effects.transform.FindChild("SpitFire");
            if (particleBeingDestroyed != null)
            {
                particleBeingDestroyed.gameObject.SetActive(false);
            }
        }

        if (delay <= 0)
        {
            FadeOutEffects();
        }
        else
        {
            Invoke("FadeOutEffects", delay);
        }
    }

    private void FadeOutEffects()
    {
        if (_effects != null)
        {
            var particles = _effects.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                // Stop(false) stops emission on each system without touching its children. Live
                // particles finish, and CheckDisable later hides the effect.
                particle.Stop(false);
            }
        }

        if (_effectsSmall != null)
        {
            var particles = _effectsSmall.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                particle.Stop(false);
            }
        }

        _disableWhenStopped = true;
    }

    private void CheckDisable()
    {
        if (_disableWhenStopped)
        {
            bool particlesAlive = false;

            if (_effects != null)
            {
                ParticleSystem[] particles = _effects.GetComponentsInChildren<ParticleSystem>();
                // The empty loop sets particlesAlive to whether any system is alive. It stops at
                // the first live one.
                for (int i = 0; i < particles.Length && !particlesAlive; particlesAlive = particles[i].IsAlive(), i++)
                {
                }

                if (!particlesAlive)
                {
                    _effects.SetActive(false);
                }
            }

            if (_effectsSmall != null)
            {
                ParticleSystem[] particles = _effectsSmall.GetComponentsInChildren<ParticleSystem>();
                // particlesAlive carries over from the large effect. While that effect is alive,
                // this loop does not run and the small effect stays shown.
                for (int i = 0; i < particles.Length && !particlesAlive; particlesAlive = particles[i].IsAlive(), i++)
                {
                }

                if (!particlesAlive)
                {
                    _effectsSmall.SetActive(false);
                }
            }

            // The flag is cleared only when both effects are hidden or absent and no particles are
            // alive.
            if ((_effects == null || !_effects.activeSelf) && (_effectsSmall == null || !_effectsSmall.activeSelf))
            {
                if (!particlesAlive)
                {
                    _disableWhenStopped = false;
                }
            }
        }
    }

    private void RemoveEffects()
    {
        if (_effects != null)
        {
            _effects.SetActive(false);
        }

        if (_effectsSmall != null)
        {
            _effectsSmall.SetActive(false);
        }
    }

    #endregion

    private void WaypointTapped()
    {
        // The tap is recorded even during the tutorial, before the guard returns.
        _waypointTapped = true;

        if (Seltalio.data.Hero.playerProfile != null && !Seltalio.data.Hero.playerProfile.isTutorialOver)
        {
            return;
        }

        float dist = (transform.position - LiMov2.GetInstance().transform.position).sqrMagnitude;
        if (waypoint.activated)
        {
            // Runs to the waypoint if it is undiscovered or more than 6.5 units away (42.25
            // squared).
            if (!waypoint.discovered || dist > 6.5f * 6.5f)
            {
                runTo.RunToThisObject();
            }
        }
    }

    public void RunToOpenMap()
    {
        // Any run toward this waypoint ends here.
        if (LiMov2.GetInstance().RunningToObject == gameObject)
        {
            LiMov2.GetInstance().RunningToObject = null;
        }

        // Acts only on a discovered waypoint after the post-discovery timer has expired. For
        // example, 0.1 seconds after discovery the timer is still 0.2, so nothing happens.
        if (waypoint.activated && waypoint.discovered && _timeSinceDiscovered <= 0)
        {
            Seltalio.data.Hero.breadcrumbManager.ConsumeAllEvents(Seltalio.data.GameEventType.ExploreMapUnlocked);

            FeatureUnlockSystem.IsGameFeatureHighlighted(new[] {"9398431c-7d48-4cf8-afd5-40940b60a496"});
        }
    }
}
