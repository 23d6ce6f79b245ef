/*
 * Shows one stage of a tower at a time. Each TowerStage pairs a feature id with base and tower
 * pieces, and rootNodes is indexed in parallel with towerStages. A few frames after Start,
 * CheckTower picks the highest unlocked stage and shows it. After that, feature unlocks, cutscene
 * hooks and per-piece toggles switch which pieces are visible. The ToggleSection overloads hide
 * the pieces of other stages before showing the chosen ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class OuterSanctumTowerToggler : MonoBehaviour
{
    public static OuterSanctumTowerToggler instance;

    [System.Serializable]
    public class TowerStage
    {
        [FeatureId]
        public string unlockFeatureId;
        /// <summary>
        /// towerPices and towerPiceNames are parallel lists: TogglePice finds a piece by the name
        /// at the same index.
        /// </summary>
        public List<GameObject> basePices;
        public List<GameObject> towerPices;
        public List<string> towerPiceNames;
    }

    public List<TowerStage> towerStages = new List<TowerStage>();
    public List<GameObject> rootNodes = new List<GameObject>();

    public bool listenToFeatures = true;
    string changeingFeature = string.Empty;
    bool isListening = false;
    bool hasInited = false;
    bool isChangeing = false;

    int updateDelay = 1;

    private string activeCinematicFeatureId = string.Empty;

    void Start()
    {
        // The static instance points at whichever toggler ran Start last.
        instance = this;
        if (listenToFeatures) {
            FeatureUnlockSystem.onFeatureUnlock += Unlock;
            isListening = true;
        }

        for (int i = 0; i < rootNodes.Count; i++) {
            rootNodes[i].SetActive(false);
        }

        //Cleanup bad pices
        for (int i = 0; i < towerStages.Count; i++) {
            for (int j = 0; j < towerStages[i].basePices.Count; j++) {
                if (towerStages[i].basePices[j] == null) {
                    towerStages[i].basePices.RemoveAt(j--);
                }
            }

            // Removing the name at the same index keeps the two lists aligned, and j-- rechecks
            // the slot that the shifted element now occupies.
            for (int j = 0; j < towerStages[i].towerPices.Count; j++) {
                if (towerStages[i].towerPices[j] == null) {
                    towerStages[i].towerPices.RemoveAt(j);
                    towerStages[i].towerPiceNames.RemoveAt(j--);
                }
            }
        }
    }

    private void Update()
    {
        //needed because in the start() feature unlock might not be up and running
        if (!hasInited) {
            if (updateDelay < 0) {
                CheckTower();
                hasInited = true;
            }
            if (updateDelay >= 0) {
                updateDelay--;
            }
        }
        
        // Keeps the unlock subscription in step with listenToFeatures every frame while the
        // component is enabled.
        if (listenToFeatures && !isListening) {
            FeatureUnlockSystem.onFeatureUnlock += Unlock;
            isListening = true;
        } else if (!listenToFeatures && isListening) {
            FeatureUnlockSystem.onFeatureUnlock -= Unlock;
            isListening = false;
        }
    }

    public void CutsceneForTowerPartComplete(string featureId)
    {
        ToggleSection(featureId);
    }

    private void CheckTower()
    {


        int activeUnlock = 0;

        // Starts at 1, so stage 0 is the default; the last stage whose id is unlocked, or equals
        // the fixed id literal, wins.
        for (int i = 1; i < towerStages.Count; i++) {
            if (FeatureUnlockSystem.IsGameFeatureUnlocked(towerStages[i].unlockFeatureId) || towerStages[i].unlockFeatureId == "c552a2a4-71bd-46e3-8459-66f64bb160c4") {
                activeUnlock = i;
            }
        }

        // Every root node except the chosen stage's is deactivated, so rootNodes needs at least as
        // many entries as towerStages.
        for (int i = 0; i < towerStages.Count; i++) {
            if (i == activeUnlock) {
                rootNodes[i].SetActive(true);
                ToggleSection(towerStages[i].towerPices, towerStages[i].basePices);
            } else {
                rootNodes[i].SetActive(false);
            }
        }
    }

    public void SetActiveCinematicFor(string activeFeatureUnlockId)
    {
        activeCinematicFeatureId = activeFeatureUnlockId;
    }

    public void ToggleChangeInProgress(string featureId)
    {
        isChangeing = true;
        changeingFeature = featureId;

        // Shows the stage before the one being changed to, then disables the component. This also
        // halts the startup check and the subscription syncing in Update.
        for (int i = 1; i < towerStages.Count; i++) {
            if (changeingFeature == towerStages[i].unlockFeatureId) {
                ToggleSection(towerStages[i - 1].unlockFeatureId);
            }
        }

        enabled = false;
    }

    /// <summary>
    /// Only activates pieces, and only in the stage set by SetActiveCinematicFor; every piece whose
    /// name matches is shown.
    /// </summary>
    public void TogglePice(string aPiceToToggle)
    {
        for (int i = 0; i < towerStages.Count; i++) {
            if (activeCinematicFeatureId == towerStages[i].unlockFeatureId) {
                for (int j = 0; j < towerStages[i].towerPiceNames.Count; j++) {
                    if (towerStages[i].towerPiceNames[j] == aPiceToToggle) {
                        towerStages[i].towerPices[j].SetActive(true);
                    }
                }
            }
        }
    }

    public void ToggleSection(string featureId)
    {
        for (int i = 0; i < towerStages.Count; i++) {
            if (towerStages[i].unlockFeatureId == featureId) {
                ToggleSection(towerStages[i].towerPices, towerStages[i].basePices, i);
            }
        }
    }

    /// <summary>
    /// Root nodes are left as they are here, unlike the overload below, which also activates the
    /// stage's root node.
    /// </summary>
    private void ToggleSection(List<GameObject> towerStage, List<GameObject> basePices)
    {
        for (int i = 0; i < towerStages.Count; i++) {
            for (int j = 0; j < towerStages[i].basePices.Count; j++) {
                towerStages[i].basePices[j].SetActive(false);
            }
            for (int j = 0; j < towerStages[i].towerPices.Count; j++) {
                towerStages[i].towerPices[j].SetActive(false);
            }
        }

        for (int i = 0; i < basePices.Count; i++) {
            basePices[i].SetActive(true);
        }

        for (int i = 0; i < towerStage.Count; i++) {
            towerStage[i].SetActive(true);
        }
    }

    /// <summary>
    /// Stage skip's own pieces are not hidden first. Its root node is activated, while the root
    /// nodes of other stages keep their state.
    /// </summary>
    private void ToggleSection(List<GameObject> towerStage, List<GameObject> basePices, int skip)
    {
        for (int i = 0; i < towerStages.Count; i++) {
            if (i == skip) {
                continue;
            }
            for (int j = 0; j < towerStages[i].basePices.Count; j++) {
                towerStages[i].basePices[j].SetActive(false);
            }
            for (int j = 0; j < towerStages[i].towerPices.Count; j++) {
                towerStages[i].towerPices[j].SetActive(false);
            }
        }

        rootNodes[skip].SetActive(true);
        for (int i = 0; i < basePices.Count; i++) {
            basePices[i].SetActive(true);
        }

        for (int i = 0; i < towerStage.Count; i++) {
            towerStage[i].SetActive(true);
        }
    }

    private void Unlock(string gameFeatureId)
    {
        // Only the first stage with the unlocked id is shown.
        for (int i = 0; i < towerStages.Count; i++) {
            if (gameFeatureId == towerStages[i].unlockFeatureId) {
                ToggleSection(towerStages[i].towerPices, towerStages[i].basePices);
                break;
            }
        }
    }
}
