/* LootManager.cs

   Description:
   Utility class for generating, rewarding and distributing loot to the player.
   This class has all helpers necessary for doling out loot to the player. They are
   categorized as major and minor bonuses. Major bonuses involve the fullscreen celebration
   display, while minor bonuses simply fly over the current game UI or just transparently award
   the items in question.
 */

using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Seltalio.UI;
using Seltalio.Common.Extensions;
using System.Linq;
using Seltalio.Common.Enums;
using Seltalio.Common.Utility;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.data.StatisticsDataPoints;

#pragma warning disable 1591

namespace Seltalio.data
{
    /// <summary>
    /// Turns loot tables and game events into rewards, hands them to listeners for display and
    /// applies them to the hero. Each Loot entry point builds a list from a table, adds earn-rate
    /// statistics and passes the list to ProcessLootItems. ProcessLootItems drops empty rewards,
    /// splits the rest into celebrated and quick-loot groups, and raises onCelebrateLoot or onLoot
    /// with continuation callbacks that chain the finish actions. Loot and actions given to
    /// QueueLoot are held in instance lists until the next LootItems or LootEnemy call drains them
    /// into that batch. Rewards are committed to inventory, experience, shards, potions and
    /// features right after the listeners have been notified, while Collect commits with no
    /// presentation at all.
    /// </summary>
    public class LootManager
    {
        /// <summary>
        /// When true, GenerateLevelUpLoot sums every uncollected level's reward into a single
        /// reward instead of making one per level. It is static, so it affects every instance.
        /// </summary>
        public static bool debugCollectBigLevelUpPackage = false;

        #region Events

        /// <summary>
        /// Raised with the quick-loot items and a continuation Action; the minor finish chain goes
        /// on only when a subscriber invokes that Action.
        /// </summary>
        public event Action<Action, List<Loot>> onLoot;
        /// <summary>
        /// Raised for celebrated items with, in order, the post-fade-in callback, the pre-fade-out
        /// callback and the finish continuation that leads into the quick-loot stage. Queued
        /// actions and finish actions run only when a handler calls these.
        /// </summary>
        public event Action<Action, Action, Action, List<Loot>> onCelebrateLoot;
        /// <summary>
        /// Raised by Collect after the rewards have been committed, with the same list.
        /// </summary>
        public event Action<List<Loot>> onCollect;

        #endregion

        #region Public API

        /// <summary>
        /// Presents and commits a list, first appending anything queued by QueueLoot. The list is
        /// changed in place: queued items are added, experience entries may be merged and
        /// zero-amount rewards are removed. finishAction runs after the quick-loot stage, and no
        /// combat finish action is passed from here.
        /// </summary>
        public void LootItems(List<Loot> lootItems, Action finishAction = null, Action majorLootPostFadeInAction = null, Action majorLootPreFadeOutAction = null)
        {
            DrainQueuedLoot(lootItems);
            ProcessLootItems(lootItems, majorLootPostFadeInAction, majorLootPreFadeOutAction, null, finishAction);
        }

        /// <summary>
        /// Generates loot from the chest's quality table, adds each material amount to the matching
        /// chest earn-rate statistic, then presents the list through LootItems.
        /// </summary>
        public void LootChest(Chest chest, Action finishAction = null, Action majorLootPostFadeInAction = null, Action majorLootPreFadeOutAction = null)
        {
            // stat
            List<Loot> generatedChestLoot = GenerateChestLoot(chest);
            // Tallies come only from the generated list, so loot drained from the queue later in
            // LootItems is not counted here. Material types other than the four listed are not
            // counted.
            foreach (Loot loot in generatedChestLoot)
            {
                MaterialReward materialReward = loot.reward as MaterialReward;
                if (materialReward != null)
                {
                    switch (materialReward.materialType)
                    {
                        case MaterialReward.MaterialType.Titanite:
                            Statistics.EarnRate.stat_Titanite_Chest += materialReward.amount;
                            break;
                        case MaterialReward.MaterialType.BlackIron:
                            Statistics.EarnRate.stat_BlackIron_Chest += materialReward.amount;
                            break;
                        case MaterialReward.MaterialType.DragonScale:
                            Statistics.EarnRate.stat_DragonScale_Chest += materialReward.amount;
                            break;
                        case MaterialReward.MaterialType.Experience:
                            Statistics.EarnRate.stat_XP_Chest += materialReward.amount;
                            break;
                    }
                }
            }

            // loot
            LootItems(generatedChestLoot, finishAction, majorLootPostFadeInAction, majorLootPreFadeOutAction);
        }

        /// <summary>
        /// Generates the level-up rewards, adds their hard currency to the level-up statistic and
        /// presents them through the hero's loot manager with no finish or fade callbacks.
        /// </summary>
        public void LootLevelUp()
        {
            // stat
            List<Loot> generatedChestLoot = GenerateLevelUpLoot();
            foreach (Loot loot in generatedChestLoot)
            {
                MaterialReward materialReward = loot.reward as MaterialReward;
                if (materialReward != null)
                {
                    switch (materialReward.materialType)
                    {
                        case MaterialReward.MaterialType.HardCurrency:
                            Statistics.EarnRate.stat_HardCurrency_Levelup += materialReward.amount;
                            break;
                    }
                }
            }

            // loot
            Hero.lootManager.LootItems(generatedChestLoot);
            // Runs as soon as LootItems returns, whether or not the celebration callbacks have
            // fired yet.
            Hero.LevelUpRewardCollected();
        }

        /// <summary>
        /// Generates loot for a destructible, counts the destructible, adds material amounts to the
        /// destructible statistics, positions health orbs and presents the list through LootItems.
        /// </summary>
        public void LootDestructible(Destructible destructible, Action finishAction = null, Action majorLootPostFadeInAction = null, Action majorLootPreFadeOutAction = null)
        {
            // stat
            List<Loot> generatedDestructibleLoot = GenerateDestructibleLoot(destructible);
            // The counter grows on every call, including calls where the generator returns an
            // empty list for tutorial or healer destructibles or for a failed drop roll.
            Statistics.EarnRate.stat_countDestructible++;
            foreach (Loot loot in generatedDestructibleLoot)
            {
                MaterialReward materialReward = loot.reward as MaterialReward;
                if (materialReward != null)
                {
                    switch (materialReward.materialType)
                    {
                        case MaterialReward.MaterialType.Titanite:
                            Statistics.EarnRate.stat_Titanite_Destructible += materialReward.amount;
                            break;
                        case MaterialReward.MaterialType.BlackIron:
                            Statistics.EarnRate.stat_BlackIron_Destructible += materialReward.amount;
                            break;
                        case MaterialReward.MaterialType.DragonScale:
                            Statistics.EarnRate.stat_DragonScale_Destructible += materialReward.amount;
                            break;
                    }
                }

                // Health rewards get the destructible object's world position, so their orbs spawn
                // from it.
                HealthReward health = loot.reward as HealthReward;
                if (health != null)
                {
                    health.SetPositionToSpawnOrbs(destructible.destructibleGo.transform.position);
                }
            }

            // loot
            LootItems(generatedDestructibleLoot, finishAction, majorLootPostFadeInAction, majorLootPreFadeOutAction);
        }

        /// <summary>
        /// A nonlootable enemy yields nothing, and both finish actions run at once with the combat
        /// action first. Otherwise the generated loot is added to the battle-loot statistics, the
        /// given experience loot is appended, queued loot is drained and the batch is processed.
        /// combatFinishAction runs after the celebration stage and minorLootFinishAction after the
        /// quick-loot stage.
        /// </summary>
        public void LootEnemy(Enemy enemy, Loot xp, Action combatFinishAction = null, Action minorLootFinishAction = null, Action majorLootPostFadeInAction = null, Action majorLootPreFadeOutAction = null)
        {
            if (enemy.nonlootable)
            {
                combatFinishAction.SafeInvoke();
                minorLootFinishAction.SafeInvoke();
            }
            else
            {
                List<Loot> generatedEnemyLootItems = GenerateEnemyLoot(enemy);
                // stat
                foreach (Loot loot in generatedEnemyLootItems)
                {
                    MaterialReward materialReward = loot.reward as MaterialReward;
                    if (materialReward != null)
                    {
                        switch (materialReward.materialType)
                        {
                            case MaterialReward.MaterialType.Titanite:
                                Statistics.EarnRate.stat_Titanite_BattleLoot += materialReward.amount;
                                break;
                            case MaterialReward.MaterialType.BlackIron:
                                Statistics.EarnRate.stat_BlackIron_BattleLoot += materialReward.amount;
                                break;
                            case MaterialReward.MaterialType.DragonScale:
                                Statistics.EarnRate.stat_DragonScale_BattleLoot += materialReward.amount;
                                break;
                            case MaterialReward.MaterialType.Experience:
                                Statistics.EarnRate.stat_XP_BattleLoot += materialReward.amount;
                                break;
                        }
                    }
                }

                // The separate experience Loot is added only when its amount is not zero, and it
                // is not counted in the battle-loot statistics above. It is appended before
                // draining, so when loot is queued MergeXPLoot folds it together with queued
                // experience.
                if (xp.reward.amount != 0)
                    generatedEnemyLootItems.Add(xp);

                DrainQueuedLoot(generatedEnemyLootItems);
                ProcessLootItems(generatedEnemyLootItems, majorLootPostFadeInAction, majorLootPreFadeOutAction, combatFinishAction, minorLootFinishAction);
            }
        }

        public void LootRift(Rift rift, Action finishAction = null, Action majorLootPostFadeInAction = null, Action majorLootPreFadeOutAction = null)
        {
            LootItems(GenerateRiftLoot(), finishAction, majorLootPostFadeInAction, majorLootPreFadeOutAction);
        }

        /// <summary>
        /// Queues the loot to later be dealt out with the next LootItems().
        /// </summary>
        public void QueueLoot(List<Loot> queuedLoot, Action combatFinishAction = null, Action majorLootPostFadeInAction = null, Action majorLootPreFadeOutAction = null)
        {
            // Queued loot stays until LootItems or LootEnemy drains it. Null actions are not
            // stored. Combat finish actions run after the celebration stage of the next processed
            // batch. Fade actions run with that batch's celebration, or right away if it has none.
            _queuedLoot.AddRange(queuedLoot);
            if (combatFinishAction != null)
                _queuedCombatFinishActions.Add(combatFinishAction);
            if (majorLootPostFadeInAction != null)
                _queuedMajorLootPostFadeInActions.Add(majorLootPostFadeInAction);
            if (majorLootPreFadeOutAction != null)
                _queuedMajorLootPreFadeOutActions.Add(majorLootPreFadeOutAction);
        }

        /// <summary>
        /// Distributes the passed in loot to the player without any of the lootManager stuff attached to it.
        /// <seealso cref="Hero.NewMaterialQuestEvent"/>
        /// </summary>
        public void Collect(List<Loot> lootItems, MaterialQuestEventArgs.MaterialQuestEventActionSource source = MaterialQuestEventArgs.MaterialQuestEventActionSource.Any)
        {
            // Commit comes before the event, so subscribers see the hero already updated. The list
            // is not filtered, so zero-amount rewards are committed and passed along as well.
            CommitLoot(lootItems, source);
            NotifyCollect(lootItems);
        }

        public void Collect(List<Reward> rewardItems)
        {
            // Each reward is wrapped with the single-argument Loot constructor, and the default
            // quest-event source is used.
            List<Loot> loot = new List<Loot>(rewardItems.Count);
            foreach (var reward in rewardItems) loot.Add(new Loot(reward));
            Collect(loot);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The three Notify methods only forward to their events through SafeInvoke, keeping the
        /// argument order of each event signature.
        /// </summary>
        private void NotifyCelebrateLoot(Action majorLootPostFadeInAction, Action majorLootPreFadeOutAction, Action finishAction, List<Loot> lootItems)
        {
            onCelebrateLoot.SafeInvoke(majorLootPostFadeInAction, majorLootPreFadeOutAction, finishAction, lootItems);
        }

        private void NotifyLoot(Action finishAction, List<Loot> lootItems)
        {
            onLoot.SafeInvoke(finishAction, lootItems);
        }

        private void NotifyCollect(List<Loot> lootItems)
        {
            onCollect.SafeInvoke(lootItems);
        }

        /// <summary>
        /// Filters, classifies, presents and commits one batch. majorFinishAction runs after the
        /// celebration, or straight away when there is none. minorFinishAction runs after quick
        /// loot.
        /// </summary>
        private void ProcessLootItems(List<Loot> lootItems, Action majorLootPostFadeInAction, Action majorLootPreFadeOutAction, Action majorFinishAction, Action minorFinishAction)
        {
            // Removing zero amounts first keeps empty rewards out of both display groups and out
            // of the commit pass.
            FilterEmptyItems(lootItems);

            List<Loot> minorItems = new List<Loot>(lootItems.Count);
            List<Loot> majorItems = new List<Loot>(lootItems.Count);
            // Major items are celebrated only when isCelebrated is set. Otherwise, like minor
            // items, they go to quick loot, or they contribute their post-loot action. Items that
            // match none of these flags are still committed but are not shown.
            foreach (Loot loot in lootItems)
            {
                if (IsMajorImportance(loot))
                {
                    if (loot.reward.isCelebrated)
                        majorItems.Add(loot);
                    else if (loot.reward.isShownInQuickLoot)
                        minorItems.Add(loot);
                    else if (loot.reward.shouldFirePostLootAction)
                        minorFinishAction += loot.reward.GetPostLootAction();
                }
                else
                {
                    if (loot.reward.isShownInQuickLoot)
                        minorItems.Add(loot);
                    else if (loot.reward.shouldFirePostLootAction)
                        minorFinishAction += loot.reward.GetPostLootAction();
                }
            }

            if (majorItems.Count > 0)
            {
                // Copying the queued actions and clearing the queue here binds them to this batch,
                // so actions queued while the celebration plays wait for the next batch. The
                // caller's own action is added last, so queued actions run before it.
                List<Action> postFadeInActions = new List<Action>(_queuedMajorLootPostFadeInActions);
                _queuedMajorLootPostFadeInActions.Clear();
                postFadeInActions.Add(majorLootPostFadeInAction);
                Action postFadeInAction = delegate { foreach (Action action in postFadeInActions) action.SafeInvoke(); };
                List<Action> preFadeOutActions = new List<Action>(_queuedMajorLootPreFadeOutActions);
                _queuedMajorLootPreFadeOutActions.Clear();
                preFadeOutActions.Add(majorLootPreFadeOutAction);
                Action preFadeOutAction = delegate { foreach (Action action in preFadeOutActions) action.SafeInvoke(); };

                // The finish continuation captures minorItems and minorFinishAction, so quick loot
                // is shown only after the celebration handler calls it.
                NotifyCelebrateLoot(postFadeInAction, preFadeOutAction, delegate { HandlePostMajorLoot(majorFinishAction, minorItems, minorFinishAction); }, majorItems);
            }
            else
            {
                // With no celebration the fade callbacks still run, synchronously and in the same
                // order as on the celebrated path: queued post-fade-in actions, the caller's
                // post-fade-in action, queued pre-fade-out actions, the caller's pre-fade-out
                // action, then the finish handling.
                foreach (Action action in _queuedMajorLootPostFadeInActions) action.SafeInvoke();
                _queuedMajorLootPostFadeInActions.Clear();
                majorLootPostFadeInAction.SafeInvoke();
                foreach (Action action in _queuedMajorLootPreFadeOutActions) action.SafeInvoke();
                _queuedMajorLootPreFadeOutActions.Clear();
                majorLootPreFadeOutAction.SafeInvoke();
                HandlePostMajorLoot(majorFinishAction, minorItems, minorFinishAction);
            }

            // commit all Feature (game feature) rewards first
            List<Loot> lootItemsMajorTitlesOnTop = new List<Loot>();
            foreach (Loot loot in lootItems)
            {
                GameFeatureReward featureReward = loot.reward as GameFeatureReward;
                if (featureReward != null)
                {
                    lootItemsMajorTitlesOnTop.Add(loot);
                }
            }

            // Feature rewards are committed before the full pass, which then walks every item in
            // list order. Any feature that this batch unlocks is therefore in place before the
            // material grants that check unlock state.
            CommitLoot(lootItemsMajorTitlesOnTop);

            // commit rest of loot in order
            CommitLoot(lootItems);
        }

        /// <summary>
        /// Iterates backward so RemoveAt does not shift items not yet visited. Example: amounts [0,
        /// 5, 0] remove index 2 and then index 0, leaving [5].
        /// </summary>
        private void FilterEmptyItems(List<Loot> lootItems)
        {
            for (int i = lootItems.Count - 1; i >= 0; --i)
            {
                if (lootItems[i].reward.amount == 0)
                    lootItems.RemoveAt(i);
            }
        }

        /// <summary>
        /// Runs after the celebration, or directly when there is none. Queued combat finish actions
        /// run first and are cleared so they run only once, then this batch's major finish action
        /// runs. After that comes quick loot, or, when there are no quick-loot items, the minor
        /// finish action right away.
        /// </summary>
        private void HandlePostMajorLoot(Action majorFinishAction, List<Loot> minorItems, Action minorFinishAction)
        {
            foreach (Action action in _queuedCombatFinishActions)
                action.SafeInvoke();
            _queuedCombatFinishActions.Clear();
            majorFinishAction.SafeInvoke();

            if (minorItems.Count > 0)
                NotifyLoot(delegate { HandlePostMinorLoot(minorFinishAction); }, minorItems);
            else
                HandlePostMinorLoot(minorFinishAction);
        }

        private void HandlePostMinorLoot(Action minorFinishAction)
        {
            minorFinishAction.SafeInvoke();
        }

        /// <summary>
        /// Loot counts as major when it is flagged Major or when its material reward belongs to a
        /// feature that FeatureUnlockSystem reports as highlighted. A null or empty featureID
        /// leaves the flag as it is, and non-material rewards rely on the flag alone.
        /// </summary>
        private bool IsMajorImportance(Loot loot)
        {
            bool isMajorImportance = loot.importance == Loot.Importance.Major;
            MaterialReward materialReward = loot.reward as MaterialReward;
            if (materialReward != null)
            {
                string featureId = materialReward.featureID;
                if (!string.IsNullOrEmpty(featureId))
                {
                    if (FeatureUnlockSystem.IsGameFeatureHighlighted(featureId))
                        isMajorImportance = true;
                }
            }
            return isMajorImportance;
        }

        /// <summary>
        /// Applies each reward to hero state by reward type. A null or empty list returns with no
        /// side effects. Several grants are gated on feature unlock state, and a grant whose
        /// feature is locked is dropped rather than kept.
        /// </summary>
        private void CommitLoot(List<Loot> lootItems, MaterialQuestEventArgs.MaterialQuestEventActionSource source = MaterialQuestEventArgs.MaterialQuestEventActionSource.Any)
        {
            if (lootItems == null || lootItems.Count < 1)
                return;

            foreach (Loot loot in lootItems)
            {
                // Set for each item before its grant, so the inventory carries the caller's source
                // while that item is applied. Collect can pass a specific source, while batch
                // processing uses Any.
                Hero.inventory.lastMaterialQuestEventActionSource = source;

                // check if we have a MaterialReward attached to a new GameFeatureReward -> if so -> "use" feature
                MaterialReward materialReward = loot.reward as MaterialReward;
                // A material tied to a feature that is both highlighted and unlocked marks that
                // feature used through UseFeature. This happens before the grant itself.
                if (materialReward != null && !string.IsNullOrEmpty(materialReward.featureID))
                {
                    if (FeatureUnlockSystem.IsGameFeatureHighlighted(materialReward.featureID))
                    {
                        if (FeatureUnlockSystem.IsGameFeatureUnlocked(materialReward.featureID))
                        {
                            FeatureUnlockSystem.UseFeature(materialReward.featureID);
                        }
                    }
                }

                switch (loot.reward.rewardType)
                {
                    case RewardType.BlackIron:
                        // Each of these amounts reaches the inventory only when the feature id
                        // checked here is unlocked; otherwise the reward leaves the hero
                        // unchanged.
                        if (FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65"))
                            Hero.inventory.blackIron += loot.reward.amount;
                        break;
                    case RewardType.DragonScale:
                        if (FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f"))
                            Hero.inventory.dragonScales += loot.reward.amount;
                        break;
                    case RewardType.Experience:
                        // Experience skips the feature checks and goes through
                        // Hero.GainExperience.
                        Hero.GainExperience(loot.reward.amount);
                        break;
                    case RewardType.Relic:
                        RelicReward relicReward = loot.reward as RelicReward;
                        if (relicReward != null)
                        {
                            // A relic reward replaces the hero's current relic with a new one
                            // built from the skeleton id and piece. The relic's display name is
                            // then copied into the survey settings.
                            Hero.inventory.relic = new Relic(relicReward.relicSkeletonId, relicReward.relicPiece);
                        }
                        SurveyManager.instance.surveySettings.deliveredRelicName = Hero.inventory.relic.displayName;
                        break;
                    case RewardType.HardCurrency:
                        if (FeatureUnlockSystem.IsGameFeatureUnlocked("36cceeb7-b199-44d8-88a2-369d71ae8118"))
                            Hero.inventory.hardCurrency += loot.reward.amount;
                        break;
                    case RewardType.Titanite:
                        if (FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e"))
                            Hero.inventory.titanite += loot.reward.amount;
                        break;
                    case RewardType.Shard:
                        ShardReward shardReward = loot.reward as ShardReward;
                        if (shardReward != null)
                            Hero.shardManager.Add(new Shard(shardReward.shardKind, shardReward.shardLevel, 0));
                        break;
                    case RewardType.ShardOre:
                        ShardOreReward shardOreReward = loot.reward as ShardOreReward;
                        if (shardOreReward != null)
                            Hero.shardManager.Add(shardOreReward.shard);
                        break;
                    case RewardType.PotionBottle:
                        // Marks up to amount empty or brewing potions as full; full, locked and
                        // disabled potions are left as they are.
                        List<Potion> unfinishedPotions = Hero.potionManager.potions.Where(potion => potion.state == Potion.PotionState.Empty || potion.state == Potion.PotionState.Brewing).ToList();
                        // Example: amount 3 with two unfinished potions fills both, and amount 1
                        // fills only the first one in potionManager order.
                        for (int i = 0; i < loot.reward.amount && i < unfinishedPotions.Count; ++i)
                            unfinishedPotions[i].state = Potion.PotionState.Full;
                        break;
                    case RewardType.RelicKey:
                        // noop
                        break;
                    case RewardType.Feature:
                        var gameFeatureReward = loot.reward as GameFeatureReward;
                        if (gameFeatureReward != null)
                        {
                            // The feature reward carries the target state: an unlocked flag
                            // unlocks the id, and otherwise the id is locked.
                            if (gameFeatureReward.gameFeature.unlocked)
                                FeatureUnlockSystem.UnlockFeature(gameFeatureReward.gameFeature.id);
                            else
                                FeatureUnlockSystem.LockFeature(gameFeatureReward.gameFeature.id);
                        }
                        break;

                    #region Functionally Equivalent API Calls

                    // Health and XpBoost are accepted without changing hero state here, which
                    // keeps them out of the error log below.
                    case RewardType.Health:
                        break;
                    case RewardType.XpBoost:
                        break;

                    #endregion
                    default:
                        // Unknown reward types are logged and skipped, and the loop goes on with
                        // the next item.
                        Log.Error("Looting {0} is not implemented.".Populate(loot.reward.rewardType));
                        break;
                }
            }
        }

        /// <summary>
        /// Moves queued loot into the given list and empties the queue, so each queued item is
        /// presented once. Experience entries are merged only when something was queued.
        /// </summary>
        private void DrainQueuedLoot(List<Loot> lootItems)
        {
            if (_queuedLoot.Count > 0)
            {
                lootItems.AddRange(_queuedLoot);
                _queuedLoot.Clear();
                MergeXPLoot(lootItems);
            }
        }

        /// <summary>
        /// Collapses all experience rewards into one placed where the first one was, marked Major
        /// if any of them was Major. Example: [Gold, XP 5 Minor, Shard, XP 3 Major] becomes [Gold,
        /// XP 8 Major, Shard]. Iterating backward keeps the final saved index valid, since no
        /// removal happens before it.
        /// </summary>
        private void MergeXPLoot(List<Loot> lootItems)
        {
            int xp = 0;
            int mergeIndex = -1;
            bool isMajorImportance = false;
            for (int i = lootItems.Count - 1; i >= 0; --i)
            {
                Loot loot = lootItems[i];
                if (loot.reward.rewardType == RewardType.Experience)
                {
                    xp += loot.reward.amount;
                    mergeIndex = i;
                    if (loot.importance == Loot.Importance.Major)
                        isMajorImportance = true;

                    lootItems.RemoveAt(i);
                }
            }
            if (mergeIndex > -1)
                lootItems.Insert(mergeIndex, new Loot(MaterialReward.Experience(xp), isMajorImportance ? Loot.Importance.Major : Loot.Importance.Minor));
        }

        #endregion

        #region Static API

        /// <summary>
        /// Rolls five daily reward lists, keyed 0 to 4, from the daily1 to daily5 tables. A
        /// variance override of 0 is not below zero, so GenerateRewards applies Variance(0) instead
        /// of the global variance. Unlike GenerateLoot, no drop-chance roll is made.
        /// </summary>
        public static Dictionary<int, List<Reward>> GenerateDailyRewards()
        {
            Dictionary<int, List<Reward>> allRewards = new Dictionary<int, List<Reward>>();
            allRewards.Add(0, GenerateRewards(LootData.dataSource.daily1, 0.0f, 0.0f));
            allRewards.Add(1, GenerateRewards(LootData.dataSource.daily2, 0.0f, 0.0f));
            allRewards.Add(2, GenerateRewards(LootData.dataSource.daily3, 0.0f, 0.0f));
            allRewards.Add(3, GenerateRewards(LootData.dataSource.daily4, 0.0f, 0.0f));
            allRewards.Add(4, GenerateRewards(LootData.dataSource.daily5, 0.0f, 0.0f));
            return allRewards;
        }

        /// <summary>
        /// Builds one Major LevelUpBonus hard-currency reward per uncollected level, titled with
        /// that level. If level is at or below lastCollectedLevel, the loops do not run and the
        /// list is empty.
        /// </summary>
        public static List<Loot> GenerateLevelUpLoot()
        {
            List<Loot> loot = new List<Loot>();

            // Debug path: folds every uncollected level into one celebrated reward titled with the
            // current level: it sums levels lastCollected+1 through level. Example: lastCollected
            // 3, level 6 sums the rewards for levels 4, 5 and 6.
            if (debugCollectBigLevelUpPackage)
            {
                int sum = 0;
                for (int i = 1; i <= Hero.level - Hero.lastCollectedLevel; i++)
                {
                    sum += RewardData.dataSource.GetLevelupGoldReward(Hero.lastCollectedLevel + i);
                }
                MaterialReward mat;

                mat = new MaterialReward(MaterialReward.MaterialType.HardCurrency, sum);
                mat.titleOverride = Strings.UI.Celebration_Title_Levelup.Populate(Hero.level);
                Loot l = new Loot(mat, Loot.Importance.Major, Loot.Kind.LevelUpBonus);
                loot.Add(l);
            }
            else
            {
                // Every reward in this loop uses the amount looked up for the first uncollected
                // level. Example: lastCollected 3 and level 6 give three rewards titled 4, 5 and
                // 6, each with level 4's amount.
                int goldReward = RewardData.dataSource.GetLevelupGoldReward(Hero.lastCollectedLevel + 1);

                for (int i = 0; i < Hero.level - Hero.lastCollectedLevel; i++)
                {
                    MaterialReward mat = new MaterialReward(MaterialReward.MaterialType.HardCurrency, goldReward);
                    mat.titleOverride = Strings.UI.Celebration_Title_Levelup.Populate(Hero.lastCollectedLevel + 1 + i);
                    loot.Add(new Loot(mat, Loot.Importance.Major, Loot.Kind.LevelUpBonus));
                }
            }

            return loot;
        }

        /// <summary>
        /// Picks the loot table from the enemy's type and tribe and scales it by the difficulty
        /// modifier. Daily enemies and enemies with a custom display name drop nothing.
        /// </summary>
        private static List<Loot> GenerateEnemyLoot(Enemy enemy)
        {
            List<Loot> lootItems = new List<Loot>();
            if (enemy.isDaily) return lootItems;
            float difficultyModifier = LootData.GetDifficultyModifier(enemy.difficulty);
            if (enemy.useCustomDisplayName)
                return lootItems;
            switch (enemy.type)
            {
                // Bosses and shard keepers share the keeper tables, and any tribe other than Fury
                // uses the skulk keeper table.
                case EnemyData.EnemyType.DungeonBoss:
                case EnemyData.EnemyType.ShardKeeper:
                    if (enemy.tribe == EnemyData.Tribe.Fury)
                        return LootManager.GenerateLoot(LootData.dataSource.furyKeeper, difficultyModifier);
                    else
                        return LootManager.GenerateLoot(LootData.dataSource.skulkKeeper, difficultyModifier);

                case EnemyData.EnemyType.Blocker:
                    switch (enemy.tribe)
                    {
                        case EnemyData.Tribe.Fury:
                            return LootManager.GenerateLoot(LootData.dataSource.furyBlocker, difficultyModifier);

                        case EnemyData.Tribe.Skulk:
                            return LootManager.GenerateLoot(LootData.dataSource.skulkBlocker, difficultyModifier);

                        case EnemyData.Tribe.Reaver:
                            return LootManager.GenerateLoot(LootData.dataSource.reaverBlocker, difficultyModifier);
                    }
                    // A blocker or wanderer of a tribe not listed falls through to the empty list,
                    // as do other enemy types.
                    break;

                case EnemyData.EnemyType.Wanderer:
                    switch (enemy.tribe)
                    {
                        case EnemyData.Tribe.Fury:
                            return LootManager.GenerateLoot(LootData.dataSource.furyWanderer, difficultyModifier);

                        case EnemyData.Tribe.Skulk:
                            return LootManager.GenerateLoot(LootData.dataSource.skulkWanderer, difficultyModifier);

                        case EnemyData.Tribe.Reaver:
                            return LootManager.GenerateLoot(LootData.dataSource.reaverWanderer, difficultyModifier);
                    }
                    break;
            }
            return lootItems;
        }

        private static List<Loot> GenerateRiftLoot()
        {
            return GenerateLoot(LootData.dataSource.rift);
        }

        private static List<Loot> GenerateChestLoot(Chest chest)
        {
            // Chest quality selects the table, and any quality outside the three cases falls back
            // to the small table.
            switch (chest.quality)
            {
                case ChestQuality.Small:
                    return GenerateLoot(LootData.dataSource.chestSmall);

                case ChestQuality.Medium:
                    return GenerateLoot(LootData.dataSource.chestMedium);

                case ChestQuality.Large:
                    return GenerateLoot(LootData.dataSource.chestLarge);
            }
            return GenerateLoot(LootData.dataSource.chestSmall);
        }

        private static List<Loot> GenerateDestructibleLoot(Destructible destructible)
        {
            // Tutorial and healer destructibles give no loot. Corpses use their own table and
            // everything else uses the general destructible table.
            if (destructible.uniqueID == Destructible.UniqueDestructibleIdentifier.Tutorial || destructible.type == Destructible.DestructibleType.Healer)
                return new List<Loot>();
            return GenerateLoot(destructible.type == Destructible.DestructibleType.Corpse ? LootData.dataSource.corpse : LootData.dataSource.destructible);
        }

        /// <summary>
        /// Generates a loot table for an enemy. Returns an empty list if there's no drop.
        /// </summary>
        private static List<Loot> GenerateLoot(LootData.LootTypeData lootType, float lootModifier = 0.0f)
        {
            List<Loot> lootItems = new List<Loot>();

            // One drop roll gates the whole table, using the dungeon or world chance depending on
            // where the hero is. A failed roll returns the empty list before any reward is
            // generated.
            bool isDrop = Hero.isInsideDungeon ? lootType.dropChanceDungeon.Chance() : lootType.dropChanceWorld.Chance();
            if (!isDrop)
                return lootItems;

            List<Reward> lootRewards = GenerateRewards(lootType, lootModifier);


            // Shard rewards become Major and everything else Minor, so shards can reach the
            // celebration path, subject to each reward's display flags.
            lootItems.AddRange(lootRewards.Select(reward => reward.rewardType == RewardType.Shard ? new Loot(reward, Loot.Importance.Major) : new Loot(reward, Loot.Importance.Minor)));

            return lootItems;
        }

        /// <summary>
        /// Converts a table into rewards. A point budget is computed, one weighted roll picks gold,
        /// health, shards, experience or materials, and the budget is spent in that category.
        /// </summary>
        private static List<Reward> GenerateRewards(LootData.LootTypeData lootType, float lootModifier = 0.0f, float varianceOverride = -1.0f)
        {
            LootData lootData = LootData.dataSource;
            List<Reward> rewardList = new List<Reward>();

            // Determine the point value of the loot.
            float pointBudget = (1.0f + lootData.globalScale * GameController.world.level / 30.0f) * lootType.basePointValue * (1.0f + lootModifier);
            // A negative override, the default, uses the global variance; a zero or positive
            // override replaces it.
            pointBudget = varianceOverride < 0.0f ? pointBudget.Variance(lootData.variance) : pointBudget.Variance(varianceOverride);

            // Determine the type of loot to generate.
            int rewardRoll = lootType.totalWeight.Roll();

            // The thresholds are cumulative. Example: weights gold 10, health 5, shard 20 and xp
            // 15 give 10, 15, 35 and 50. A roll of 12 is health, 40 is experience, and anything
            // from 50 up goes to materials.
            int goldThreshold = lootType.goldWeight;
            int healthThreshold = goldThreshold + lootType.healthDropWeight;
            int shardThreshold = healthThreshold + lootType.shardWeight;
            int xpThreshold = shardThreshold + lootType.xpWeight;

            // A roll in the gold band whose budget is not above the gold point value falls to the
            // next test. With a non-negative health weight that test also passes, so the roll
            // yields health instead.
            if (rewardRoll < goldThreshold && pointBudget > lootData.goldPointValue)
            {
                int totalHardCurrency = (int)(pointBudget / lootData.goldPointValue);
                rewardList.Add(MaterialReward.HardCurrency(totalHardCurrency));
            }
            else if (rewardRoll < healthThreshold)
            {
                // Health heals a fixed share of max life, independent of the point budget.
                float amount = Hero.maxLife * lootData.healingFromDestructiblePercentage;
                rewardList.Add(new HealthReward(amount.RoundToInt()));
            }
            else if (rewardRoll < shardThreshold && FeatureUnlockSystem.IsGameFeatureUnlocked("a1980405-4137-4fe6-8cfd-45dce117ce2e"))
            {
                int amount = (pointBudget / lootData.shardPointValue).RoundToInt();
                rewardList.Add(ShardReward.CreateRandomAllowedKinds(amount));
            }
            else if (rewardRoll < xpThreshold)
            {
                // Experience is five percent of the current level's total, also independent of the
                // budget; a total of 2000 gives 100.
                int amount = (Hero.currentLevelTotalXp * 0.05f).RoundToInt();
                rewardList.Add(MaterialReward.Experience(amount));
            }
            else
            {
                int totalTitanite = 0;
                int totalBlackIron = 0;
                int totalDragonScales = 0;
                int weightSum = 0;
                int threshold_ti = lootType.titaniteWeight;
                int threshold_bi = threshold_ti + lootType.blackIronWeight;
                int threshold_ds = threshold_bi + lootType.dragonScaleWeight;

                // Each pass picks the widest band that the remaining budget and unlocks allow,
                // rolls within it, and turns the whole remaining budget into the chosen material,
                // keeping only the remainder. Example: titanite worth 10, dragon scale worth 100,
                // budget 245 and dragon scale chosen give 2 scales with 45 left, so the next pass
                // can no longer pick dragon scale.
                while (pointBudget > 0.0f)
                {
                    // While this feature id is locked the loop stops at once and no material
                    // rewards are produced.
                    if (!FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e"))
                        break;

                    int threshold;
                    if (pointBudget > lootData.dragonScalePointValue && FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f"))
                        threshold = threshold_ds;
                    else if (pointBudget > lootData.blackIronPointValue && FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65"))
                        threshold = threshold_bi;
                    else
                        threshold = threshold_ti;

                    // A roll below threshold_ti picks titanite, a roll below threshold_bi picks
                    // black iron, and anything else picks dragon scale.
                    rewardRoll = KRandom.Range(0, threshold);

                    if (rewardRoll < threshold_ti)
                    {
                        totalTitanite = (pointBudget / lootData.titanitePointValue).FloorToInt();
                        pointBudget %= lootData.titanitePointValue;
                    }
                    else if (rewardRoll < threshold_bi)
                    {
                        totalBlackIron = (pointBudget / lootData.blackIronPointValue).FloorToInt();
                        pointBudget %= lootData.blackIronPointValue;
                    }
                    else
                    {
                        totalDragonScales = (pointBudget / lootData.dragonScalePointValue).FloorToInt();
                        pointBudget %= lootData.dragonScalePointValue;
                    }

                    // A leftover below one point or below the titanite point value ends the loop.
                    if (pointBudget < 1.0f || pointBudget < lootData.titanitePointValue)
                        pointBudget = 0.0f;

                    // With no titanite weight only black iron or dragon scale can be picked, so a
                    // budget below the black iron value cannot be spent and the loop exits.
                    if (threshold_ti <= 0 && pointBudget < lootData.blackIronPointValue)
                        break;

                    // Failsafe in case we've done something bad and have an infinite loop
                    ++weightSum;
                    if (weightSum > 10000)
                    {
                        UnityEngine.Debug.LogError("Infinite loop in LootManager! Go punch Robin");
                        break;
                    }
                }
                // Each material is added only when its total is positive and its feature ids are
                // unlocked, checked again here after the loop.
                if (totalTitanite > 0 && FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e"))
                    rewardList.Add(MaterialReward.Titanite(totalTitanite));

                if (totalBlackIron > 0 && FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e") && FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65"))
                    rewardList.Add(MaterialReward.BlackIron(totalBlackIron));

                if (totalDragonScales > 0 && FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e") && FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f"))
                    rewardList.Add(MaterialReward.DragonScale(totalDragonScales));
            }

            return rewardList;
        }

        /// <summary>
        /// Maps an amount to a model-size suffix: up to 4 gives "1", 5 to 19 gives "2" and above 19
        /// gives "3". Example: 10 titanite loads the TitaniteLoot2 model.
        /// </summary>
        private static string GetLootModelSuffixForAmount(int amount)
        {
            if (amount <= SMALL_MODEL_MAX_AMOUNT)
                return "1";
            if (amount <= MEDIUM_MODEL_MAX_AMOUNT)
                return "2";
            return "3";
        }

        /// <summary>
        /// Builds the LootModel resource path for the relic piece and loads it with Resources.Load.
        /// The as cast yields null when the asset is missing or is not a GameObject.
        /// </summary>
        public static GameObject GetPrefabForRelic(RelicReward relicReward)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string relicName = string.Empty;

            switch (relicReward.relicPiece)
            {
                case Relic.Piece.Torso:
                    relicName = "RelicKing01LootTorso"; break;
                case Relic.Piece.LeftLeg:
                    relicName = "RelicKing01LootLeg1"; break;
                case Relic.Piece.RightLeg:
                    relicName = "RelicKing01LootLeg2"; break;
                case Relic.Piece.LeftArm:
                    relicName = "RelicKing01LootArm2"; break;
                case Relic.Piece.RightArm:
                    relicName = "RelicKing01LootArm1"; break;
                case Relic.Piece.Weapon:
                    relicName = "RelicKing01LootWeapon"; break;
                case Relic.Piece.Skull:
                    relicName = "RelicKing01LootHead"; break;
            }
            stringBuilder.Append(Resource.GetResourcePath(relicName, Resource.Type.LootModel));
            return Resources.Load(stringBuilder.ToString()) as GameObject;
        }

        public static float GetLootSizeForRelicPiece(Relic.Piece relicPiece)
        {
            switch (relicPiece)
            {
                case Relic.Piece.Torso:
                    return 1.32f;
                case Relic.Piece.LeftLeg:
                case Relic.Piece.RightLeg:
                    return 1.70f;
                case Relic.Piece.LeftArm:
                case Relic.Piece.RightArm:
                    return 1.70f;
                case Relic.Piece.Weapon:
                    return 1.42f;
                case Relic.Piece.Skull:
                    return 1.32f;
                default:
                    return 1.0f;
            }
        }

        /// <summary>
        /// Resolves the display model for a loot item. Relic pieces and relic keys use their
        /// variant, currency and materials use the amount-based suffix, and shards use one model
        /// from the Shard resource type. Reward types without a case add no path.
        /// </summary>
        public static GameObject GetPrefabForLoot(Loot loot)
        {
            StringBuilder stringBuilder = new StringBuilder();
            switch (loot.reward.rewardType)
            {
                case RewardType.Relic:
                    {
                        RelicReward relicReward = loot.reward as RelicReward;
                        string relicName = string.Empty;
                        switch (relicReward.relicPiece)
                        {
                            case Relic.Piece.Torso:
                                relicName = "RelicKing01LootTorso"; break;
                            case Relic.Piece.LeftLeg:
                                relicName = "RelicKing01LootLeg1"; break;
                            case Relic.Piece.RightLeg:
                                relicName = "RelicKing01LootLeg2"; break;
                            case Relic.Piece.LeftArm:
                                relicName = "RelicKing01LootArm2"; break;
                            case Relic.Piece.RightArm:
                                relicName = "RelicKing01LootArm1"; break;
                            case Relic.Piece.Weapon:
                                relicName = "RelicKing01LootWeapon"; break;
                            case Relic.Piece.Skull:
                                relicName = "RelicKing01LootHead"; break;
                        }
                        stringBuilder.Append(Resource.GetResourcePath(relicName, Resource.Type.LootModel));
                        break;
                    }
                case RewardType.BlackIron:
                    {
                        string modelName = "BlackIronLoot" + GetLootModelSuffixForAmount(loot.reward.amount);
                        stringBuilder.Append(Resource.GetResourcePath(modelName, Resource.Type.LootModel));
                        break;
                    }
                case RewardType.DragonScale:
                    {
                        string modelName = "DragonScaleLoot" + GetLootModelSuffixForAmount(loot.reward.amount);
                        stringBuilder.Append(Resource.GetResourcePath(modelName, Resource.Type.LootModel));
                        break;
                    }
                case RewardType.Titanite:
                    {
                        string modelName = "TitaniteLoot" + GetLootModelSuffixForAmount(loot.reward.amount);
                        stringBuilder.Append(Resource.GetResourcePath(modelName, Resource.Type.LootModel));
                        break;
                    }
                case RewardType.HardCurrency:
                    {
                        string modelName = "HardCurrencyLoot" + GetLootModelSuffixForAmount(loot.reward.amount);
                        stringBuilder.Append(Resource.GetResourcePath(modelName, Resource.Type.LootModel));
                        break;
                    }
                case RewardType.Shard:
                    stringBuilder.Append(Resource.GetResourcePath("ShardModel", Resource.Type.Shard));
                    break;

                case RewardType.RelicKey:
                    RelicKeyReward relickeyReward = loot.reward as RelicKeyReward;
                    // Relic keys pick one of three models by key order; an order outside the three
                    // cases adds no path.
                    switch (relickeyReward.relicKeyOrder)
                    {
                        case RelicKeyReward.RelicKeyOrder.First:
                            stringBuilder.Append(Resource.GetResourcePath("relic_key01", Resource.Type.LootModel));
                            break;
                        case RelicKeyReward.RelicKeyOrder.Second:
                            stringBuilder.Append(Resource.GetResourcePath("relic_key02", Resource.Type.LootModel));
                            break;
                        case RelicKeyReward.RelicKeyOrder.Third:
                            stringBuilder.Append(Resource.GetResourcePath("relic_key03", Resource.Type.LootModel));
                            break;
                    }
                    break;
            }
            return Resources.Load(stringBuilder.ToString()) as GameObject;
        }

        #endregion

        /// <summary>
        /// Amount limits for the model suffix; int amounts are converted implicitly and compared
        /// against these float constants.
        /// </summary>
        private const float SMALL_MODEL_MAX_AMOUNT = 4.0f;
        private const float MEDIUM_MODEL_MAX_AMOUNT = 19.0f;

        /// <summary>
        /// Pending loot from QueueLoot. These instance lists are shared by all entry points and
        /// emptied by the next batch that consumes them.
        /// </summary>
        private List<Loot> _queuedLoot = new List<Loot>();
        /// <summary>
        /// Combat finish actions, run and cleared in HandlePostMajorLoot.
        /// </summary>
        private List<Action> _queuedCombatFinishActions = new List<Action>();
        /// <summary>
        /// Fade actions, run and cleared in ProcessLootItems, either wrapped into the celebration
        /// callbacks or invoked at once.
        /// </summary>
        private List<Action> _queuedMajorLootPostFadeInActions = new List<Action>();
        private List<Action> _queuedMajorLootPreFadeOutActions = new List<Action>();
    }
}

#pragma warning restore 1591
