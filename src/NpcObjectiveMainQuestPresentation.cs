/*
 * Adds nothing; NPC objectives use the inherited presentation unchanged.
 */
using System;
using Seltalio.data;

[Serializable]
public class NpcObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
}
