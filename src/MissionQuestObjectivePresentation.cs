/*
 * Marks mission objectives on the map with the mission quest icon sprite.
 */
using System;
using Seltalio.UI;

[Serializable]
public class MissionQuestObjectivePresentation : ObjectivePresentation
{
  public override SpriteID GetSpriteForQuestType()
  {
    return SpriteID.HighResAtlas_icon_map_quest_mission;
  }
}
