/*
 * For one feature id, runs trigger arrays at Start by the current unlock state, and on later lock
 * or unlock events for that id. Event handlers are registered only for non-empty arrays, and
 * OnDestroy removes them under the same conditions. It relies on featureId and the arrays keeping
 * their values between Start and OnDestroy.
 */
using UnityEngine;
using DorteVan;

public class FeatureIdTrigger : MonoBehaviour
{
    public Trigger2[] onStartLocked;
    public Trigger2[] onStartUnLocked;

    public Trigger2[] onLocked;
    public Trigger2[] onUnLocked;

    public string featureId = string.Empty;

    void Start()
    {
        //bad, but no beter way found
        if (featureId != string.Empty)
        {
            // The unlock state is queried separately for each start array; empty or null arrays
            // cause no query.
            if (onStartLocked != null && onStartLocked.Length > 0)
            {
                if (FeatureUnlockSystem.IsGameFeatureUnlocked(featureId) == false)
                {
                    CallTriggers(onStartLocked);
                }
            }
            if (onStartUnLocked != null && onStartUnLocked.Length > 0)
            {
                if (FeatureUnlockSystem.IsGameFeatureUnlocked(featureId) == true)
                {
                    CallTriggers(onStartUnLocked);
                }
            }
        }
        
        if (featureId != string.Empty)
        {
            if (onLocked != null && onLocked.Length > 0)
            {
                // The events carry any feature id; OnLocked and OnUnLocked filter for this one.
                FeatureUnlockSystem.onFeatureLock += OnLocked;
            }
            if (onUnLocked != null && onUnLocked.Length > 0)
            {
                FeatureUnlockSystem.onFeatureUnlock += OnUnLocked;
            }
        }
    }

    void OnDestroy()
    {
        if (featureId != string.Empty)
        {
            if (onLocked != null && onLocked.Length > 0)
            {
                FeatureUnlockSystem.onFeatureLock -= OnLocked;
            }
            if (onUnLocked != null && onUnLocked.Length > 0)
            {
                FeatureUnlockSystem.onFeatureUnlock -= OnUnLocked;
            }
        }
    }

    void OnLocked(string feature)
    {
        if (feature == featureId)
        {
            CallTriggers(onLocked);
        }
    }

    void OnUnLocked(string feature)
    {
        if (feature == featureId)
        {
            CallTriggers(onUnLocked);
        }
    }

    /// <summary>
    /// Runs triggers in array order, skipping null entries; the array itself must not be null.
    /// </summary>
    void CallTriggers(Trigger2[] triggers)
    {
        for (int i = 0; i < triggers.Length; i++)
        {
            if (triggers[i] != null)
            {
                triggers[i].ExecuteTrigger();
            }
        }
    }
}
