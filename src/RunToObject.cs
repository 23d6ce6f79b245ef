/*
 * Makes the hero run to a tapped world object, then fires that object's triggers or a dungeon
 * popup on arrival. RunToThisObject filters the tap, and SetRunToObject points the hero's LiMov2
 * at this object, or at RunToSteepAngle when the hero stands outside the object's view cone, and
 * starts a marker effect. LiMov2.RunningToObject is the shared state: Update reads it each frame,
 * drops tracking once it points elsewhere, fades the effects, and acts when the hero gets within
 * HowCloseToTrigger. Start makes per-object material copies so tint changes stay local. A static
 * flag limits all instances to one dungeon popup at a time.
 */
using Seltalio.UI;
using UnityEngine;
using DorteVan;

public class RunToObject : MonoBehaviour {
    /// <summary>
    /// Recomputed each Update from LiMov2.RunningToObject while tracking; the trigger,
    /// direct-arrival, popup-decline and StopRunTo paths clear it.
    /// </summary>
    bool isRunningToObject = false;
    public Trigger2 TriggerToRunWhenClose;
    public Trigger2 SecondTriggerToRunWhenClose;
    public Trigger2 TriggerWhenClose;
    public ProximitySheen SheenOnClickScrip;
    public DestructibleController DestructibelControllerScript;
    /// <summary>
    /// Horizontal (XZ) distance below which arrival is handled, both at tap time and in Update.
    /// </summary>
    public float HowCloseToTrigger = 2.5f;


    /// <summary>
    /// Target alpha for the shine tint. Update sets it before each use, so the starting value is
    /// never read.
    /// </summary>
    float _OriginalAlpha = 10f;
    /// <summary>
    /// The hero's LiMov2, cached in Start. Update refetches it when it is null and waits a frame.
    /// </summary>
    LiMov2 _lil2;

    public bool ValidationPopup;
    public GameObject RunningToEffect;
    public GameObject DungeonShineEffectSelected;
    /// <summary>
    /// Alternate destination used when the hero is outside the view cone at tap time. Once the hero
    /// is within 2 units of it, Update retargets LiMov2 to this object.
    /// </summary>
    public GameObject RunToSteepAngle;
    Color _OriginalDungeonEffectColor;
    /// <summary>
    /// Cone width in degrees at far range; half of it is the tap-time test in SetRunToObject.
    /// maxAngelToTrigger is the width near the object, and currentAngle is the value IsHeroInView
    /// last computed, which the gizmo also draws.
    /// </summary>
    public float AngelToTrigger = 90;
    public float maxAngelToTrigger = 140;
    public float currentAngle = 90;

    /// <summary>
    /// True while a dungeon popup is requested or pending. While set, Update calls neither
    /// TriggerEvent nor another popup.
    /// </summary>
    bool _dialougeOpen = false;

    public bool ignoreViewCheck = false;
    public bool ingoreIfAlreadyTarget = false;
    /// <summary>
    /// One-shot flags armed by SetRunToObject. Each trigger runs only while its flag is set, and
    /// the flag is cleared afterwards, so repeated calls fire each trigger once per run.
    /// </summary>
    public bool triggerWhenClose = false;
    public bool secondTrigger = false;
    public bool triggerRunClose = false;
    public bool allowStacking;

    public DungeonEntranceController deController;
    public Transform particlePosition;
    public string runToEffect = string.Empty;
    public float sliceValue = 1f;

    /// <summary>
    /// Effect spawned by EffectManager when no RunningToEffect is set. Its renderer gets a material
    /// copy, and spawnedRunningTomaterial keeps the original so it can be put back when the effect
    /// is released.
    /// </summary>
    GameObject spawnedRunningEffect = null;
    Material spawnedRunningTomaterial;
    bool hasChangedMaterial = false;
    ParticleSystemRenderer dungeonShineEffectParticleRenderer = null;
    float waitedValue = 0;
    /// <summary>
    /// Seconds left before taps and tracking resume. It is set to 0.2 after a declined popup and
    /// counted down in Update.
    /// </summary>
    float _clickCooldown = 0.0f;
    Renderer runningtoEffectRenderer = null;
    Renderer runningToSpawnedEffectRenderer = null;
    /// <summary>
    /// Set only when a run starts from beyond HowCloseToTrigger. While it is false, Update does
    /// nothing beyond the cooldown countdown.
    /// </summary>
    bool runToThisTriggered = false;
    /// <summary>
    /// Static, so every instance shares it: only one dungeon popup is opened until its callback
    /// clears the flag.
    /// </summary>
    static bool hasOpenedDungeonPopUp = false;

    void Start() {
        _lil2 = Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>();

        if (spawnedRunningEffect != null) {
            spawnedRunningEffect.SetActive(false);
        }

        if (RunningToEffect != null) {
            RunningToEffect.SetActive(false);
        }

        if (runningtoEffectRenderer == null && RunningToEffect != null) {
            runningtoEffectRenderer = RunningToEffect.GetComponent<Renderer>();
        }

        if (runningtoEffectRenderer != null) {
            // Renderer.material returns an instanced copy. Storing it in sharedMaterial makes
            // later tint edits through sharedMaterial affect only this object's effect, not the
            // asset other objects use.
            runningtoEffectRenderer.sharedMaterial = runningtoEffectRenderer.material;
            hasChangedMaterial = true;
        }

        if (runningToSpawnedEffectRenderer == null && spawnedRunningEffect != null) {
            runningToSpawnedEffectRenderer = spawnedRunningEffect.GetComponent<Renderer>();
        }

        if (runningToSpawnedEffectRenderer != null) {
            // Keeps the original before instancing so the release code can restore it.
            spawnedRunningTomaterial = runningToSpawnedEffectRenderer.sharedMaterial;
            runningToSpawnedEffectRenderer.sharedMaterial = runningToSpawnedEffectRenderer.material;
            hasChangedMaterial = true;
        }

        if (DungeonShineEffectSelected != null) {
            dungeonShineEffectParticleRenderer = DungeonShineEffectSelected.GetComponent<ParticleSystemRenderer>();
            dungeonShineEffectParticleRenderer.sharedMaterial = dungeonShineEffectParticleRenderer.material;
        }
    }

    void OnDestroy() {
        // Destroys the material copies made for the RunningToEffect renderer and the shine
        // particle renderer, since instanced materials are not freed along with the object.
        if (runningtoEffectRenderer != null && hasChangedMaterial) {
            Destroy(runningtoEffectRenderer.sharedMaterial);
        }

        if (dungeonShineEffectParticleRenderer != null) {
            Destroy(dungeonShineEffectParticleRenderer.sharedMaterial);
        }
    }
   
    void OnDisable() {
        runToThisTriggered = false;
        

        if (_lil2 != null)
        {
            // Releases the hero's target only when it is this object; a target set to
            // RunToSteepAngle is left unchanged.
            if (_lil2.RunningToObject == this.gameObject)
                _lil2.RunningToObject = null;
        }
    }

    void UpdateLil2() {
        _lil2 = Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>();
    }

    void Update() {
        // Cinematic pauses tracking but keeps its state. Combat cancels tracking, so a run
        // interrupted by combat isn't resumed.
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic) {
            return;
        }

        if (PlayerStatus.GetInstance().Status == StatusEnum.Combat) {
            runToThisTriggered = false;
            return;
        }

        // The cooldown counts down even when nothing is tracked, so it expires on time.
        if (_clickCooldown > 0) {
            _clickCooldown -= Time.deltaTime;
        }

        if (!runToThisTriggered || _clickCooldown > 0) {
            return;
        }

        if (_lil2 == null) {
            UpdateLil2();
            return;
        }

        if (Seltalio.data.Hero.ingameModel == null)
            return;

        // Tracking holds while the hero targets this object or its steep-angle point. Any other
        // target, such as a later tap elsewhere, ends it below.
        if (_lil2.RunningToObject == this.gameObject ||
            (RunToSteepAngle != null && _lil2.RunningToObject == RunToSteepAngle)) { 
            isRunningToObject = true;
        } else {
            isRunningToObject = false;
        }
    
        if (!isRunningToObject) {
            if (RunningToEffect != null && RunningToEffect.activeSelf) {
                 RunningToEffect.SetActive(false);
            }

            // Releases the spawned effect, restores its original shared material and drops the
            // cached renderer, so the next spawn caches a fresh one.
            if (spawnedRunningEffect != null) {
                EffectSatellite es = spawnedRunningEffect.GetComponent<EffectSatellite>();
                if (es != null) {
                    es.duration = -1f;

                    spawnedRunningEffect = null;
                    runningToSpawnedEffectRenderer.sharedMaterial = spawnedRunningTomaterial;
                    runningToSpawnedEffectRenderer = null;
                } else {
                    Debug.LogError("Failed to return effect", spawnedRunningEffect);
                }
            }

            runToThisTriggered = false;

            return;
        }

        // No progress is processed while either urn-hit animation plays.
        if (_lil2.lzAnim.IsPlaying("HitUrn") || _lil2.lzAnim.IsPlaying("HitUrnStandStill"))
            return;

        GameObject runingToGameObject = (RunToSteepAngle != null && _lil2.RunningToObject == RunToSteepAngle) ? RunToSteepAngle : this.gameObject;

        // This is the same test as above, and the not-running case has already returned, so this
        // always picks 1 here.
        if(_lil2.RunningToObject == this.gameObject || 
            (RunToSteepAngle != null && _lil2.RunningToObject == RunToSteepAngle)) { 
            _OriginalAlpha = 1f; 
        } else {
            _OriginalAlpha = 0f;
        }

        if (runingToGameObject == null) {
            Debug.LogError("Error accured when selecting run to object, runingToGameObject is null");

            return;
        }

        if(DungeonShineEffectSelected != null) {
            if(dungeonShineEffectParticleRenderer == null) {
                dungeonShineEffectParticleRenderer = DungeonShineEffectSelected.GetComponent<ParticleSystemRenderer>();
                dungeonShineEffectParticleRenderer.sharedMaterial = dungeonShineEffectParticleRenderer.material;
            }

            Color color = dungeonShineEffectParticleRenderer.sharedMaterial.GetColor("_TintColor");
            // Frame-rate-scaled ease: at 60 fps the factor is about 0.17, so alpha closes roughly
            // a sixth of the remaining gap to the target each frame.
            color.a = Mathf.Lerp(color.a, _OriginalAlpha, Time.deltaTime * 10f);
            
            dungeonShineEffectParticleRenderer.sharedMaterial.SetColor("_TintColor", color);
        }

        RunningToSetTintColor(runingToGameObject);

        if (isRunningToObject) {

            // Flat XZ distance, so any height difference between the hero and the destination is
            // ignored.
            float dis = Vector2.Distance(new Vector2(Seltalio.data.Hero.ingameModel.transform.position.x, Seltalio.data.Hero.ingameModel.transform.position.z),
                                         new Vector2(runingToGameObject.transform.position.x, runingToGameObject.transform.position.z));
            
            // Within 6 units, this object as destination is checked against HowCloseToTrigger,
            // while the steep-angle point waits for 2 units.
            if (dis < 6f) {
                if (_lil2.RunningToObject == this.gameObject) {
                    // In this branch the destination is this object, so this equals dis.
                    float distanceObjectHero = Vector2.Distance(new Vector2(Seltalio.data.Hero.ingameModel.transform.position.x, Seltalio.data.Hero.ingameModel.transform.position.z),
                                                                new Vector2(runingToGameObject.transform.position.x, runingToGameObject.transform.position.z));
                    
                    if (distanceObjectHero < HowCloseToTrigger) {
                        // Popup objects stop the hero and open the popup once, guarded by
                        // _dialougeOpen. Other objects call TriggerEvent every frame while close,
                        // and it fires each armed trigger only the first time.
                        if (ValidationPopup && _dialougeOpen == false) {
        
                            Stop();
                            _dialougeOpen = true;

                            if(deController != null) {
                                ShowPupUp();
                            }
                        } else if (_dialougeOpen == false) {
                            TriggerEvent();
                        }
                    }
                } else if(dis < 2 && RunToSteepAngle != null && _lil2.RunningToObject == RunToSteepAngle) {
                    // Turns the hero toward the real object, keeping the hero's forward y, and
                    // switches LiMov2's target to this object. From the next frame, the branch
                    // above handles arrival.
                    Vector3 dirToObject = this.gameObject.transform.position - Seltalio.data.Hero.ingameModel.transform.position;
                    Vector3 newForward = dirToObject.normalized;
                    newForward.y = Seltalio.data.Hero.ingameModel.transform.forward.y;
                    Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>().SetForwardTarget(newForward);
                    _lil2.RunningToObject = this.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Runs the armed close triggers. When the first trigger fires, the hero is stopped and set to
    /// Idle and tracking ends; the second trigger fires without stopping the hero. Each flag is
    /// cleared only when its trigger reference is set.
    /// </summary>
    void TriggerEvent() {
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic) {
            return;
        }

        if (TriggerToRunWhenClose != null) {
            if (triggerRunClose) {
                TriggerToRunWhenClose.ExecuteTrigger();

                PlayerStatus.GetInstance().CurrentSpeed = 0;
                Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
                PlayerStatus.GetInstance().Status = StatusEnum.Idle;
                PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);

                isRunningToObject = false;
            }

            triggerRunClose = false;
        }

        if(SecondTriggerToRunWhenClose != null) {
            if (secondTrigger) {
                SecondTriggerToRunWhenClose.ExecuteTrigger();
            }

            secondTrigger = false;
        }
    }

    /// <summary>
    /// Arrival path for a tap made already in range on an object without a popup. It runs the armed
    /// TriggerWhenClose once, stops and idles the hero, and snaps the hero's facing toward this
    /// object with SetForward instead of the SetForwardTarget used while running.
    /// </summary>
    void TriggerDirectDestroy() {
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic) {
            return;
        }

        isRunningToObject = false;

        if (TriggerWhenClose != null) {
            if (triggerWhenClose) {
                TriggerWhenClose.ExecuteTrigger();
            }

            triggerWhenClose = false;
        }

        PlayerStatus.GetInstance().CurrentSpeed = 0;
        Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
        PlayerStatus.GetInstance().Status = StatusEnum.Idle;
        PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
        
        Vector3 dirToObject = this.gameObject.transform.position - Seltalio.data.Hero.ingameModel.transform.position;
        Vector3 newForward = dirToObject.normalized;
        newForward.y = 0f;

        float angle;
        angle = Vector3.Angle(new Vector3(0f, 0, 1f), newForward);

        if (newForward.x < 0f) {
            angle = -angle;
        }

        // The hero's own forward y is put back, so only the horizontal heading changes.
        newForward.y = Seltalio.data.Hero.ingameModel.transform.forward.y;
        Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>().SetForward(newForward);
    }

    /// <summary>
    /// Editor-only cone: two edges 30 units long at plus and minus currentAngle/2 around the
    /// flattened forward, joined at their ends, green when IsHeroInView is true. IsHeroInView
    /// updates currentAngle first, so the drawn width matches the hero's current distance.
    /// </summary>
    void OnDrawGizmosSelected() {
        Vector3 leftBoundry, rightBoundry;
        Vector3 ownForward = transform.forward;
        ownForward.y = 0f;

        if (IsHeroInView())   
            Gizmos.color = Color.green;
        else
            Gizmos.color = Color.red;

        leftBoundry = Quaternion.Euler(0f, -currentAngle / 2, 0f) * ownForward;
        rightBoundry = Quaternion.Euler(0f, currentAngle / 2f, 0f) * ownForward;
        Gizmos.DrawLine(transform.position, transform.position + leftBoundry * 30f);
        Gizmos.DrawLine(transform.position, transform.position + rightBoundry * 30f);
        Gizmos.DrawLine(transform.position + leftBoundry * 30f, transform.position + rightBoundry * 30f);

    }

    /// <summary>
    /// Halts the hero by zeroing its speed and setting Idle through the message, the field and
    /// SetStatus.
    /// </summary>
    void Stop() {
        PlayerStatus.GetInstance().CurrentSpeed = 0;
        Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
        PlayerStatus.GetInstance().Status = StatusEnum.Idle;
        PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
    }

    /// <summary>
    /// Tap entry point. Guards run in this order: camera returning from combat, combat, cooldown,
    /// and the optional already-targeted check. Then the tap timer resets, popup objects require
    /// the hero in view unless ignoreViewCheck, and cinematic, stacking,
    /// already-targeting-this-object and LiMov2 readiness are checked. Only a tap that passes them
    /// all starts the run.
    /// </summary>
    public void RunToThisObject() {
        if (DorteVan.GameCamera.instance.GetMouseOrbit().IsResetingFromCombat()) {
            return;
        }

        if (PlayerStatus.GetInstance().Status == StatusEnum.Combat) {
            return;
        }

        if (_clickCooldown > 0) {
            return;
        }

        if (ingoreIfAlreadyTarget) {
            // Drops the tap when the hero already runs to this object or its RunToSteepAngle point.
            if (LiMov2.GetInstance().RunningToObject == this.gameObject || (RunToSteepAngle != null && LiMov2.GetInstance().RunningToObject == RunToSteepAngle)) {
                return;
            }
        }

        LiMov2.GetInstance().TimeSinceTapedOnObject = 0f;
        waitedValue = 0;

        if (ValidationPopup) {
            bool inView = IsHeroInView();

            if (!inView && !ignoreViewCheck)
                return;
        }

        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic) {
            return;
        }

        // When stacking is allowed and StackRunToObj returns true, the request is left to LiMov2
        // and no run starts here.
        if (allowStacking && LiMov2.GetInstance().StackRunToObj(this)) {
            return;
        }

        if (_lil2.RunningToObject == this.gameObject) {
            return;
        }

        if (!LiMov2.GetInstance().ReadyToRunToObj()) {
            return;
        }

        SetRunToObject();
    }

    /// <summary>
    /// Starts the run without further checks. It arms the three one-shot flags, picks the
    /// destination, turns the hero and sets its speed, then either handles arrival at once or
    /// starts tracking and the marker effect.
    /// </summary>
    public void SetRunToObject() {
        GameObject runingToGameObject = this.gameObject;

        triggerWhenClose = true;
        secondTrigger = true;
        triggerRunClose = true;

        Vector3 ownForward = transform.forward;
        ownForward.y = 0f;
        Vector3 dirToObject = Seltalio.data.Hero.ingameModel.transform.position - transform.position;
        Vector3 dir = dirToObject.normalized;
        dir.y = 0f;
        // Angle between the object's flat forward and the direction to the hero. Example:
        // AngelToTrigger 90 gives a 45-degree half-cone, so a hero 60 degrees off forward is sent
        // to RunToSteepAngle when it is set, and a hero 30 degrees off goes to this object.
        float viewAngle = Vector3.Angle(ownForward, dir);

        if (viewAngle > AngelToTrigger / 2.0f && RunToSteepAngle != null) {
            runingToGameObject = RunToSteepAngle;
        }

        Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>().SetRunning();

        Vector3 dirToRunObject = runingToGameObject.transform.position - Seltalio.data.Hero.ingameModel.transform.position;
        Vector3 newForward = dirToRunObject.normalized;
        newForward.y = 0f;

        float angle;
        angle = Vector3.Angle(new Vector3(0f, 0, 1f), newForward);

        if (newForward.x < 0f) {
            angle = -angle;
        }

        // SetForwardTarget gets the flat direction to the destination, with the hero's own forward
        // y kept.
        newForward.y = Seltalio.data.Hero.ingameModel.transform.forward.y;
        Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>().SetForwardTarget(newForward);

        Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>().RunningToObject = runingToGameObject;

        isRunningToObject = true;

        _lil2.SetRunSpeedFromCode();

        if (SheenOnClickScrip != null) {
            SheenOnClickScrip.OnClick();
        }

        PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxWalkingSpeed;
        PlayerStatus.GetInstance().CurrentDeltaSpeed = 6f;

        // Distance is measured to this object, not to the chosen destination, so a close hero
        // triggers at once even when the steep point was picked.
        float dis = Vector2.Distance(new Vector2(Seltalio.data.Hero.ingameModel.transform.position.x, Seltalio.data.Hero.ingameModel.transform.position.z),
                                     new Vector2(transform.position.x, transform.position.z));

        Singleton<SoundManager>.GetInstance.PlaySoundEvent("RunToObject");

        if (dis < HowCloseToTrigger) {
            if (ValidationPopup && _dialougeOpen == false) {
                _dialougeOpen = true;

                // Only one popup is allowed across all instances. If another is open, the run
                // target is cleared and the method returns before Stop.
                if (!hasOpenedDungeonPopUp) {
                    hasOpenedDungeonPopUp = true;

                    // Accepting fires the close triggers; declining ends tracking and clears
                    // LiMov2's target. Both paths release the static flag.
                    UIController.instance.CreateDungeonPopup(deController.entrance, (popup) => {
                        if (popup.result == UIPopupI.Result.Accepted) {
                            TriggerEvent();
                            _dialougeOpen = false;
                        } else {
                            _dialougeOpen = false;
                            isRunningToObject = false;

                            _lil2.RunningToObject = null;
                        }
                        hasOpenedDungeonPopUp = false;
                    });
                }
                else {
                    _lil2.RunningToObject = null;
                    return;
                }
    
                // The hero stands still while the popup is up.
                Stop();
            } else {
                TriggerDirectDestroy();
            }
        } else {
            // Far away: arrival is left to Update, and a marker effect is shown.
            runToThisTriggered = true;

            if (RunningToEffect != null && spawnedRunningEffect == null) {
                RunningToEffect.SetActive(false);
                // Toggling off and then on re-enables the object even if it was already active.
                // The particles are then cleared and replayed so the effect restarts from the
                // beginning.
                RunningToEffect.SetActive(true);

                ParticleSystem ps = RunningToEffect.GetComponent<ParticleSystem>();

                if (ps != null) {
                    ps.Clear();
                    ps.Play();
                } else {
                    ParticleSystem[] psA = RunningToEffect.GetComponentsInChildren<ParticleSystem>();

                    if (psA != null) {
                        for (int i = 0; i < psA.Length; i++) {
                            psA[i].Clear();
                            // Play(false) leaves children alone; GetComponentsInChildren already
                            // returns each child system, so each one is played once here.
                            psA[i].Play(false);
                        }
                    }
                }
            } else if(spawnedRunningEffect == null) {
                if(particlePosition !=  null) {
                    // Spawned at particlePosition when given, otherwise at this object's own
                    // position and rotation.
                    spawnedRunningEffect = Singleton<EffectManager>.GetInstance.PlayEffect(runToEffect, particlePosition.position, particlePosition.rotation.eulerAngles, false);
                } else {
                    spawnedRunningEffect = Singleton<EffectManager>.GetInstance.PlayEffect(runToEffect, transform.position, transform.rotation.eulerAngles, false);
                }

                if (runningToSpawnedEffectRenderer == null && spawnedRunningEffect != null) {
                    runningToSpawnedEffectRenderer = spawnedRunningEffect.GetComponent<Renderer>();
                }

                // Same instancing as in Start; the original is saved for the release in Update or
                // StopRunTo.
                if (runningToSpawnedEffectRenderer != null) {
                    spawnedRunningTomaterial = runningToSpawnedEffectRenderer.sharedMaterial;
                    runningToSpawnedEffectRenderer.sharedMaterial = runningToSpawnedEffectRenderer.material;
                    hasChangedMaterial = true;
                }
            } else {
                Debug.LogError("Already has effect", spawnedRunningEffect);
            }
        }
    }

    /// <summary>
    /// Finds the hero by the name Hero on each call and returns false when none exists. As a side
    /// effect, it updates currentAngle, which widens the cone as the hero gets closer.
    /// </summary>
    public bool IsHeroInView() {
        GameObject hero = GameObject.Find("Hero");

        if (hero != null) {
            Vector3 dirToCamAngelObject = hero.transform.position - transform.position;

            // Squared distance maps to 0..1 between 8 and 908. Example: a hero 15 units away gives
            // (225 - 8) / 900 ≈ 0.24, so with 140 and 90 the cone is 140 - 50 × 0.24 ≈ 128
            // degrees, and the test allows up to about 64 degrees off forward.
            float nearFar = Mathf.Clamp01((dirToCamAngelObject.sqrMagnitude - 8f) / 900f);
            currentAngle = Mathf.Lerp(maxAngelToTrigger, AngelToTrigger, nearFar);

            // Clamped to 0..180 because the test compares against half of it.
            if (currentAngle < 0)
                currentAngle = 0;

            if (currentAngle > 180)
                currentAngle = 180;

            Vector3 ownForward = transform.forward;
            ownForward.y = 0f;

            Vector3 dir = dirToCamAngelObject.normalized;
            dir.y = 0f;

            float viewAngle = Vector3.Angle(ownForward, dir);

            if (viewAngle < currentAngle / 2.0f) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Public teardown of the marker effects. Unlike the teardown in Update, it leaves
    /// runToThisTriggered and LiMov2's target unchanged.
    /// </summary>
    public void StopRunTo() {
        isRunningToObject = false;

        if (RunningToEffect != null) {
            RunningToEffect.SetActive(false);
        }

        if (spawnedRunningEffect != null) {
            EffectSatellite es = spawnedRunningEffect.GetComponent<EffectSatellite>();
            if (es != null) {
                es.duration = -1f;

                spawnedRunningEffect = null;
                runningToSpawnedEffectRenderer.sharedMaterial = spawnedRunningTomaterial;
                runningToSpawnedEffectRenderer = null;
            } else {
                Debug.LogError("Failed to return effect", spawnedRunningEffect);
            }
        }
    }

    /// <summary>
    /// Fades the active marker by the 3D distance from the hero to the destination, with alpha =
    /// (distance - 4) / 12 capped at 1. Example: 10 units gives 0.5, 16 or more gives 1, and 4 or
    /// less becomes 0.01 / 12, nearly invisible, so the marker fades out as the hero arrives.
    /// </summary>
    void RunningToSetTintColor(GameObject runingToGameObject) {
        GameObject effectToModify = (spawnedRunningEffect != null) ? spawnedRunningEffect : RunningToEffect;

        if (effectToModify != null && effectToModify.activeSelf) {
            float distanceToAlphaBlend1 = Vector3.Distance(runingToGameObject.transform.position, Seltalio.data.Hero.ingameModel.transform.position);
            distanceToAlphaBlend1 -= 4;
            if (distanceToAlphaBlend1 <= 0)
                distanceToAlphaBlend1 = .01f;

            float distanceToAlphaBlend2 = distanceToAlphaBlend1 / 12f;
            if (distanceToAlphaBlend2 > 1)
                distanceToAlphaBlend2 = 1f;

            // Prefers the cached renderer of whichever effect is in use, and falls back to
            // GetComponent.
            Renderer effectRenderer = (spawnedRunningEffect != null) ? runningToSpawnedEffectRenderer : runningtoEffectRenderer;
            if (effectRenderer == null) {
                effectRenderer = effectToModify.GetComponent<Renderer>();
            }

            if (effectRenderer != null) {
                if (effectRenderer.sharedMaterial != null) {
                    Color runningToEffectColor = effectRenderer.sharedMaterial.GetColor("_TintColor");
                    runningToEffectColor.a = distanceToAlphaBlend2;

                    effectRenderer.sharedMaterial.SetColor("_TintColor", runningToEffectColor);
                } else {
                    Debug.LogError("Running to effect has no shared material", effectToModify);
                }
            } else if(particlePosition == null) {
                Debug.LogError("The effect has no renderer", effectToModify);
            }
        }
    }

    #region Dungeon

    /// <summary>
    /// Opens the popup with setHeroPos true, so declining moves the hero to the entrance's exit
    /// position.
    /// </summary>
    public void RunIntoDungeon() {
        ShowPupUp(true);
    }

    /// <summary>
    /// Does nothing without deController or while any instance's popup is open. Declining also sets
    /// a 0.2-second cooldown that pauses Update and taps briefly, and clears the run target;
    /// accepting fires the close triggers.
    /// </summary>
    private void ShowPupUp(bool setHeroPos = false) {
        if (deController != null) {
            Seltalio.data.DungeonEntrance dungeonEntrance = deController.entrance;

            if (!hasOpenedDungeonPopUp) {
                hasOpenedDungeonPopUp = true;
                
                UIController.instance.CreateDungeonPopup(dungeonEntrance, (popup) => {
                    if (popup.result == UIPopupI.Result.Accepted) {
                        TriggerEvent();
                        _dialougeOpen = false;
                    } else {
                        if (setHeroPos && deController != null) {
                            LiMov2.GetInstance().SetPositionRotation(deController.exitPosition.position, deController.exitPosition.rotation, true, true);
                        }

                        Debug.Log("PopupResult :" + popup.result);
                        _dialougeOpen = false;
                        _clickCooldown = 0.2f;
                        isRunningToObject = false;

                        _lil2.RunningToObject = null;
                    }
                    hasOpenedDungeonPopUp = false;
                });
            }
        }
    }

    #endregion
}
