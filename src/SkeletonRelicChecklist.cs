/*
 * Watches several skeleton relic lists each frame and fires one trigger whenever their combined
 * completion changes. The combined value is the AND of every list's isCompleted, so the trigger
 * fires both on becoming complete and on ceasing to be.
 */
using UnityEngine;

public class SkeletonRelicChecklist : MonoBehaviour
{
    public SkeletonRelicList[] skeletons;
    public bool allCompleted = false;
    public DorteVan.Trigger2 onAllCompletedTrigger;

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(this.transform.position, "../Editor Default Resources/skeletonChecklistIcon.tga");

        if (onAllCompletedTrigger != null)
        {
            Debug.DrawLine(transform.position, onAllCompletedTrigger.transform.position, Color.cyan);
        }
    }

    void Update()
    {
        bool everyCompleted = true;
        for (int i = 0; i < skeletons.Length; i++)
        {
            // Reading isCompleted can itself fire that list's own trigger.
            everyCompleted = everyCompleted & skeletons[i].isCompleted;
        }

        if (everyCompleted != allCompleted)
        {
            allCompleted = everyCompleted;
            OnCompleteTrigger();
        }

    }

    public void OnCompleteTrigger()
    {
        if (onAllCompletedTrigger != null)
            onAllCompletedTrigger.ExecuteTrigger();
    }
}
