/*
 * Tracks the relic items placed on one skeleton. IncrItemsPlaced marks the next unplaced item and
 * shows its renderer, then refreshes isComplete through the isCompleted getter. That getter fires
 * onCompleteTrigger whenever its computed value differs from the stored flag.
 */
using UnityEngine;

public class SkeletonRelicList : MonoBehaviour
{
    public RelicItem[] relicItems;
    public bool isComplete;
    public DorteVan.Trigger2 onCompleteTrigger;

    [System.Serializable]
    public class RelicItem
    {
        public string name = "item name";
        public bool isPlaced;
        public Renderer enableRenderer;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(this.transform.position, "../Editor Default Resources/skeletonIcon.tga");
    }

    /// <summary>
    /// Each call places at most one item, in array order; once every item is placed it does
    /// nothing.
    /// </summary>
    public void IncrItemsPlaced()
    {
        for (int i = 0; i < relicItems.Length; i++)
        {
            if (!relicItems[i].isPlaced)
            {
                relicItems[i].isPlaced = true;

                if (relicItems[i].enableRenderer != null)
                {
                    relicItems[i].enableRenderer.enabled = true;
                }
                isComplete = isCompleted;
                break;
            }
        }
    }

    public bool isCompleted
    {
        get
        {
            bool completed = true;
            for (int i = 0; i < relicItems.Length; i++)
            {
                // completed takes each item's isPlaced in turn, so after the loop it holds the
                // last item's value; with no items it stays true.
                completed = relicItems[i].isPlaced;
            }
            if(isComplete != completed)
            {
                isComplete = completed;
                OnCompleteTrigger();
            }
            return isComplete;
        }
    }

    public void OnCompleteTrigger()
    {
        if (onCompleteTrigger != null)
            onCompleteTrigger.ExecuteTrigger();
    }
}
