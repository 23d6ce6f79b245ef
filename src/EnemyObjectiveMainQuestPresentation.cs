/*
 * Chooses the sprite and translated title for enemy objectives from the EnemyQuestEventArgs in the
 * first event args entry. Kill titles depend on whether the enemy's location is a dungeon, whether
 * a RelicReward is offered, and whether the enemy has a unique identifier. Parry and attack
 * actions reuse tutorial strings. Progress text is inherited unchanged.
 */
using System;
using System.Linq;
using Seltalio.data;
using Seltalio.UI;
using Seltalio.data.strings;

[Serializable]
public class EnemyObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override SpriteID GetForegroundImage()
    {
        // An empty questEventArgs list throws here, since there is no count check.
        EnemyQuestEventArgs rewardEventArgs = (EnemyQuestEventArgs)questObjective.questEventArgs[0];

        // Nemesis is checked before shard keeper, so a nemesis shard keeper still gets the nemesis
        // sprite.
        if (rewardEventArgs.enemy.isNemesis)
        {
            return SpriteID.MainQuest_fightNemesis_corrupted;
        }
        // For shard keepers the tribe picks the boss sprite; tribes other than Fury and Skulk get
        // the single-demon sprite.
        if (rewardEventArgs.enemy.type == EnemyData.EnemyType.ShardKeeper)
        {
            if (rewardEventArgs.enemy.tribe == EnemyData.Tribe.Fury)
            {
                return SpriteID.MainQuest_fury_boss;
            }
            if (rewardEventArgs.enemy.tribe == EnemyData.Tribe.Skulk)
            {
                return SpriteID.MainQuest_skulk_boss;
            }
            
            return SpriteID.MainQuest_fightDemon;
        }

        // For ordinary enemies a target of 1 shows a single demon and any other count shows a
        // group.
        return questObjective.targetCount == 1 ? SpriteID.MainQuest_fightDemon : SpriteID.MainQuest_fightDemons;
    }

    protected override string GetComputedTitle()
    {
        // Small is only a default for enemies whose location is not a DungeonLocation; it feeds
        // the unique-in-dungeon dungeon name.
        DungeonData.DungeonSize dungeonSize = DungeonData.DungeonSize.Small;
        
        if (questObjective.questEventArgs.Count > 0)
        {
            EnemyQuestEventArgs args = (EnemyQuestEventArgs)questObjective.questEventArgs[0];

            if (args.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Kill)
            {
                DungeonLocation dungeon = args.enemy.location as DungeonLocation;
                if (dungeon != null)
                {
                    dungeonSize = dungeon.dungeonSize;
                }
                
                // areaType is only ever set to Zone or Dungeon, so the Anywhere case below is not
                // reached from this method.
                Zone.AreaType areaType = Zone.AreaType.Zone;
                if (args.enemy.location is DungeonLocation)
                {
                    areaType = Zone.AreaType.Dungeon;
                }
                
                // Relic titles use eventFireCount as the count, not targetCount.
                if (questObjective.rewards.OfType<RelicReward>().Any())
                {
                    switch (areaType)
                    {
                        case Zone.AreaType.Anywhere:
                            return Translate(StringKeys.QuestObjective.CombatObjective_RelicBoss,
                                args.enemy.corruptionState,
                                             args.eventFireCount);
                        case Zone.AreaType.Zone:
                            return Translate(StringKeys.QuestObjective.CombatObjective_RelicBoss,
                                             args.enemy.corruptionState,
                                             args.eventFireCount);
                        case Zone.AreaType.Dungeon:
                        {
                            // dungeon is non-null whenever areaType is Dungeon because both come
                            // from the same location, so the break is not reached in practice.
                            if (dungeon != null)
                            {
                            return Translate(StringKeys.QuestObjective.CombatObjectiveDungeon_RelicBoss,
                                             args.enemy.corruptionState,
                                             args.eventFireCount,
                                             DungeonData.GetDisplayNameForDungeonSize(dungeon.dungeonSize));
                        }
                        break;
                        }
                    }
                }

                // Non-unique enemies get a name from GetQuestName that depends on targetCount, so
                // a target of 3 can select a plural form.
                if (args.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NotSet)
                {
                    // "Defeat {targetCount} {Demons|Shards}"
                    return Translate(StringKeys.QuestObjective.DefeatObjective_DefeatDemon,
                                     args.enemy.corruptionState,
                                     questObjective.targetCount,
                                     EnemyData.GetQuestName(args.enemy.tribe, args.enemy.type, questObjective.targetCount));
                }

                switch (areaType)
                {
                    // Unique enemies in a dungeon also name the dungeon, using the enemy's tribe
                    // and dungeonSize.
                    case Zone.AreaType.Dungeon:
                        // "Defeat {Wicca|...|Volatile Demon} in Crypt (Large)"
                        return Translate(StringKeys.QuestObjective.DefeatObjective_DefeatUniqueInDungeon, 
                                         args.enemy.corruptionState, 
                            questObjective.targetCount, 
                            EnemyData.GetEnemyName(args.enemy.uniqueID, EnemyData.Tribe.Any, EnemyData.EnemyType.Any),
                            DungeonData.GetDisplayNameForTribe(args.enemy.tribe, dungeonSize, 1));
                    default:
                        // "Defeat {Wicca|...|Volatile Demon}"
                        return Translate(StringKeys.QuestObjective.DefeatObjective_DefeatUnique, 
                                         args.enemy.corruptionState, 
                                         questObjective.targetCount, 
                                         EnemyData.GetEnemyName(args.enemy.uniqueID, EnemyData.Tribe.Any, EnemyData.EnemyType.Any));
                }


            }
            else if (args.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Parry)
            {
                // Parry objectives use the tutorial Block string and attack objectives use the
                // tutorial Attack string.
                return Translate(StringKeys.Tutorial.Block, args.enemy.corruptionState, questObjective.targetCount);
            }
            else if (args.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Attack)
            {
                return Translate(StringKeys.Tutorial.Attack, args.enemy.corruptionState, questObjective.targetCount);
            }
        }

        // Reached when there are no event args, or for an action other than Kill, Parry or Attack.
        return "UNKNOWN TITLE";
    }
    #endregion
}
