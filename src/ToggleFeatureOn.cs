/*
 * ToggleOn unlocks the configured feature, and does nothing if it is already unlocked. Start does
 * nothing.
 */
using UnityEngine;

public class ToggleFeatureOn : MonoBehaviour
{
    [FeatureId]
    public string featureId;

	// Use this for initialization
	void Start ()
    {
	
	}
	
    public void ToggleOn()
    {
        if( !FeatureUnlockSystem.IsGameFeatureUnlocked(featureId) )
            FeatureUnlockSystem.UnlockFeature(featureId, true);
    }
}
