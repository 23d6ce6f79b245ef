/*
 * Tracks the player's main quest line, and owns the mission and daily quest managers that it
 * creates once during construction. Objective completions are turned into loot, notifications and
 * cutscenes. The active main quest lives on the player profile, and _mainQuestIndex mirrors its
 * position in QuestData.mainQuests, so the two must be updated together whenever the quest is
 * replaced or cleared. ActivateMainQuest clones a template quest and subscribes to its completion
 * and progress events. HandleObjectiveCompletion then builds loot with ProcessObjectiveLoot and
 * branches into FinishAct1, FinishRelicObjective or FinishObjective, each handing the loot to the
 * loot manager with a callback that later advances the quest. The daily quest members are thin
 * pass-throughs to DailyQuestManager.
 */
using System;
using System.Collections.Generic;

using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;

using UnityEngine;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.Controllers {

/// <summary>
/// Holds no quest data of its own beyond the index, because the quest object is read and written
/// through Hero.playerProfile.
/// </summary>
public class QuestManager {

    public MissionManager missionManager;
    private DailyQuestManager _dailyQuestManager;
    /// <summary>
    /// A value of -1 means no position in the main quest list. From -1, NextMainQuestExists
    /// compares -1 against the last index, so ActivateNextMainQuest moves to index 0, the first
    /// main quest.
    /// </summary>
    private int _mainQuestIndex = -1;

    /// <summary>
    /// TEventArgs is contravariant, so a handler written for QuestEventArgs can be used where a
    /// handler for a derived argument type is expected.
    /// </summary>
    public delegate void QuestEventHandler<in TEventArgs>(TEventArgs e) where TEventArgs : QuestEventArgs;

    /// <summary>
    /// Restores main quest state from the saved profile, then creates the mission and daily
    /// managers.
    /// </summary>
    public QuestManager()
    {
        if (HasMainQuest())
        {
            // Only the quest itself is saved, so the index is rebuilt by finding the template with
            // the same questId.
            _mainQuestIndex = QuestData.mainQuests.IndexOf(QuestData.FindMainQuest(mainQuest.questId));
            // A saved quest can be complete but still stored as active; this branch recovers from
            // that state.
            if(mainQuest.isComplete)
            {
                if( NextMainQuestExists())
                {
                    Log.Error("The current main quest is complete but still active. Granting the last objective's rewards and activating next main quest.");
                    // The last objective's rewards are granted here, because the completion
                    // handler that would normally grant them never ran for this quest.
                    Hero.lootManager.Collect(mainQuest.questObjectives[mainQuest.questObjectives.Count - 1].rewards);
                    ActivateNextMainQuest();
                }
                else
                {
                    // With no later main quest, a completed saved quest is cleared, and the index
                    // is reset to keep the two in step.
                    mainQuest = null;
                    _mainQuestIndex = -1;
                }
            }
            else
            {
                // Reactivating reattaches the completion and progress handlers, which are not part
                // of the saved profile.
                ActivateMainQuest(mainQuest);
            }
        }
        else if (FeatureUnlockSystem.IsGameFeatureUnlocked("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7"))
        {
            // With no saved quest, the first main quest starts only once this feature id is
            // unlocked; index -1 becomes 0.
            ActivateNextMainQuest();
        }

        // Both init methods create their manager only when the field is still null.
        InitMissionManager();
        InitDailyManager();
    }

    public event Action OnActivateMainQuest;
    public event Action<QuestObjectiveAbs> OnQuestObjectiveCompleted;
    public event Action<QuestObjectiveAbs> OnQuestObjectiveProgress;
    public event Action<DailyQuestManager.State> OnDailyQuestStateChange; // State change event fired during normal runtime (and not when the DailyQuestManager is initializing)
    /// <summary>
    /// Static, so quest conditions can subscribe without holding a QuestManager instance.
    /// </summary>
    public static event QuestEventHandler<QuestEventArgs> OnQuestEventFire;

    /// <summary>
    /// Fires a quest event, which can optionally contain information or do something. If the quest objective/condition requires an event to occur
    /// or carry information, this method will notify the condition that the event just happened.
    /// </summary>
    /// <param name="questEventArgs"></param>
    public static void FireQuestEvent(QuestEventArgs questEventArgs)
    {
        // Copying the event into a local prevents a null dereference if the last handler
        // unsubscribes between the null check and the call.
        var OnQuestEventFire = QuestManager.OnQuestEventFire;
        
        if(OnQuestEventFire != null) {
            OnQuestEventFire(questEventArgs);
        }
    }

    public void Unload() {
        if (HasMainQuest()) {
            mainQuest.Deactivate();
        }
        missionManager.Unload();
        _dailyQuestManager.Unload();
    }

    /// <summary>
    /// Backed by the player profile, so assigning null clears the saved main quest as well.
    /// </summary>
    public MainQuest mainQuest {
        get { return Seltalio.data.Hero.playerProfile.mainQuest; }
        set { Seltalio.data.Hero.playerProfile.mainQuest = value; }
    }

    /// <summary>
    /// Null if there are no more Main Quests
    /// </summary>
    public MainQuest nextMainQuest {
        get {
            // Needs both a current quest and a following entry; it reads the template list, not
            // the live quest.
            if(HasMainQuest() && NextMainQuestExists()) {
                return QuestData.GetMainQuest(_mainQuestIndex + 1);
            }
            return null;
        }
    }

    /// <summary>
    /// Null if there are no previous Main Quests
    /// </summary>
    public MainQuest previousMainQuest {
        get {
            // Only checks the index, so it can return a template even while mainQuest is null.
            if( PreviousMainQuestExists() ) {
                return QuestData.GetMainQuest(_mainQuestIndex - 1);
            }
            return null;
        }
    }

    /// <summary>
    /// Increments the index before activating. When there is no next quest, it returns false and
    /// leaves the index unchanged.
    /// </summary>
    public bool ActivateNextMainQuest() {
        //if the next main quest exists, switcho to it
        if(NextMainQuestExists()) {
            ++_mainQuestIndex;
            ActivateMainQuest(QuestData.GetMainQuest(_mainQuestIndex));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets main quest specifically; used during debug to jump to specific quests
    /// </summary>
    /// <param name="quest"></param>
    public void SetMainQuest(MainQuest quest) {
        // Activates first, then recomputes the index from the questId, so that later
        // NextMainQuestExists checks start from the new position.
        ActivateMainQuest(quest);
        _mainQuestIndex = QuestData.mainQuests.IndexOf(QuestData.FindMainQuest(quest.questId));
    }

    /// <summary>
    /// Accepts a Quest, but the clone is cast to MainQuest, so passing any other quest type throws
    /// InvalidCastException.
    /// </summary>
    public void ActivateMainQuest(Quest newMainQuest)
    {
        // Unsubscribing the outgoing quest stops its events from reaching this manager after it is
        // replaced.
        if(mainQuest != null) {
            mainQuest.Deactivate();
            mainQuest.questObjectiveCompleted -= HandleObjectiveCompletion;
            mainQuest.questObjectiveProgressed -= HandleQuestObjectiveProgressed;
        }

        // The clone, not the template passed in, becomes the live quest stored on the profile.
        mainQuest = (MainQuest)ObjectCopier.Clone(newMainQuest);
        mainQuest.questType = newMainQuest.questType;
        mainQuest.questObjectiveCompleted += HandleObjectiveCompletion;
        mainQuest.questObjectiveProgressed += HandleQuestObjectiveProgressed;

        mainQuest.Activate();

        // Listeners are notified only after the new quest has been activated.
        OnActivateMainQuest.SafeInvoke();
    }

    private void HandleQuestObjectiveProgressed(QuestObjectiveAbs obj) {
        OnQuestObjectiveProgress.SafeInvoke(obj);
    }

    /// <summary>
    /// Builds the subtitle as the objective title followed by its progress text, if any, and
    /// announces it with the objective's target location. For example, a title "Find the gate" with
    /// progress "0/3" gives "Find the gate 0/3".
    /// </summary>
    private void SetupObjective(QuestObjectiveAbs objective) {
        string title = objective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
        string subTitle = objective.objectivePresentation.GetTitle();
        if(!string.IsNullOrEmpty(title)) {
            subTitle = subTitle + " " + title;
        }

        AnnounceObjective(subTitle, objective.objectivePresentation.targetLocation);

        //Make sure solo objectives are marked available
        GameEventManager.FireGameEvent(GameEventType.MainQuestProgress);

        //make main quest targets available when the hero finishes cutscenes and loot sequences, etc.
        objective.MakeObjectiveTargetsAvailable();
    }

    /// <summary>
    /// Announces the new main quest or a spot reminder of the current main quest
    /// </summary>
    /// <param name="isReminder"></param>
    public void AnnounceMainQuest(bool isReminder = false) {
        // Does nothing when there is no main quest.
        if( mainQuest != null ) {
            //get the new main quest info for the notification
            string title = Strings.UI.Notification_MainQuest_NewQuest;
            string subTitle = mainQuest.title;

            //get the current objective info for the reminder notification
            if( isReminder == true) {
                title = Strings.MainQuest.ObjectiveReminder_Title;
                // For reminders, the title and progress text are joined with a space even when the
                // progress text is empty.
                subTitle = mainQuest.currentObjective.objectivePresentation.GetTitle() + " " + mainQuest.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
            }

            //create the notification
            UIController.instance.CreateMainQuestNotification(null, title, subTitle, null, isReminder);
        }
    }

    /// <summary>
    /// The first argument becomes the notification title and the second its subtitle.
    /// </summary>
    private void AnnounceObjective(string subTitle, string subTitle2) {

        UIController.instance.CreateMainQuestNotification(null, subTitle, subTitle2, string.Empty, false);

    }

    private void ShowBridgeText(QuestObjectiveAbs objective) {
        // Precondition: the objective's presentation must be a MainQuestObjectivePresentation,
        // because the result of the as-cast is dereferenced without a null check.
        MainQuestObjectivePresentation bridgeTextObjective = objective.objectivePresentation as MainQuestObjectivePresentation;
        if(!string.IsNullOrEmpty(bridgeTextObjective.bridgeTextKey)) {
            UIController.instance.CreateBridgeTextNotification(StringDB.Translate(bridgeTextObjective.bridgeTextKey));
        }
    }

    private bool NextMainQuestExists() {
        // For example, with 5 main quests, index 3 gives 3 < 4, which is true, and index 4 gives
        // false. Once the feature id that HandleObjectiveCompletion routes to FinishAct1 is
        // unlocked, no next quest exists at any index.
        return _mainQuestIndex < QuestData.mainQuestCount - 1 && !FeatureUnlockSystem.IsGameFeatureUnlocked("ccbf3736-59b2-432c-88da-bf5477834094");
    }

    private bool PreviousMainQuestExists() {
        return _mainQuestIndex > 0;
    }

    public bool HasMainQuest() {
        return mainQuest != null;
    }

    /// <summary>
    /// Clears the profile's quest but leaves _mainQuestIndex unchanged. FinishAct1 uses it as a
    /// queued loot callback.
    /// </summary>
    public void ClaimMainQuest()
    {
        mainQuest = null;
    }

    /// <summary>
    /// Returns number of colleted relic keys or total number of owned relic keys (depending on the parameter)
    /// </summary>
    /// <param name="collectedKeysOnly"></param>
    public int GetRelicKeyCount(bool collectedKeysOnly) {

        int keyCount = 0;

        if(HasMainQuest()) {
            
            //Find the current chapter and quest
            Chapter chapter = QuestData.FindMainQuestChapter(mainQuest);
            // Looks the quest up in the chapter's template list by questId, so the index refers to
            // template order.
            Quest quest = chapter.quests.Find(chapterQuest => chapterQuest.questId == mainQuest.questId);
            int questIndex = chapter.quests.IndexOf(quest);

            //Find the previous relic objective
            int startQuestIndex = -1;
            // Walks backward from the quest before the current one. startQuestIndex stays -1 when
            // no earlier quest has a RelicObjective, so counting then starts at the chapter's
            // first quest.
            for(int i=questIndex-1; i >=0; --i) {
                foreach(QuestObjectiveAbs objective in chapter.quests[i].questObjectives) {
                    if( objective is RelicObjective) {
                        startQuestIndex = i;
                        break;
                    }
                }
                if( startQuestIndex > -1)
                {
                    break;
                }
            }
            
            // Quests strictly between the start and the current quest are all treated as
            // collected. For example, with a relic in quest 1 and the current quest at 4, quests 2
            // and 3 are counted, plus the completed objectives of quest 4.
            if( collectedKeysOnly == true) {

                //count the keys
                for(int i = startQuestIndex + 1; i < questIndex ; ++i)
                {
                    foreach(QuestObjectiveAbs objective in chapter.quests[i].questObjectives)
                    {
                        if(objective.ContainsReward<RelicKeyReward>() == false)  continue;
                        ++keyCount;
                    }
                }

                // Within the current quest, the live objectives are used, so only completed ones
                // count.
                foreach(var objective in mainQuest.questObjectives)
                {
                    if(objective.complete == false)         continue;
                    if(objective.ContainsReward<RelicKeyReward>() == false)    continue;
                    ++keyCount;
                }

            } else {

                //Find the last relic objective so that we know where to stop
                int endQuestIndex = -1;
                // Scans forward from the quest after the start, including the current quest, and
                // stops at the first RelicObjective. Key objectives listed before it in the same
                // quest are counted; those after it are not. Completion is ignored in this scan.
                for(int i= startQuestIndex + 1; i < chapter.quests.Count; ++i) {
                    foreach(QuestObjectiveAbs objective in chapter.quests[i].questObjectives)
                    {
                        if( objective is RelicObjective)
                        {
                            endQuestIndex = i;
                            break;
                        }
                        if(objective.ContainsReward<RelicKeyReward>() == false) continue;
                        ++keyCount;
                    }
                    if( endQuestIndex > -1)
                    {
                        break;
                    }
                }
            }
        }

        return keyCount;
    }

    // Called when an objective is completed - NOT when an entire quest is completed
    private void HandleObjectiveCompletion(QuestObjectiveAbs currentObjective)
    {
        // Listeners hear about the completion before any loot or quest advancement happens.
        OnQuestObjectiveCompleted.SafeInvoke(currentObjective);

        // ProcessObjectiveLoot also changes display fields, and for relic objectives the amounts,
        // on the objective's reward objects.
        var lootItems = ProcessObjectiveLoot(currentObjective);

        // The feature-unlock check comes first, so an objective that unlocks that feature takes
        // the Act 1 path even if it is also a RelicObjective.
        if (mainQuest.questType == QuestType.MainQuest)
        {
            //ending act 1 (completed first quest)
            if(currentObjective.UnlocksFeature("ccbf3736-59b2-432c-88da-bf5477834094"))
            {
                FinishAct1(currentObjective, lootItems);
            }
            else if(currentObjective is RelicObjective)
            {
                FinishRelicObjective(currentObjective as RelicObjective, lootItems);
            } 
            else
            {
                FinishObjective(currentObjective, lootItems);
            }
        }
        //When objective is complete, switch to the next quest to celebrate a new max level
        else if (mainQuest.questType == QuestType.LevelCapQuest && ActivateNextMainQuest())
        {
            AnnounceMainQuest();
            GameEventManager.FireGameEvent(GameEventType.MainQuestProgress);
            mainQuest.currentObjective.MakeObjectiveTargetsAvailable();
        }

        //Save the progress
        Hero.AutosaveProfile();
    }

    /// <summary>
    /// Each reward becomes one Major, Generic Loot item, in reward order.
    /// </summary>
    private List<Loot> ProcessObjectiveLoot(QuestObjectiveAbs questObjectiveAbs) {
        var lootItems = new List<Loot> ();

        foreach (var reward in questObjectiveAbs.rewards) {
            // Refers to the same object as reward, so the overrides set below through it or
            // through the typed casts change the reward object itself.
            var abstractReward = reward;
            if (reward is RelicKeyReward) {
                // Hack for markers
                abstractReward.titleOverride = Strings.UI.Celebration_Title_RelicKey;
                abstractReward.descriptionOverride = questObjectiveAbs.objectivePresentation.GetTitle();
                abstractReward.contentOverride = abstractReward.displayName;
                abstractReward.showCheckMark = true;
            } else if (reward is MaterialReward) {
                var materialReward = (reward as MaterialReward);

                // Adds the reward amount to the quest earn-rate statistic for its material;
                // material types not listed add to no statistic.
                switch (materialReward.materialType) {
                case MaterialReward.MaterialType.Titanite:
                    StatisticsDataPoints.Statistics.EarnRate.stat_Titanite_Quest += materialReward.amount;
                    break;
                case MaterialReward.MaterialType.BlackIron:
                    StatisticsDataPoints.Statistics.EarnRate.stat_BlackIron_Quest += materialReward.amount;
                    break;
                case MaterialReward.MaterialType.DragonScale:
                    StatisticsDataPoints.Statistics.EarnRate.stat_DragonScale_Quest += materialReward.amount;
                    break;
                case MaterialReward.MaterialType.HardCurrency:
                    StatisticsDataPoints.Statistics.EarnRate.stat_HardCurrency_Quest += materialReward.amount;
                    break;
                case MaterialReward.MaterialType.Experience:
                    StatisticsDataPoints.Statistics.EarnRate.stat_XP_Quest += materialReward.amount;
                    break;
                }

                // The gold amount is replaced after the statistic has been recorded, so the
                // statistic keeps the reward's original amount.
                if (mainQuest.currentObjective is RelicObjective) {
                    materialReward.titleOverride = Strings.UI.Celebration_Title_RelicReturned;
                    materialReward.descriptionOverride = mainQuest.title;
                    materialReward.showCheckMark = true;

                    var relicObjective = ((mainQuest.currentObjective as RelicObjective));
                    // Relies on the relic objective's first event argument being
                    // RelicQuestEventArgs; a skull piece marks the reward as a boss reward.
                    var relicArgs = relicObjective.questEventArgs[0] as RelicQuestEventArgs;
                    var isBoss = (relicArgs.relic.piece == Relic.Piece.Skull);
                    materialReward.amount = RewardData.dataSource.GetRelicGoldReward(mainQuest.chapter, isBoss);
                }
            } else if (reward is RelicReward) {
                var relicReward = (reward as RelicReward);
                var relicSkeletonId = relicReward.relicSkeletonId;
                var guardian = GuardianData.datasource.Find(relicSkeletonId);

                var relicNumber = 0;
                if (guardian != null) {
                    // Counts the piece being earned along with those already owned, so a guardian
                    // holding 2 pieces shows 3. It stays 0 when no guardian matches.
                    relicNumber = guardian.skeletonPieces.Count + 1;
                }

                relicReward.contentOverride = Strings.UI.Celebration_Info_Relic.Populate(
                    relicNumber
                );

                relicReward.descriptionOverride = questObjectiveAbs.objectivePresentation.GetTitle();
                // The reward is marked as in a chest when the forward count from
                // GetRelicKeyCount(false) finds any key objective.
                relicReward.isInChest = GetRelicKeyCount(false) > 0;
            }
            else if(reward is ShardReward)
            {
                var shardReward = (ShardReward)reward;
                FeatureUnlockSystem.UnlockFeature("421e832a-c622-4a22-ad26-5055bf920271");//Shards

                // Each kind also unlocks one group feature and one kind-specific feature; shard
                // kinds not listed unlock only the general shard feature.
                switch(shardReward.shardKind)
                {
                    case Shard.Kind.Life:
                        FeatureUnlockSystem.UnlockFeature("dc2c3f71-9b30-4010-8745-ea2066666f78"); //Awakening and awakening type 1
                        FeatureUnlockSystem.UnlockFeature("a1980405-4137-4fe6-8cfd-45dce117ce2e");//Awakening type 1 - Life
                        break;
                    case Shard.Kind.Might:
                        FeatureUnlockSystem.UnlockFeature("dc2c3f71-9b30-4010-8745-ea2066666f78"); //Awakening and awakening type 1
                        FeatureUnlockSystem.UnlockFeature("572955b7-4136-42dd-9f36-28afc2add228");//Awakening type 1 - Might
                        break;
                    case Shard.Kind.Stamina:
                        FeatureUnlockSystem.UnlockFeature("596be992-4206-415d-96ac-d2132099da9b"); //Ascension and ascension type 1
                        FeatureUnlockSystem.UnlockFeature("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec");//Ascension type 1 - Stamina
                        break;
                    case Shard.Kind.Rage:
                        FeatureUnlockSystem.UnlockFeature("596be992-4206-415d-96ac-d2132099da9b"); //Ascension and ascension type 1
                        FeatureUnlockSystem.UnlockFeature("f8275916-c796-4b0d-92a2-f762bea414a3");//Ascension type 1 - Rage
                        break;
                    case Shard.Kind.Wisdom:
                        FeatureUnlockSystem.UnlockFeature("a9e892b4-2411-44ec-a8ae-c7fa803891db"); //Elevation and Elevation type 1
                        FeatureUnlockSystem.UnlockFeature("d162bf90-9268-472d-8b27-054f6685da26");//Elevation type 1 - Wisdom
                        break;
                    case Shard.Kind.Chaos:
                        FeatureUnlockSystem.UnlockFeature("a9e892b4-2411-44ec-a8ae-c7fa803891db"); //Elevation and Elevation type 1
                        FeatureUnlockSystem.UnlockFeature("27362cd5-4638-4715-b4ec-adc25b81011e");//Elevation type 1 - Chaos
                        break;
                }
            }

            var loot = new Loot(abstractReward, Loot.Importance.Major, Loot.Kind.Generic);
            lootItems.Add(loot);
        }
        return lootItems;
    }

	/// <summary>
	/// Returns the first throne controller in a SkeletonRoom region with the given id whose
	/// skeleton controller is loaded and whose skeletonId equals the hero's held relic. Returns
	/// null when none matches. Regions with that id that are not SkeletonRoom are skipped.
	/// </summary>
	SkeletonThroneController GetThroneController(Zone.RegionId roomRegionId) {
		foreach(var region in GameController.world.currentZone.regions) {
			if(region.regionId == roomRegionId) {
				var room = region as SkeletonRoom;
				if(room == null) continue;
				foreach(var controller in room.skeletonThroneControllers) {
					//NOTE: this happens, probably because scene hasn't loaded the controller anchor yet.
					if(controller.skeletonController == null)
						continue;
					
					if(!controller.skeletonId.Equals(Hero.inventory.relic.skeletonId))
						continue;

					return controller;
				}
			}
		}
		return null;
	}

    /// <summary>
    /// Completes an ordinary main quest objective: hands its loot to the loot manager, then
    /// announces what comes next from the callback.
    /// </summary>
    private void FinishObjective(QuestObjectiveAbs currentObjective, List<Loot> lootItems) {

        //The main quest will automatically increment its own objective but we need to also do things that happen right after each individual cutscene
        var currentObjectiveIndex = mainQuest.questObjectives.IndexOf(currentObjective);
        // The next objective is captured now, while the loot is presented, rather than inside the
        // callback.
        var nextObjectiveIndex = currentObjectiveIndex + 1;
        var nextObjective = (nextObjectiveIndex < mainQuest.questObjectives.Count) ? mainQuest.questObjectives[nextObjectiveIndex] : null;
        
        // Runs after the loot presentation finishes: shows bridge text, refreshes solo objectives,
        // then moves on.
        Action onPauseFinish = () =>
        {
            ShowBridgeText(currentObjective);

            //Make sure solo objectives are marked available
            GameEventManager.FireGameEvent(GameEventType.MainQuestProgress);

            // The last objective of a quest moves to the next main quest and sets up its current
            // objective; when no next quest exists, nothing is announced.
            if(nextObjective == null)
            {
                if (ActivateNextMainQuest()){
                    SetupObjective(mainQuest.currentObjective);
                }                    
            }
            else
            {

                string title = nextObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title);
                string subtitle = nextObjective.objectivePresentation.GetTitle();
                if(!string.IsNullOrEmpty(title)) {
                    subtitle = subtitle + " " + title;
                }
                string subtitle2 = nextObjective.objectivePresentation.targetLocation;
                // The announcement is skipped when both the title and the progress text are empty.
                if(!string.IsNullOrEmpty(subtitle)) {
                    AnnounceObjective(subtitle, subtitle2);
                }
            }
        };

        // Queued loot and immediate loot both receive the same completion callback.
        if(currentObjective.queuedLoot == true) {
            Hero.lootManager.QueueLoot(lootItems, onPauseFinish);
        } else {
            Hero.lootManager.LootItems(lootItems, onPauseFinish);
        }
    }

    /// <summary>
    /// Plays the relic placement sequence: throne cutscene, relic summary screen, chest loot,
    /// optional NPC dialogue, then quest advancement.
    /// </summary>
    private void FinishRelicObjective(RelicObjective relicObjective, List<Loot> lootItems) {
        var npcPos = Vector3.zero;
        var oldNpcPos = Vector3.zero;
        
        if(NPCData.npc != null)
            oldNpcPos = NPCData.npc.transform.position;
        
        var guardian = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
        // guardianNumber is a 1-based list position; together with relicNumber, which is the count
        // of pieces already held, it keys the NPC dialogue lookup.
        var guardianNumber = GuardianData.datasource.guardians.IndexOf(guardian) + 1;
        var relicNumber = guardian.skeletonPieces.Count;
        
        // Requires a loaded throne controller for the hero's relic, since its skeleton controller
        // and anchors are used straight away.
        var throneController = GetThroneController(guardian.roomRegionId);
        var relicGo = throneController.skeletonController.GetRelicPieceGo(Hero.inventory.relic);
        
        npcPos = throneController.npcAnchor.transform.position;
        
        var throneAnchorPos = throneController.transform.position;
        // The vertical component is zeroed, so LookRotation yields a rotation around the vertical
        // axis only.
        var forwardDir = throneController.skeletonController.transform.position - throneController.transform.position;
        forwardDir.y = 0f;
        
        // The cutscene is placed at the throne anchor, raised slightly.
        var cutscenePos = throneAnchorPos + new Vector3(0f, 0.01f, 0f);
        var skeletonRot = Quaternion.LookRotation(forwardDir, Vector3.up);


        // Runs once the placement cutscene finishes and pushes the relic summary screen, whose
        // finish action opens the chest.
        Action placeAction = delegate {
            Action postDialogAction = () => {

                ShowBridgeText(relicObjective);

                // With no next main quest, both the profile quest and the index are cleared,
                // keeping them in step.
                if(ActivateNextMainQuest()) {
                    SetupObjective(mainQuest.currentObjective);
                }
                else {
                    mainQuest = null;
                    _mainQuestIndex = -1;
                }

                // Leaves the cinematic state entered before the cutscene and returns to
                // exploration.
                GameController.gameStateManager.TryExplore(false);
                SurveyManager.instance.ShowSurvey(SurveyManager.SurveyId.ReliQuest);
            };
            
            Action npcAction = () => {
                NPCData.SetNpcPosition(npcPos);
                var npcController = NPCData.GetNpc().GetComponent<NpcController>();
                npcController.PlayDialogType1(postDialogAction, false, NpcDialogData.datasource.GetKeyForQuest(guardianNumber, relicNumber), NpcDialogData.Category.Quest, true, true);
            };
            
            Action actionAfterOpeningChest = () => {
                // NPC dialogue plays only when a dialogue key exists for this guardian and relic
                // pair; otherwise the loot callback goes straight to postDialogAction.
                if(NpcDialogData.datasource.HasKeyForQuest(guardianNumber, relicNumber)) {
                    GameController.gameStateManager.TryCinematic(true);


                    Hero.lootManager.LootItems(lootItems, delegate {

                        TowerRoomData.datasource.CheckLocks();
                        UIController.instance.ContinueNpcDialog();
                    },
                                               null,
                                               npcAction);
                }
                else {
                    Hero.lootManager.LootItems(lootItems, postDialogAction);
                }
            };


            
            UIController.instance.PushScreen<UI.RelicSummaryScreen>(new UI.RelicSummaryScreen.Payload() {
                guardianName = guardian.localizedName,
                collectedRelics = guardian.skeletonPieces.Count,
                totalRelics = 7,
                finishAction = actionAfterOpeningChest
            });
        };
        
        // The cinematic state is entered before the cutscene starts, and postDialogAction is where
        // it is left.
        GameController.gameStateManager.TryCinematic(true);
        GameCutscenes.PlayRelicPlacementThrone(
            Hero.inventory.relic.piece,
            relicGo,
            false,
            cutscenePos,
            skeletonRot,
            placeAction,
            NpcDialogData.Category.Any,
            null,
            string.Empty,
            true
        );
    }

    /// <summary>
    /// In the queued path, ClaimMainQuest clears the quest once the queued loot completes.
    /// Otherwise the Act 1 ending cutscene plays first and the loot follows, with no callback, so
    /// the quest stays set.
    /// </summary>
    private void FinishAct1(QuestObjectiveAbs objective, List<Loot> lootItems) {
        //celebrate in the next available shop and show loot summary
        if (objective.queuedLoot) {
            Hero.lootManager.QueueLoot(lootItems, ClaimMainQuest);
        }
        else {
            RunAct1Ending(() => 
            {
                Hero.lootManager.LootItems(lootItems);
            });
        }
    }

    /// <summary>
    /// Public, so the Act 1 ending cutscene can also be played from outside the objective flow.
    /// </summary>
    public void RunAct1Ending(Action onCutsceneEnd)
    {
        GameCutscenes.PlayEndOfAct1(
            onCutsceneEnd,
            NpcDialogData.Category.Unique,
            null,
            "Act1Ending",
            true
        );
    }

    /// <summary>
    /// Creates the manager only once, so calling this again keeps the existing instance.
    /// </summary>
    private void InitMissionManager()
    {
        if( missionManager == null) {
            missionManager = new MissionManager();
        }
    }

    /// <summary>
    /// Checks if a mission is done claimable so that the button can be highlighted on MainMenuUI
    /// </summary>
    /// <returns></returns>
    public bool IsMissionClaimable() {
        // True when any one of the three missions is complete.
        return( missionManager.easyMission.isComplete == true ||
                missionManager.hardMission.isComplete == true ||
                missionManager.epicMission.isComplete == true);
    }

	public DailyQuestManager dailyQuestManager {
		get { return _dailyQuestManager; }
	}

    /// <summary>
    /// The handler is attached only when the manager is first created, so state changes are
    /// forwarded exactly once.
    /// </summary>
    void InitDailyManager() {
		if(_dailyQuestManager == null) {
			_dailyQuestManager = new DailyQuestManager();
			_dailyQuestManager.stateChanged +=
				(state) =>
			{
					OnDailyQuestStateChange.SafeInvoke(state);
			};
		}
    }

    public bool HasDailyQuest()
    {
        // True only in the Ready state; every other state counts as having no daily quest.
        return _dailyQuestManager.currentState == DailyQuestManager.State.Ready;
    }

    public void SyncDailyQuest()
    {
        _dailyQuestManager.Sync();
    }

    public EnemyData.EnemyType dailyDemonType {
        get { return _dailyQuestManager.enemyType; }
    }

    public EnemyData.Tribe dailyDemonTribe {
        get { return _dailyQuestManager.enemyTribe; }
    }

    public string dailyLocation {
        get { return _dailyQuestManager.localizedLocation; }
    }

    public void MakeDailyTargetAvailable() {
        _dailyQuestManager.MakeTargetAvailable();
    }

    public string GetDailyDemonName() {
        return _dailyQuestManager.GetDemonName();
    }

    public void AnounceDailyQuest(bool isReminder=false) {
        _dailyQuestManager.CreateDailyDemonNotification(isReminder);
    }

    public DailyQuestManager.State dailyQuestState
    {
        get { return this._dailyQuestManager.currentState; }
    }

    public TimeSpan GetRemainingDailyQuestTime()
    {
        return _dailyQuestManager.remainingTime;
    }

    public int GetDailyQuestRewardTier()
    {
        return _dailyQuestManager.rewardTier;
    }

    public Dictionary<int, List<Reward>> GetDailyQuestRewardsDictionary()
    {
        return _dailyQuestManager.rewardsDictionary;
    }

    public List<Loot> GetDailyQuestLoot()
    {
        return _dailyQuestManager.GetLootForCurrentQuest();
    }
}
}
