/*
 * Chooses the art shown for a main-quest objective. The background comes from the objective's
 * location, the foreground is none unless a subclass overrides it, and the quest-type sprite is
 * always the relic map icon. The icon is picked from the objective's type, an unlocked feature and
 * its rewards. Dungeon locations are resolved through the zone's dungeon entrances, and locations
 * marked Anywhere fall back to the hero's current dungeon or zone.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;

[Serializable]
public class MainQuestObjectivePresentation : ObjectivePresentation
{
  /// <summary>
  /// OptionalField lets binary deserialization accept data saved without this field instead of
  /// failing.
  /// </summary>
  [OptionalField]
  public bool useCustomNPCDialog;
  
  /// <summary>
  /// Id of text to set in the bridge popup.
  /// </summary>
  [OptionalField]
  public string bridgeTextKey = string.Empty;

  /// <summary>
  /// String Id for NPC dialog
  /// </summary>
  [OptionalField]
  public string npcDialogKey = string.Empty;

  public MainQuestObjectivePresentation() : base() {}

  public virtual SpriteID GetBackgroundImage()
  {
    return GetBackgroundImageForLocation(questObjective.location);
  }

  public virtual SpriteID GetForegroundImage()
  {
    return SpriteID.None;
  }

  private SpriteID GetBackgroundImageForLocation(Location loc)
  {
    Zone.ZoneId zoneId = loc.zoneId;
    DungeonLocation dungeonLocation = loc as DungeonLocation;

    if (dungeonLocation != null)
    {
      // Entrances are looked up from the main quest's current objective event data, not from this
      // presentation's own objective; the first match supplies the sprite.
      List<DungeonEntrance> ents = GameController.world.zones[zoneId].dungeonSpawnManager.GetEntrancesForQuestEventArgs(Hero.questManager.mainQuest.currentObjective.questEventArgs);

      if (ents.Count > 0)
      {
        return ents[0].GetLocationSprite();
      }
      else
      {
        return Dungeon.GetQuestBackground(DungeonData.DungeonTheme.Lava);
      }
      
    }
    // Anywhere is resolved at call time: inside a dungeon the current dungeon's theme decides,
    // otherwise the current zone's id replaces Anywhere for the switch below.
    if (loc.zoneId == Zone.ZoneId.Anywhere)
    {
      if (Hero.isInsideDungeon)
      {
        return Dungeon.GetQuestBackground(GameController.world.currentZone.currentDungeon.theme);
      }
      else
      {
        zoneId = GameController.world.currentZone.zoneId;
      }
    }

    switch (zoneId)
    {
      case Zone.ZoneId.Mountain1:
        return SpriteID.MainQuest_mountain_background;
      case Zone.ZoneId.Forest1:
        return SpriteID.MainQuest_forest_background;
      case Zone.ZoneId.InnerSanctum:
        return SpriteID.MainQuest_tower_background;
      case Zone.ZoneId.OuterSanctum:
        return SpriteID.MainQuest_sanctum_background;
    }

    // Zones without a case above, including ones Anywhere resolves to, get this fallback sprite.
    return SpriteID.HighResAtlas_button_shop_locked;
  }

  public override SpriteID GetSpriteForQuestType()
  {
    return SpriteID.HighResAtlas_icon_map_quest_relic;
  }

  /// <summary>
  /// Delegate for different styles of mainquest presentation like above map and on-map for NPC
  /// </summary>
  /// <returns></returns>
  public SpriteID GetIcon()
  {
    // Get correct icon
    if (questObjective is RelicObjective)
    {
      // Branches are checked in order and the first match wins, so a relic objective that also
      // carries relic rewards still gets the tower icon.
      return SpriteID.HighResAtlas_mainquest_icon_tower;
    }
    else if (questObjective.UnlocksFeature("ccbf3736-59b2-432c-88da-bf5477834094"))
    {
      return SpriteID.HighResAtlas_mainquest_icon_nemesis;
    }
    else if(questObjective.ContainsReward<RelicReward>())
    {
      return SpriteID.HighResAtlas_mainquest_icon_relic;
    }
    else if(questObjective.ContainsReward<RelicKeyReward>())
    {
      return SpriteID.HighResAtlas_mainquest_icon_key;
    }
    else
    {
      return SpriteID.HighResAtlas_mainquest_icon_objective;
    }
  }
}
