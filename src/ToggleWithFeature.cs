using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows or hides objects according to whether a feature is unlocked. Start subscribes to unlock
/// events and applies the current state, and OnDestroy unsubscribes. When the state is active,
/// meshes and enables are turned on and disables are turned off, and the reverse when inactive.
/// </summary>
public class ToggleWithFeature : MonoBehaviour
{
    [FeatureId]
    public string featureId;

	// Use this for initialization
	void Start ()
    {
        FeatureUnlockSystem.onFeatureUnlock += CheckFeature;
        UpdateFeature();
	}

    void OnDestroy()
    {
        FeatureUnlockSystem.onFeatureUnlock -= CheckFeature;
    }

    public void CheckFeature(string gameFeatureTypeId)
    {
        // Only events for this component's own feature id do anything. Unlocking one of the
        // ignoreWhenEnabled features therefore hides nothing until UpdateFeature runs again.
        bool active = gameFeatureTypeId == featureId;
        if (active)
        {
            active = CanBeEnabled(); ;
            for (int i = 0; i < meshes.Count; i++)
                meshes[i].enabled = active;
            for (int i = 0; i < enables.Count; i++)
                enables[i].SetActive(active);
            for (int i = 0; i < disables.Count; i++)
                disables[i].SetActive(!active);
        }
    }

    public void UpdateFeature()
    {
        // Unlike CheckFeature, this always sets every list, so a locked feature turns meshes and
        // enables off and disables on.
        bool active = FeatureUnlockSystem.IsGameFeatureUnlocked(featureId);
        if (active)
        {
            active = CanBeEnabled();
        }

        for (int i = 0; i < meshes.Count; i++)
            meshes[i].enabled = active;
        for (int i = 0; i < enables.Count; i++)
            enables[i].SetActive(active);
        for (int i = 0; i < disables.Count; i++)
            disables[i].SetActive(!active);
    }

    /// <summary>
    /// Returns false if any feature in ignoreWhenEnabled is unlocked. An empty list gives true.
    /// </summary>
    bool CanBeEnabled()
    {
        bool active = true;
        for (int i = 0; i < ignoreWhenEnabled.Count; i++)
        {
            if (FeatureUnlockSystem.IsGameFeatureUnlocked(ignoreWhenEnabled[i]))
                active = false;
        }
        return active;
    }

    public List<string> ignoreWhenEnabled;

    public List<MeshRenderer> meshes = new List<MeshRenderer>();
    public List<GameObject> enables = new List<GameObject>();
    public List<GameObject> disables = new List<GameObject>();
}
