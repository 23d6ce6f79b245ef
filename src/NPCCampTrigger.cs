/*
 * Each frame measures the distance from camp.npc to this object and tells the camp when the NPC
 * crosses radius, reporting only changes, as tracked in npcInCamp. A distance exactly equal to
 * radius matches neither branch and keeps the current state; IsInCamp also calls CheckIfInCamp
 * directly.
 */
using UnityEngine;

public class NPCCampTrigger : MonoBehaviour
{
    public NPCCampNodes camp;
    public bool npcInCamp = false;
    public float radius = 1f;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        CheckIfInCamp();
    }

    public void CheckIfInCamp()
    {
        if (camp.npc != null)
        {
            var toNpc = camp.npc.transform.position - transform.position;
            
            if (toNpc.sqrMagnitude < radius * radius)
            {
                if (!npcInCamp)
                {
                    camp.NPCHasEntered();
                    npcInCamp = true;
                }
            }
            else if ((camp.npc.transform.position - transform.position).sqrMagnitude > radius*radius && npcInCamp)
            {
                camp.NPCHasLeft();
                npcInCamp = false;
            }
        }
    }
}
