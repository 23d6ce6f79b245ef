/*
 * Shows runToTrigger's object only while the hero's relic has the same skeletonId as the
 * controller. It polls at random intervals of 1 to 2 seconds, which staggers instances.
 */
using DorteVan;
using UnityEngine;

public class SkeletonRunToDissabler : MonoBehaviour
{
    public SkeletonThroneController controller;
    public Trigger2 runToTrigger;

    /// <summary>
    /// Starts true without touching the object, so the first poll hides it if the relic does not
    /// match.
    /// </summary>
    bool isEnabled = true;

    float updateDelay = 1.0f;

    private void Start()
    {
        updateDelay = UnityEngine.Random.Range(1.0f, 2.0f);
    }

    void Update()
    {
        if (updateDelay < 0) {
            updateDelay = UnityEngine.Random.Range(1.0f, 2.0f);

            if (!isEnabled) {
                if (Seltalio.data.Hero.inventory.relic != null &&
                    controller.skeletonId == Seltalio.data.Hero.inventory.relic.skeletonId) {
                    // isEnabled flips only when it disagrees with the relic check, so SetActive
                    // runs only on changes.
                    isEnabled = !isEnabled;
                    runToTrigger.gameObject.SetActive(isEnabled);
                }
            } else {
                if (Seltalio.data.Hero.inventory.relic == null ||
                    controller.skeletonId != Seltalio.data.Hero.inventory.relic.skeletonId) {
                    isEnabled = !isEnabled;
                    runToTrigger.gameObject.SetActive(isEnabled);
                }
            }
        } else {
            updateDelay -= Time.deltaTime;
        }
    }
}
