/*
 * NPC objective located by its first configured event args. For a Talk objective in the
 * InnerSanctum zone, it also shows an arrow on the NPC returned by NPCData.GetNpc.
 */
using System;
using Seltalio.data;

[Serializable]
public class NPCObjective : QuestObjective<NPCQuestEventArgs>
{
    public Zone.AreaType areaType;

    public override Location location
	{
		get { return ((NPCQuestEventArgs) _questEventArgs[0]).location; }
	}

    public override EnemyData.Tribe tribe { get { return EnemyData.Tribe.None; } }

	public override bool queuedLoot
	{
		get { return false; }
	}

    public override void MakeObjectiveTargetsAvailable()
    {
        base.MakeObjectiveTargetsAvailable();

        if (((NPCQuestEventArgs)_questEventArgs[0]).npcQuestEventAction == NPCQuestEventArgs.NPCQuestEventAction.Talk && GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum)
        {
            NpcController acachraNpcController = NPCData.GetNpc().GetComponent<NpcController>();

            // The arrow is skipped when that object has no NpcController component.
            if (acachraNpcController != null)
            {
                acachraNpcController.ShowArrow(true);
            }
        }
    }
}
