/*
 * Wraps one quest objective as a mission: its title, location, first reward and loot all come from
 * that objective. Clone deep-copies a template through binary serialization. Init then fixes the
 * copy's zone, picks a random region by difficulty or tribe, and randomizes destructible types and
 * dungeon tribes. missionDifficulty is not serialized, so a clone starts at None and needs it set
 * before Init reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

[Serializable]
public class Mission : Quest
{
  public enum Difficulty
  {
    None,
    Easy,
    Hard,
    Epic
  }

  public Mission(QuestObjectiveAbs objective) : base(new List<QuestObjectiveAbs> { objective })
  {
  }

  [NonSerialized]
  public Difficulty missionDifficulty;

  public string location
  {
    get
    {
      return objective.objectivePresentation.targetLocation;
    }
  }

  public override string title
  {
    get
    {
      if (_questObjectives.Count > 0)
      {
        return _questObjectives[0].objectivePresentation.GetTitle();
      }

      return string.Empty;
    }
  }

  public QuestObjectiveAbs objective
  {
    get
    {
      return _questObjectives[0];
    }
  }

  public Reward reward
  {
    get
    {
      return objective.rewards[0];
    }
  }

  public List<Loot> loot
  {
    get
    {
      // Each read builds a fresh list but also changes every reward in place, setting the mission
      // celebration title, the objective title as description and the check mark, so the rewards
      // keep those overrides after the call.
      List<Loot> tempLoot = new List<Loot>();
      foreach (var r in objective.rewards)
      {
        tempLoot.Add(new Loot(r, Loot.Importance.Major, Loot.Kind.Generic));
        r.titleOverride = Seltalio.data.strings.Strings.UI.Celebration_Title_Mission;
        r.descriptionOverride = objective.objectivePresentation.GetTitle();
        r.showCheckMark = true;
      }
      return tempLoot;
    }
  }

  /// <summary>
  /// Clone class with serialization
  /// </summary>
  /// <returns></returns>
  public Mission Clone()
  {
    Mission newInstance = null;
    // Round-tripping through a memory stream yields a deep copy: objectives, locations and rewards
    // are new objects, so Init can change the copy without touching the template lists.
    BinaryFormatter bf = new BinaryFormatter();

    using (MemoryStream ms = new MemoryStream())
    {
      bf.Serialize(ms, this);
      ms.Seek(0, SeekOrigin.Begin);
      newInstance = bf.Deserialize(ms) as Mission;
    }

    return newInstance;
  }

  public void Init(Zone.ZoneId zoneId)
  {
    // Anywhere missions and objectives that do not depend on location are left unchanged.
    if (zoneId != Zone.ZoneId.Anywhere && objective.isLocationDependent)
    {
      objective.location.onlyZoneRegionCheck = true;

      // Don't need to set location if this is set to true anyway - we can spawn in-game angywhere
      if (objective.location.allowMissionProgressAnywhere)
      {
        return;
      }

      Zone.ZoneId tempZoneId = zoneId;
      Zone.RegionId regionId;
      Zone zone = GameController.world.FindZone(zoneId);

      // Get region
      if (objective.tribe == EnemyData.Tribe.Any || objective.tribe == EnemyData.Tribe.None)
      {
        // Without a specific tribe, regions are filtered by the mission difficulty and by whether
        // the location is a dungeon; otherwise they are filtered by tribe, and one region is
        // picked at random.
        regionId = zone.FindRegionsForDifficulty(missionDifficulty.ToEnemyDifficulty(), objective.location is DungeonLocation, true).GetRandomElement().regionId;
      }
      else
      {
        regionId = zone.FindRegionsForTribe(objective.tribe).GetRandomElement().regionId;
      }

      objective.location.zoneId = tempZoneId;
      objective.location.regionId = regionId;

      // If this is a destructible objective. Diffrentiate between debris or graves

      DestructibleObjective destOj = objective as DestructibleObjective;
      if (destOj != null)
      {
        DestructibleQuestEventArgs destructibleEv = destOj.questEventArgs[0] as DestructibleQuestEventArgs;

        // Corpse destructibles keep their type; any other type is replaced by one random type for
        // the zone, written to every event arg so all targets match.
        if (destructibleEv != null && destructibleEv.destructible.type != Destructible.DestructibleType.Corpse)
        {
          // The destructible type is set to a random type based on the zone
          List<Destructible.DestructibleType> dTypes = Zone.GetDestructibleTypes(zoneId);
          if (dTypes != null)
          {
            Destructible.DestructibleType destType = dTypes.GetRandomElement();

            foreach (var quest in destOj.questEventArgs)
            {
              DestructibleQuestEventArgs dQuest = quest as DestructibleQuestEventArgs;
              dQuest.destructible.type = destType;
            }
          }
        }
      }

      // Set a Dungeon's objective tribe from its location, if it is set to Any
      DungeonObjective dungeonObj = objective as DungeonObjective;
      if (dungeonObj != null && dungeonObj.tribe == EnemyData.Tribe.Any)
      {
        EnemyData.Tribe locationTribe = World.GetTribeFromLocation(dungeonObj.location);

        // When the location yields no specific tribe, one is drawn at random from every tribe
        // except Any and None.
        if (locationTribe == EnemyData.Tribe.Any)
        {
          List<EnemyData.Tribe> tempTribes = new List<EnemyData.Tribe>((EnemyData.Tribe[])Enum.GetValues(typeof(EnemyData.Tribe)));
          tempTribes.Remove(EnemyData.Tribe.Any);
          tempTribes.Remove(EnemyData.Tribe.None);

          ((DungeonQuestEventArgs)dungeonObj.questEventArgs[0]).tribe = tempTribes.GetRandomElement();
        }
        else
        {
          ((DungeonQuestEventArgs)dungeonObj.questEventArgs[0]).tribe = locationTribe;
        }
      }
    }
  }

  public virtual bool IsAvailable()
  {
    return objective.IsObjectiveAvailable();
  }

  public override string ToString()
  {
    return title;
  }
}
