/*
 * Switches rubble objects between scene states driven by feature unlocks. When the open feature is
 * unlocked, its deactivate list is hidden and its activate list shown; otherwise the closed
 * feature's lists are used. The state is checked once a few frames after start. It is checked
 * again whenever FeatureUnlockSystem reports one of the two ids, either immediately or after
 * triggerDelay counts down in Update. Every CheckPath call disables the component, and Unlock
 * re-enables it only for the countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class OuterSanctumRubleToggler : MonoBehaviour
{
    public List<GameObject> rubleOpenDeactivate;
    public List<GameObject> rubleOpenActivate;

    public List<GameObject> rubleClosedDeactivate;
    public List<GameObject> rubleClosedActivate;

    [FeatureId]
    [Tooltip("When true enables rubleOpenActivate and dissables rubleOpenDeactivate")]
    public string openActiveFeatureId;
    [FeatureId]
    [Tooltip("When true enables rubleClosedActivate and dissables rubleClosedDeactivate\nOverrides openActive")]
    public string closedActiveFeatureId;

    [Tooltip("This delay is only used if the the feature is not active at start up")]
    public float triggerDelay;
    bool useTriggerDelay;

    public bool tryPlayAnimation;
    public bool setAnimationToEnd;

    public bool checkRunTime = true;

    int updateDelay = 1;

    private void Start()
    {
        if (checkRunTime) {
            FeatureUnlockSystem.onFeatureUnlock += Unlock;
        }

        // Stops at the first null entry across the four lists, so only one error is logged.
        bool brk = false;
        for (int i = 0; i < rubleOpenDeactivate.Count && !brk; i++) {
            brk = rubleOpenDeactivate[i] == null;
        }
        for (int i = 0; i < rubleOpenActivate.Count && !brk; i++) {
            brk = rubleOpenActivate[i] == null;
        }
        for (int i = 0; i < rubleClosedDeactivate.Count && !brk; i++) {
            brk = rubleClosedDeactivate[i] == null;
        }
        for (int i = 0; i < rubleClosedActivate.Count && !brk; i++) {
            brk = rubleClosedActivate[i] == null;
        }
        if (brk) {
            Debug.LogError("Missing object refrences in rubble toggler.", gameObject);
        }
    }

    /// <summary>
    /// Unsubscribes on destroy, so runtime unlocks still arrive after CheckPath disables this component.
    /// Start does not run again to subscribe.
    /// </summary>
    private void OnDestroy()
    {
        FeatureUnlockSystem.onFeatureUnlock -= Unlock;
    }

    private void Update()
    {
        // The countdown consumes triggerDelay and leaves it at or below zero, so any later Unlock
        // calls CheckPath immediately.
        if (useTriggerDelay) {
            triggerDelay -= Time.deltaTime;
            if (triggerDelay <= 0) {
                useTriggerDelay = false;
                CheckPath();
                enabled = false;
            }
        } else {
            // updateDelay goes 1, 0, -1 over the first two frames, so the startup check runs on
            // the third Update, and CheckPath then disables the component.
            if (updateDelay < 0) {
                CheckPath();
            }
            if (updateDelay >= 0) {
                updateDelay--;
            }
        }
    }

    private void CheckPath()
    {
        // The open feature takes precedence: the closed lists are applied only when the open id is
        // not unlocked, and nothing changes when neither is.
        if (FeatureUnlockSystem.IsGameFeatureUnlocked(openActiveFeatureId)) {
            for (int i = 0; i < rubleOpenDeactivate.Count; i++) {
                if (rubleOpenDeactivate[i] != null) {
                    rubleOpenDeactivate[i].SetActive(false);
                }
            }
            for (int i = 0; i < rubleOpenActivate.Count; i++) {
                if (rubleOpenActivate[i] != null) {
                    rubleOpenActivate[i].SetActive(true);
                    if (tryPlayAnimation) {
                        PlayAnimation(rubleOpenActivate[i]);
                    }
                }
            }
        } else if (FeatureUnlockSystem.IsGameFeatureUnlocked(closedActiveFeatureId)) {
            for (int i = 0; i < rubleClosedDeactivate.Count; i++) {
                if (rubleClosedDeactivate[i] != null) {
                    rubleClosedDeactivate[i].SetActive(false);
                }
            }
            for (int i = 0; i < rubleClosedActivate.Count; i++) {
                if (rubleClosedActivate[i] != null) {
                    rubleClosedActivate[i].SetActive(true);
                    if (tryPlayAnimation) {
                        PlayAnimation(rubleClosedActivate[i]);
                    }
                }
            }
        }
        enabled = false;
    }

    private void Unlock(string gameFeatureTypeId)
    {
        if (gameFeatureTypeId == openActiveFeatureId ||
            closedActiveFeatureId == gameFeatureTypeId) {
            // A positive triggerDelay defers the check, and Update then takes the countdown branch
            // instead of the frame-delay branch.
            if (triggerDelay <= 0) {
                CheckPath();
            } else {
                enabled = true;
                useTriggerDelay = true;
            }
        }
    }

    private void PlayAnimation(GameObject target)
    {
        var animation = target.GetComponent<Animation>();
        // GetComponentsInChildren also returns the target's own Animation, so that one is reached
        // by both blocks below.
        var animations = target.GetComponentsInChildren<Animation>();

        if (animation != null) {
            animation.Play();
            if (setAnimationToEnd) {
                // Setting the state time to the clip length makes the clip show its final pose
                // instead of playing through.
                animation[animation.clip.name].time = animation.clip.length; 
            }
        }

        if (animations != null) {
            for (int i = 0; i < animations.Length; i++) {
                
                if (animations[i] != null) {
                    animations[i].Play();
                    if (setAnimationToEnd) {
                        animations[i][animations[i].clip.name].time = animations[i].clip.length;
                    }
                }
            }
        }
    }
}
