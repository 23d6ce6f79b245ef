/*
 * Enables or disables the listed behaviours, colliders and CustumCapsuleCollider components
 * depending on whether the LiMov2 instance is within closerThenDist of this object. The distance
 * is checked every frame, and the components are touched only when the state flips.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableWithDistance : MonoBehaviour {
    public bool isEnabled = false;
    public bool toggleLessAsTrue = true;
    public float closerThenDist = 10f;

    public List<MonoBehaviour> enableWithDist = new List<MonoBehaviour>();
    public List<Collider> enableWithDistColliders = new List<Collider>();
    public List<CustumCapsuleCollider> enableWithDistCustomCapsule = new List<CustumCapsuleCollider>();


    // Use this for initialization
    void Start () {
        UpdateEnabledStatus(true);
    }
	
	// Update is called once per frame
	void Update () {
        UpdateEnabledStatus();
    }

    void UpdateEnabledStatus(bool overrideIsEnabled = false)
    {
        // Squared values avoid a square root. With closerThenDist 10, a distance of 8 gives 64 <
        // 100 and counts as near, while exactly 10 counts as far. toggleLessAsTrue false inverts
        // the result, so components are enabled when far.
        float dist = (LiMov2.GetInstance().transform.position - transform.position).sqrMagnitude;
        bool enabledFlag = dist < closerThenDist * closerThenDist;
        enabledFlag = toggleLessAsTrue ? enabledFlag : !enabledFlag;
        // Start passes overrideIsEnabled, so the first call applies the state even when it already
        // matches the initial isEnabled.
        if (isEnabled != enabledFlag || overrideIsEnabled)
        {
            isEnabled = enabledFlag;
            for (int i = 0; i < enableWithDist.Count; ++i)
            {
                enableWithDist[i].enabled = isEnabled;
            }
            for (int i = 0; i < enableWithDistColliders.Count; ++i)
            {
                enableWithDistColliders[i].enabled = isEnabled;
            }
            for (int i = 0; i < enableWithDistCustomCapsule.Count; ++i)
            {
                enableWithDistCustomCapsule[i].enabled = isEnabled;
            }
        }
    }
}
