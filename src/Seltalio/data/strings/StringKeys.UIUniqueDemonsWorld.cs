/*
 * Supplies key strings through static read-only properties, one key per property, grouped into
 * nested classes under StringKeys. Each getter returns a string literal that matches its own
 * property name letter for letter, so callers name a key through a compile-checked member rather
 * than typing the text. UI is declared partial, so more UI members may be declared elsewhere;
 * UniqueDemons and World are not partial and are complete as written here. Nothing is stored and
 * no call order matters: every read returns the same literal, and because C# interns string
 * literals, repeated reads give the same string instance.
 */
namespace Seltalio.data.strings
{
	public static partial class StringKeys
    {
        public static partial class UI{
        /// <summary>
        /// UI keys cover popups, screens, notifications and cloud-save messages. Because the class
        /// is partial, every declaration of it shares one member namespace, so a property name
        /// repeated in another declaration stops the build. These are properties rather than const
        /// fields, so assemblies compiled against them read the text at run time instead of keeping
        /// a copied value.
        /// </summary>
        public static string ExitDungeonPrompt
        {
          // There is no backing field and no setter, so nothing can reassign a key at run time.
          // The getter has no side effects, so it is safe to read any number of times and from any
          // thread.
          get { return "ExitDungeonPrompt";}
        }
        
        /// <summary>
        /// FORGING is all capitals in both the property and the key, while ForgingCompleted below
        /// is mixed case. The key text is returned exactly as written, so the two differ in case as
        /// well as in their suffix.
        /// </summary>
        public static string FORGING
        {
          get { return "FORGING";}
        }
        
        public static string ForgingCompleted
        {
          get { return "ForgingCompleted";}
        }
        
        /// <summary>
        /// The key keeps the lowercase "to" of the property name, while
        /// NpcDialogScreen_TapToContinue further down capitalises it. Changing the case of either
        /// literal changes the key text that callers receive.
        /// </summary>
        public static string FrontScreen_TaptoPlay
        {
          get { return "FrontScreen_TaptoPlay";}
        }
        
        /// <summary>
        /// Each gear slot has its own property rather than one key with a slot argument, so code
        /// that shows the message for a slot must pick the member itself. The suffixes Armor,
        /// Helmet and Sword recur in the GearUpgradeAvailableNotification_ group and in the
        /// Feature_ keys.
        /// </summary>
        public static string GearUpgradeNotification_Armor
        {
          get { return "GearUpgradeNotification_Armor";}
        }
        
        /// <summary>
        /// _Finished has no slot suffix, so its key is the same whichever slot was upgraded.
        /// </summary>
        public static string GearUpgradeNotification_Finished
        {
          get { return "GearUpgradeNotification_Finished";}
        }
        
        public static string GearUpgradeNotification_Helmet
        {
          get { return "GearUpgradeNotification_Helmet";}
        }
        
        public static string GearUpgradeNotification_Sword
        {
          get { return "GearUpgradeNotification_Sword";}
        }
        
        /// <summary>
        /// Uses the same three slot suffixes as GearUpgradeNotification_, in Sword, Helmet, Armor
        /// order, and adds a _Subtitle key. Declaration order has no effect on any value.
        /// </summary>
        public static string GearUpgradeAvailableNotification_Sword
        {
          get { return "GearUpgradeAvailableNotification_Sword";}
        }
        
        public static string GearUpgradeAvailableNotification_Helmet
        {
          get { return "GearUpgradeAvailableNotification_Helmet";}
        }
        
        public static string GearUpgradeAvailableNotification_Armor
        {
          get { return "GearUpgradeAvailableNotification_Armor";}
        }
        
        public static string GearUpgradeAvailableNotification_Subtitle
        {
          get { return "GearUpgradeAvailableNotification_Subtitle";}
        }
        
        /// <summary>
        /// The gold confirmation popup has four keys here: Title, Confirmation, Spend and Cancel.
        /// Each is read separately, with no shared prefix constant.
        /// </summary>
        public static string GoldConfirmationPopup_Title
        {
          get { return "GoldConfirmationPopup_Title";}
        }
        
        public static string GoldConfirmationPopup_Confirmation
        {
          get { return "GoldConfirmationPopup_Confirmation";}
        }
        
        public static string GoldConfirmationPopup_Spend
        {
          get { return "GoldConfirmationPopup_Spend";}
        }
        
        public static string GoldConfirmationPopup_Cancel
        {
          get { return "GoldConfirmationPopup_Cancel";}
        }
        
        public static string HealAfterDeathPopup_ButtonLabel
        {
          get { return "HealAfterDeathPopup_ButtonLabel";}
        }
        
        /// <summary>
        /// MainText1 and MainText2 are separate keys. Nothing in this class joins them, so code
        /// that shows both lines must read each property in turn.
        /// </summary>
        public static string HealAfterDeathPopup_MainText1
        {
          get { return "HealAfterDeathPopup_MainText1";}
        }
        
        public static string HealAfterDeathPopup_MainText2
        {
          get { return "HealAfterDeathPopup_MainText2";}
        }
        
        public static string HealAfterDeathPopup_TitleLabel
        {
          get { return "HealAfterDeathPopup_TitleLabel";}
        }
        
        /// <summary>
        /// The ImprovePotionPopup_ keys are kept apart from the PotionPopup_ and
        /// PotionBrewingModule_ keys below. Despite the shared word, each prefix is its own set of
        /// key texts.
        /// </summary>
        public static string ImprovePotionPopup_ImproveButtonLabel
        {
          get { return "ImprovePotionPopup_ImproveButtonLabel";}
        }
        
        public static string ImprovePotionPopup_Title
        {
          get { return "ImprovePotionPopup_Title";}
        }
        
        public static string ImprovePotionPopup_UpgradeToLabel
        {
          get { return "ImprovePotionPopup_UpgradeToLabel";}
        }
        
        /// <summary>
        /// The DailyLocked pair adds _Title and _Subtitle after a middle segment.
        /// JournalPopup_DailyTitle below has no underscore between Daily and Title, so the two
        /// title keys do not share a prefix.
        /// </summary>
        public static string JournalPopup_DailyLocked_Title
        {
          get { return "JournalPopup_DailyLocked_Title";}
        }
        
        public static string JournalPopup_DailyLocked_Subtitle
        {
          get { return "JournalPopup_DailyLocked_Subtitle";}
        }
        
        public static string JournalPopup_DailyTitle
        {
          get { return "JournalPopup_DailyTitle";}
        }
        
        public static string JournalPopup_MainQuestTitle
        {
          get { return "JournalPopup_MainQuestTitle";}
        }
        
        public static string JournalPopup_MissionsActive
        {
          get { return "JournalPopup_MissionsActive";}
        }
        
        /// <summary>
        /// The _plural key is a separate entry from JournalPopup_MissionsActive. This class does no
        /// counting, so choosing the singular key for a count of 1 or the plural key for a count
        /// such as 3 falls to the caller.
        /// </summary>
        public static string JournalPopup_MissionsActive_plural
        {
          get { return "JournalPopup_MissionsActive_plural";}
        }
        
        public static string JournalPopup_MissionsClaimable
        {
          get { return "JournalPopup_MissionsClaimable";}
        }
        
        public static string JournalPopup_MissionsClaimable_plural
        {
          get { return "JournalPopup_MissionsClaimable_plural";}
        }
        
        public static string JournalPopup_MissionsLocked
        {
          get { return "JournalPopup_MissionsLocked";}
        }
        
        public static string JournalPopup_MissionsTitle
        {
          get { return "JournalPopup_MissionsTitle";}
        }
        
        public static string JournalPopup_MoreLabel
        {
          get { return "JournalPopup_MoreLabel";}
        }
        
        /// <summary>
        /// NoClaimableMissions is its own key, separate from MissionsClaimable and its _plural
        /// form. The zero case therefore is not handled by either of those two keys.
        /// </summary>
        public static string JournalPopup_NoClaimableMissions
        {
          get { return "JournalPopup_NoClaimableMissions";}
        }
        
        /// <summary>
        /// The key keeps the lowercase q of "questLocked" exactly as the property name has it. It
        /// is distinct from JournalPopup_MissionsLocked.
        /// </summary>
        public static string JournalPopup_questLocked
        {
          get { return "JournalPopup_questLocked";}
        }
        
        public static string JournalPopup_RelicQuestHeader
        {
          get { return "JournalPopup_RelicQuestHeader";}
        }
        
        public static string JournalPopup_Title
        {
          get { return "JournalPopup_Title";}
        }
        
        /// <summary>
        /// Enter and Travel are two separate loading-screen keys, and either one is returned
        /// unchanged.
        /// </summary>
        public static string LoadingScreen_Enter
        {
          get { return "LoadingScreen_Enter";}
        }
        
        public static string LoadingScreen_Travel
        {
          get { return "LoadingScreen_Travel";}
        }
        
        /// <summary>
        /// The MainQuestPopup_ keys are spread out: Return, Reward and Title are here, and
        /// Retrieved is declared at the end of this UI declaration. Position in the file does not
        /// affect any key.
        /// </summary>
        public static string MainQuestPopup_Return
        {
          get { return "MainQuestPopup_Return";}
        }
        
        public static string MainQuestPopup_Reward
        {
          get { return "MainQuestPopup_Reward";}
        }
        
        public static string MainQuestPopup_Title
        {
          get { return "MainQuestPopup_Title";}
        }
        
        /// <summary>
        /// MainQuestTitle has no popup prefix, so its key differs from JournalPopup_MainQuestTitle
        /// and MainQuestPopup_Title even though all three end in "Title".
        /// </summary>
        public static string MainQuestTitle
        {
          get { return "MainQuestTitle";}
        }
        
        public static string MaterialsNeededPopup_BuyButtonLabel
        {
          get { return "MaterialsNeededPopup_BuyButtonLabel";}
        }
        
        public static string MaterialsNeededPopup_SuggestedPackageLabel
        {
          get { return "MaterialsNeededPopup_SuggestedPackageLabel";}
        }
        
        public static string MaterialsNeededPopup_Title
        {
          get { return "MaterialsNeededPopup_Title";}
        }
        
        /// <summary>
        /// The plural title has its own key. MaterialsNeededPopup_Title and this _plural entry are
        /// picked by the caller, as with the journal mission counts.
        /// </summary>
        public static string MaterialsNeededPopup_Title_plural
        {
          get { return "MaterialsNeededPopup_Title_plural";}
        }
        
        public static string MaterialUpgradeModule_ClaimButtonLabel
        {
          get { return "MaterialUpgradeModule_ClaimButtonLabel";}
        }
        
        public static string MaterialUpgradeModule_FinishButtonLabel
        {
          get { return "MaterialUpgradeModule_FinishButtonLabel";}
        }
        
        public static string MaterialUpgradeModule_FullyUpgraded
        {
          get { return "MaterialUpgradeModule_FullyUpgraded";}
        }
        
        /// <summary>
        /// "requiredLabel" starts lowercase in both the name and the key, unlike the other
        /// MaterialUpgradeModule_ labels, which begin with capitals.
        /// </summary>
        public static string MaterialUpgradeModule_requiredLabel
        {
          get { return "MaterialUpgradeModule_requiredLabel";}
        }
        
        public static string MaterialUpgradeModule_UpgradeButtonLabel
        {
          get { return "MaterialUpgradeModule_UpgradeButtonLabel";}
        }
        
        public static string MaterialUpgradeModule_UpgradeDisabled
        {
          get { return "MaterialUpgradeModule_UpgradeDisabled";}
        }
        
        /// <summary>
        /// Claim, Finish, Upgrade and Wait each get their own button-label key. Any change of
        /// button state is made by picking a different property, not by changing a key's value.
        /// </summary>
        public static string MaterialUpgradeModule_WaitButtonLabel
        {
          get { return "MaterialUpgradeModule_WaitButtonLabel";}
        }
        
        /// <summary>
        /// The GearCap Title and Subtitle form a two-key pair with a nested segment, like
        /// JournalPopup_DailyLocked_Title and _Subtitle.
        /// </summary>
        public static string MaterialUpgradeModule_GearCap_Title
        {
          get { return "MaterialUpgradeModule_GearCap_Title";}
        }
        
        public static string MaterialUpgradeModule_GearCap_Subtitle
        {
          get { return "MaterialUpgradeModule_GearCap_Subtitle";}
        }

        public static string MissionInfoModule_ProgressLabel
        {
          get { return "MissionInfoModule_ProgressLabel";}
        }
        
        /// <summary>
        /// MissionLocationEverywhere has no popup or module prefix, so its key is shorter than the
        /// surrounding MissionInfoModule_ and MissionPopup_ keys.
        /// </summary>
        public static string MissionLocationEverywhere
        {
          get { return "MissionLocationEverywhere";}
        }
        
        public static string MissionPopup_Title
        {
          get { return "MissionPopup_Title";}
        }
        
        public static string MissionTitle
        {
          get { return "MissionTitle";}
        }
        
        /// <summary>
        /// The Notification_MainQuest_ keys use a different prefix from the NotificationPopup_ keys
        /// that follow. The two groups do not share key text beyond the word Notification.
        /// </summary>
        public static string Notification_MainQuest_NewObjective
        {
          get { return "Notification_MainQuest_NewObjective";}
        }
        
        public static string Notification_MainQuest_NewQuest
        {
          get { return "Notification_MainQuest_NewQuest";}
        }
        
        public static string NotificationPopup_Later
        {
          get { return "NotificationPopup_Later";}
        }
        
        public static string NotificationPopup_Prompt
        {
          get { return "NotificationPopup_Prompt";}
        }
        
        public static string NotificationPopup_Title
        {
          get { return "NotificationPopup_Title";}
        }
        
        public static string NpcDialogScreen_TapToContinue
        {
          get { return "NpcDialogScreen_TapToContinue";}
        }
        
        /// <summary>
        /// The _dialogue key extends NpcDialogScreen_TapToContinue with a lowercase suffix. It is a
        /// separate key, not a variant produced from the one above.
        /// </summary>
        public static string NpcDialogScreen_TapToContinue_dialogue
        {
          get { return "NpcDialogScreen_TapToContinue_dialogue";}
        }
        
        public static string PlayerScreen_TapInfoLabel
        {
          get { return "PlayerScreen_TapInfoLabel";}
        }
        
        /// <summary>
        /// The attack, crit, defense and health labels are four separate keys. Stat_Value, declared
        /// further down, is a separate key again and is not derived from these.
        /// </summary>
        public static string PlayerScreen_AttackLabel
        {
          get { return "PlayerScreen_AttackLabel";}
        }
        
        public static string PlayerScreen_CritLabel
        {
          get { return "PlayerScreen_CritLabel";}
        }
        
        public static string PlayerScreen_DefenseLabel
        {
          get { return "PlayerScreen_DefenseLabel";}
        }
        
        public static string PlayerScreen_HealthLabel
        {
          get { return "PlayerScreen_HealthLabel";}
        }
        
        /// <summary>
        /// The Heroic, Potion and Wrath empty-slot labels use the same three words as the
        /// ShardSlotUnlocked_ keys. Each pair is still two independent literals.
        /// </summary>
        public static string PlayerScreen_HeroicEmptyLabel
        {
          get { return "PlayerScreen_HeroicEmptyLabel";}
        }
        
        public static string PlayerScreen_PotionEmptyLabel
        {
          get { return "PlayerScreen_PotionEmptyLabel";}
        }
        
        public static string PlayerScreen_WrathEmptyLabel
        {
          get { return "PlayerScreen_WrathEmptyLabel";}
        }
        
        public static string PotionBrewingModule_Title
        {
          get { return "PotionBrewingModule_Title";}
        }
        
        /// <summary>
        /// The PotionPopup_ button keys are Brew, Brewed, Hurry, Drink, Unlock and Confirm.
        /// Choosing which label matches a potion's state is left to the caller.
        /// </summary>
        public static string PotionPopup_Brew
        {
          get { return "PotionPopup_Brew";}
        }
        
        public static string PotionPopup_Brewed
        {
          get { return "PotionPopup_Brewed";}
        }
        
        public static string PotionPopup_Hurry
        {
          get { return "PotionPopup_Hurry";}
        }
        
        public static string PotionPopup_Drink
        {
          get { return "PotionPopup_Drink";}
        }
        
        public static string PotionPopup_Unlock
        {
          get { return "PotionPopup_Unlock";}
        }
        
        public static string PotionPopup_Confirm
        {
          get { return "PotionPopup_Confirm";}
        }
        
        /// <summary>
        /// Day, Today and Tomorrow are separate daily keys. No date arithmetic happens here; the
        /// caller picks the key that fits.
        /// </summary>
        public static string QuestPopup_DailyDay
        {
          get { return "QuestPopup_DailyDay";}
        }
        
        public static string QuestPopup_DailyToday
        {
          get { return "QuestPopup_DailyToday";}
        }
        
        public static string QuestPopup_DailyTomorrow
        {
          get { return "QuestPopup_DailyTomorrow";}
        }
        
        public static string QuestPopup_DailyTravelLabel
        {
          get { return "QuestPopup_DailyTravelLabel";}
        }
        
        public static string QuestPopup_NextRewardLabel
        {
          get { return "QuestPopup_NextRewardLabel";}
        }
        
        public static string QuestPopup_TravelButtonLabel
        {
          get { return "QuestPopup_TravelButtonLabel";}
        }
        
        public static string RelicSummary_CollectedRelics
        {
          get { return "RelicSummary_CollectedRelics";}
        }
        
        /// <summary>
        /// Reward_HC and Reward_XP are returned exactly as written, capitals included.
        /// </summary>
        public static string Reward_HC
        {
          get { return "Reward_HC";}
        }
        
        public static string Reward_XP
        {
          get { return "Reward_XP";}
        }
        
        /// <summary>
        /// Chapter and level messages are separate keys for the same popup, which shares
        /// RoomClosedPopup_Title.
        /// </summary>
        public static string RoomClosedPopup_ChapterMessage
        {
          get { return "RoomClosedPopup_ChapterMessage";}
        }
        
        public static string RoomClosedPopup_LevelMessage
        {
          get { return "RoomClosedPopup_LevelMessage";}
        }
        
        public static string RoomClosedPopup_Title
        {
          get { return "RoomClosedPopup_Title";}
        }
        
        public static string SanctumTravelPopup_NoButtonLabel
        {
          get { return "SanctumTravelPopup_NoButtonLabel";}
        }
        
        public static string SanctumTravelPopup_YesButtonLabel
        {
          get { return "SanctumTravelPopup_YesButtonLabel";}
        }
        
        /// <summary>
        /// The SelectGamePopup_ keys include Yes and No entries of their own. They do not reuse the
        /// SanctumTravelPopup_ or WayPointPopup_ yes/no labels.
        /// </summary>
        public static string SelectGamePopup_CloudGame
        {
          get { return "SelectGamePopup_CloudGame";}
        }

        public static string SelectGamePopup_CurrentGame
        {
          get { return "SelectGamePopup_CurrentGame";}
        }
        
        public static string SelectGamePopup_No
        {
          get { return "SelectGamePopup_No";}
        }
        
        public static string SelectGamePopup_PlayedHours
        {
          get { return "SelectGamePopup_PlayedHours";}
        }
        
        public static string SelectGamePopup_PlayerLevel
        {
          get { return "SelectGamePopup_PlayerLevel";}
        }
        
        public static string SelectGamePopup_Purchases
        {
          get { return "SelectGamePopup_Purchases";}
        }
        
        public static string SelectGamePopup_Select
        {
          get { return "SelectGamePopup_Select";}
        }
        
        public static string SelectGamePopup_Title
        {
          get { return "SelectGamePopup_Title";}
        }
        
        public static string SelectGamePopup_Yes
        {
          get { return "SelectGamePopup_Yes";}
        }
        
        /// <summary>
        /// LogOff and LogOn are two keys. Switching between them on login state is done by the
        /// caller.
        /// </summary>
        public static string SettingsPopup_LogOff
        {
          get { return "SettingsPopup_LogOff";}
        }
        
        public static string SettingsPopup_LogOn
        {
          get { return "SettingsPopup_LogOn";}
        }
        
        public static string SettingsPopup_MusicToggle
        {
          get { return "SettingsPopup_MusicToggle";}
        }
        
        public static string SettingsPopup_PrivacyButton
        {
          get { return "SettingsPopup_PrivacyButton";}
        }
        
        public static string SettingsPopup_SupportButton
        {
          get { return "SettingsPopup_SupportButton";}
        }
        
        public static string SettingsPopup_PushToggle
        {
          get { return "SettingsPopup_PushToggle";}
        }
        
        public static string SettingsPopup_SoundToggle
        {
          get { return "SettingsPopup_SoundToggle";}
        }
        
        public static string SettingsPopup_Title
        {
          get { return "SettingsPopup_Title";}
        }
        
        /// <summary>
        /// The ShardCraftingContentModule_ labels include separate ShardOre and SuperiorShardOre
        /// keys, and separate Trade and VideoTradeLabel keys.
        /// </summary>
        public static string ShardCraftingContentModule_RechargeLabel
        {
          get { return "ShardCraftingContentModule_RechargeLabel";}
        }
        
        public static string ShardCraftingContentModule_ShardOreLabel
        {
          get { return "ShardCraftingContentModule_ShardOreLabel";}
        }
        
        public static string ShardCraftingContentModule_SuperiorShardOreLabel
        {
          get { return "ShardCraftingContentModule_SuperiorShardOreLabel";}
        }
        
        public static string ShardCraftingContentModule_Title
        {
          get { return "ShardCraftingContentModule_Title";}
        }
        
        public static string ShardCraftingContentModule_TradeLabel
        {
          get { return "ShardCraftingContentModule_TradeLabel";}
        }
        
        public static string ShardCraftingContentModule_VideoTradeLabel
        {
          get { return "ShardCraftingContentModule_VideoTradeLabel";}
        }
        
        /// <summary>
        /// Note the prefixes: ShardEvolvingContentModule_ here, ShardEvolvePopup_ next, and
        /// ShardEvolvingUnlock with no underscore. Each key follows its own property name exactly.
        /// </summary>
        public static string ShardEvolvingContentModule_MasterShard
        {
          get { return "ShardEvolvingContentModule_MasterShard";}
        }
        
        public static string ShardEvolvingContentModule_MasterShardMaxLevel
        {
          get { return "ShardEvolvingContentModule_MasterShardMaxLevel";}
        }
        
        public static string ShardEvolvePopup_CombineShards
        {
          get { return "ShardEvolvePopup_CombineShards";}
        }
        
        public static string ShardEvolvePopup_CombineButton
        {
          get { return "ShardEvolvePopup_CombineButton";}
        }
        
        public static string ShardEvolvePopup_ShardXpPlus
        {
          get { return "ShardEvolvePopup_ShardXpPlus";}
        }
        
        public static string ShardEvolvePopup_UpgradePrompt
        {
          get { return "ShardEvolvePopup_UpgradePrompt";}
        }
        
        public static string ShardEvolvingUnlock
        {
          get { return "ShardEvolvingUnlock";}
        }

		/// <summary>
		/// The ShardSlotUnlocked_ keys use the suffixes Heroic, Potion and Wrath, matching the
		/// PlayerScreen_ empty-slot labels.
		/// </summary>
		public static string ShardSlotUnlocked_Heroic
        {
          get { return "ShardSlotUnlocked_Heroic";}
        }

		public static string ShardSlotUnlocked_Potion
        {
          get { return "ShardSlotUnlocked_Potion";}
        }
        
       public static string ShardSlotUnlocked_Wrath
        {
          get { return "ShardSlotUnlocked_Wrath";}
        }

        /// <summary>
        /// Two first-unlock keys, Info and Message, for the shard socket. Both are plain literals.
        /// </summary>
        public static string ShardSocket_FirstUnlockInfo
        {
          get { return "ShardSocket_FirstUnlockInfo";}
        }
        
        public static string ShardSocket_FirstUnlockMessage
        {
          get { return "ShardSocket_FirstUnlockMessage";}
        }
        
        /// <summary>
        /// The six ShardUnlocked_ suffixes are Life, Might, Stamina, Rage, Wisdom and Chaos. Each
        /// is a separate property, so there is no way to list them or pick one by index.
        /// </summary>
        public static string ShardUnlocked_Life
        {
          get { return "ShardUnlocked_Life";}
        }
        
        public static string ShardUnlocked_Might
        {
          get { return "ShardUnlocked_Might";}
        }
        
        public static string ShardUnlocked_Stamina
        {
          get { return "ShardUnlocked_Stamina";}
        }

        public static string ShardUnlocked_Rage
        {
          get { return "ShardUnlocked_Rage";}
        }
        
        public static string ShardUnlocked_Wisdom
        {
          get { return "ShardUnlocked_Wisdom";}
        }
        
        public static string ShardUnlocked_Chaos
        {
          get { return "ShardUnlocked_Chaos";}
        }
        
        /// <summary>
        /// Showcase_Shard1 through Showcase_Shard3 are numbered keys. A number outside 1 to 3 has
        /// no property here.
        /// </summary>
        public static string Showcase_Shard1
        {
          get { return "Showcase_Shard1";}
        }
        
        public static string Showcase_Shard2
        {
          get { return "Showcase_Shard2";}
        }
        
        public static string Showcase_Shard3
        {
          get { return "Showcase_Shard3";}
        }
        
        public static string Stat_Value
        {
          get { return "Stat_Value";}
        }
        
        public static string SupportPopup_Title
        {
          get { return "SupportPopup_Title";}
        }
        
        /// <summary>
        /// The TitaniteNeededPopup_ keys include BuyButtonLabel and BuyTitaniteLabel as two
        /// distinct keys, alongside Title and YouHaveLabel.
        /// </summary>
        public static string TitaniteNeededPopup_BuyButtonLabel
        {
          get { return "TitaniteNeededPopup_BuyButtonLabel";}
        }
        
        public static string TitaniteNeededPopup_BuyTitaniteLabel
        {
          get { return "TitaniteNeededPopup_BuyTitaniteLabel";}
        }
        
        public static string TitaniteNeededPopup_Title
        {
          get { return "TitaniteNeededPopup_Title";}
        }
        
        public static string TitaniteNeededPopup_YouHaveLabel
        {
          get { return "TitaniteNeededPopup_YouHaveLabel";}
        }
        
        public static string TravelPopup_button
        {
          get { return "TravelPopup_button";}
        }
        
        /// <summary>
        /// The key keeps this property's underscores, so it differs in form from
        /// UnlockPotionPopup_Subtitle on the next property. A key built from one name's pattern
        /// would not match the other.
        /// </summary>
        public static string Unlock_Potion_Popup_Title
        {
          get { return "Unlock_Potion_Popup_Title";}
        }
        
        public static string UnlockPotionPopup_Subtitle
        {
          get { return "UnlockPotionPopup_Subtitle";}
        }
        
        public static string UpgradePreviewPopup_ConfirmButtonLabel
        {
          get { return "UpgradePreviewPopup_ConfirmButtonLabel";}
        }
        
        public static string VideoUnavailable
        {
          get { return "VideoUnavailable";}
        }
        
        public static string WayPointPopup_NoButtonLabel
        {
          get { return "WayPointPopup_NoButtonLabel";}
        }
        
        public static string WayPointPopup_Title
        {
          get { return "WayPointPopup_Title";}
        }
        
        public static string WayPointPopup_YesButtonLabel
        {
          get { return "WayPointPopup_YesButtonLabel";}
        }
        
        /// <summary>
        /// WrathHitText1 to WrathHitText4 are four numbered keys. Any choice among them happens
        /// outside this class.
        /// </summary>
        public static string WrathHitText1
        {
          get { return "WrathHitText1";}
        }
        
        public static string WrathHitText2
        {
          get { return "WrathHitText2";}
        }
        
        public static string WrathHitText3
        {
          get { return "WrathHitText3";}
        }
        
        public static string WrathHitText4
        {
          get { return "WrathHitText4";}
        }
        
        public static string WrathName
        {
          get { return "WrathName";}
        }
        
        public static string ZoneTravelPopup_TravelHere
        {
          get { return "ZoneTravelPopup_TravelHere";}
        }
		
		/// <summary>
		/// The Feature_ keys cover Sword, Map, Armor, Helmet and Potion. Map has no matching
		/// GearUpgradeNotification_ key.
		/// </summary>
		public static string Feature_Sword
        {
          get { return "Feature_Sword"; }
        }
		
		public static string Feature_Map
        {
          get { return "Feature_Map"; }
        }
		
		public static string Feature_Armor
        {
          get { return "Feature_Armor"; }
        }
		
		public static string Feature_Helmet
        {
          get { return "Feature_Helmet"; }
        }
		
		public static string Feature_Potion
        {
          get { return "Feature_Potion"; }
        }

	    public static string Title_Saved_Game
        {
          get { return "Title_Saved_Game"; }
        }

		/// <summary>
		/// Overwrite and Keep are two prompt keys for the choice between the local save and another
		/// one. Title_Saved_Game above has its own key.
		/// </summary>
		public static string Prompt_OverwriteLocalGame
        {
          get { return "Prompt_OverwriteLocalGame"; }
        }
		
		public static string Prompt_KeepLocalGame
        {
          get { return "Prompt_KeepLocalGame"; }
        }
		
		public static string Prompt_BindGameToFacebook
        {
          get { return "Prompt_BindGameToFacebook"; }
        }
		
		/// <summary>
		/// The CloudError_ keys each name one failure case, and every key is returned unchanged.
		/// Mapping an error to its key is done by the caller.
		/// </summary>
		public static string CloudError_NoFacebookOnPlatform
        {
          get { return "CloudError_NoFacebookOnPlatform"; }
        }
		
		public static string CloudError_FacebookLoginFailure
        {
          get { return "CloudError_FacebookLoginFailure"; }
        }
		
		public static string CloudError_GameBoundToOtherAccount
        {
          get { return "CloudError_GameBoundToOtherAccount"; }
        }
		
		/// <summary>
		/// "Seltalio" is part of the key text as written, matching the namespace segment. It is
		/// returned unchanged.
		/// </summary>
		public static string CloudError_SeltalioAuthFailure
        {
          get { return "CloudError_SeltalioAuthFailure"; }
        }
		
		public static string CloudError_CloudSaveFailure
        {
          get { return "CloudError_CloudSaveFailure"; }
        }
		
		public static string CloudError_InvalidProfileData
        {
          get { return "CloudError_InvalidProfileData"; }
        }
		
		public static string CloudError_NewVersionRequired
        {
          get { return "CloudError_NewVersionRequired"; }
        }
		
		/// <summary>
		/// Cloud_LoggingIn and Cloud_Syncing use a Cloud_ prefix without "Error", separating
		/// progress messages from the CloudError_ keys.
		/// </summary>
		public static string Cloud_LoggingIn
        {
          get { return "Cloud_LoggingIn"; }
        }
		
		public static string Cloud_Syncing
        {
          get { return "Cloud_Syncing"; }
        }

	    /// <summary>
	    /// Last member of this UI declaration. It belongs with the MainQuestPopup_ keys declared
	    /// earlier.
	    /// </summary>
	    public static string MainQuestPopup_Retrieved
        {
          get { return "MainQuestPopup_Retrieved"; }
        }
		}
		
		/// <summary>
		/// UniqueDemons is a plain static class, not partial, so the keys listed here are its
		/// complete set.
		/// </summary>
		public static class UniqueDemons{
			/// <summary>
			/// The getter is spread over several lines but behaves like every other getter here: it
			/// returns its own name as a literal.
			/// </summary>
			public static string UniqueDemonName
			{
				get 
				{
					return "UniqueDemonName";
				}
			}

		    /// <summary>
		    /// The BossN_M keys skip some pairs; for example there is no Boss1_1, Boss2_3 or
		    /// Boss3_2. Code that builds a reference for a missing pair has no property to use.
		    /// </summary>
		    public static string Boss1_2
		    {
		        get { return "Boss1_2"; }
		    }

		    public static string Boss1_3
		    {
		        get { return "Boss1_3"; }
		    }

		    public static string Boss1_4
		    {
		        get { return "Boss1_4"; }
		    }

		    public static string Boss1_5
		    {
		        get { return "Boss1_5"; }
		    }

		    public static string Boss1_6
		    {
		        get { return "Boss1_6"; }
		    }

		    /// <summary>
		    /// Boss2_ runs 1, 2, then 4 to 7. Boss3_ and Boss4_ below skip different numbers, so no
		    /// single range is covered without gaps.
		    /// </summary>
		    public static string Boss2_1
		    {
		        get { return "Boss2_1"; }
		    }

		    public static string Boss2_2
		    {
		        get { return "Boss2_2"; }
		    }

		    public static string Boss2_4
		    {
		        get { return "Boss2_4"; }
		    }

		    public static string Boss2_5
		    {
		        get { return "Boss2_5"; }
		    }

		    public static string Boss2_6
		    {
		        get { return "Boss2_6"; }
		    }

		    public static string Boss2_7
		    {
		        get { return "Boss2_7"; }
		    }

		    public static string Boss3_1
		    {
		        get { return "Boss3_1"; }
		    }

		    public static string Boss3_3
		    {
		        get { return "Boss3_3"; }
		    }

		    public static string Boss3_4
		    {
		        get { return "Boss3_4"; }
		    }

		    public static string Boss3_5
		    {
		        get { return "Boss3_5"; }
		    }

		    public static string Boss3_6
		    {
		        get { return "Boss3_6"; }
		    }

		    public static string Boss3_7
		    {
		        get { return "Boss3_7"; }
		    }

		    public static string Boss4_1
		    {
		        get { return "Boss4_1"; }
		    }

		    public static string Boss4_2
		    {
		        get { return "Boss4_2"; }
		    }

		    public static string Boss4_5
		    {
		        get { return "Boss4_5"; }
		    }

		    public static string Boss4_6
		    {
		        get { return "Boss4_6"; }
		    }

		    public static string Boss4_7
		    {
		        get { return "Boss4_7"; }
		    }

		    /// <summary>
		    /// Boss5_ has only 2, 4 and 7, and Boss6_ has only 1.
		    /// </summary>
		    public static string Boss5_2
		    {
		        get { return "Boss5_2"; }
		    }

		    public static string Boss5_4
		    {
		        get { return "Boss5_4"; }
		    }

		    public static string Boss5_7
		    {
		        get { return "Boss5_7"; }
		    }

		    public static string Boss6_1
		    {
		        get { return "Boss6_1"; }
		    }

		    /// <summary>
		    /// The Demon keys carry four numeric parts joined by underscores, unlike the two-part
		    /// Boss keys, and are returned exactly as written.
		    /// </summary>
		    public static string Demon1_6_2_2
		    {
		        get { return "Demon1_6_2_2"; }
		    }

		    public static string Demon3_4_3_2
		    {
		        get { return "Demon3_4_3_2"; }
		    }

		    public static string Demon5_4_2_2
		    {
		        get { return "Demon5_4_2_2"; }
		    }

		    public static string Demon5_4_2_4
		    {
		        get { return "Demon5_4_2_4"; }
		    }

		    /// <summary>
		    /// Generic1 to Generic3 are the last members of UniqueDemons and follow the same
		    /// one-literal pattern.
		    /// </summary>
		    public static string Generic1
		    {
		        get { return "Generic1"; }
		    }

		    public static string Generic2
		    {
		        get { return "Generic2"; }
		    }

		    public static string Generic3
		    {
		        get { return "Generic3"; }
		    }
		}
		
		/// <summary>
		/// World is also not partial, so every world key it offers is listed below. Its getters are
		/// written on one line each but behave like the others.
		/// </summary>
		public static class World
		{
			public static string Corrupted{
				get{ return "Corrupted";}
			}
			/// <summary>
			/// Each dungeon size has a singular key and a _plural key. Choosing between them for a
			/// count, such as 1 versus 2, falls to the caller.
			/// </summary>
			public static string DungeonLarge{
				get{ return "DungeonLarge";}
			}
			public static string DungeonLarge_plural{
				get{ return "DungeonLarge_plural";}
			}
			public static string DungeonMedium{
				get{ return "DungeonMedium";}
			}
			public static string DungeonMedium_plural{
				get{ return "DungeonMedium_plural";}
			}
			public static string DungeonSmall{
				get{ return "DungeonSmall";}
			}
			public static string DungeonSmall_plural{
				get{ return "DungeonSmall_plural";}
			}
			/// <summary>
			/// Forest, Mountain, OuterSanctum and Swamp each have Region1 to Region3 name keys.
			/// There is no Region4 or Region0.
			/// </summary>
			public static string ForestRegion1_Name{
				get{ return "ForestRegion1_Name";}
			}
			public static string ForestRegion2_Name{
				get{ return "ForestRegion2_Name";}
			}
			public static string ForestRegion3_Name{
				get{ return "ForestRegion3_Name";}
			}
			/// <summary>
			/// The Forest waypoint keys use "Zone1", while the Mountain and Swamp keys use
			/// "Zone01". Building one pattern from another changes the text and gives a different
			/// key.
			/// </summary>
			public static string ForestZone1_HighDamn_Waypoint{
				get{ return "ForestZone1_HighDamn_Waypoint";}
			}
			public static string ForestZone1_Overlook_Waypoint{
				get{ return "ForestZone1_Overlook_Waypoint";}
			}
			public static string ForestZone1_RedgroveNorth_Waypoint{
				get{ return "ForestZone1_RedgroveNorth_Waypoint";}
			}
			public static string ForestZone1_RedgroveSouth_Waypoint{
				get{ return "ForestZone1_RedgroveSouth_Waypoint";}
			}
			public static string MountainRegion1_Name{
				get{ return "MountainRegion1_Name";}
			}
			public static string MountainRegion2_Name{
				get{ return "MountainRegion2_Name";}
			}
			public static string MountainRegion3_Name{
				get{ return "MountainRegion3_Name";}
			}
			/// <summary>
			/// Each of Forest, Mountain and Swamp has four waypoint keys, all ending in _Waypoint.
			/// </summary>
			public static string MountainZone01_GreyTarn_Waypoint{
				get{ return "MountainZone01_GreyTarn_Waypoint";}
			}
			public static string MountainZone01_StonegateEast_Waypoint{
				get{ return "MountainZone01_StonegateEast_Waypoint";}
			}
			public static string MountainZone01_StonegateWest_Waypoint{
				get{ return "MountainZone01_StonegateWest_Waypoint";}
			}
			public static string MountainZone01_TheGorge_Waypoint{
				get{ return "MountainZone01_TheGorge_Waypoint";}
			}
			/// <summary>
			/// The OuterSanctum waypoint keys have no zone number and there are three of them,
			/// unlike the four per area with a numbered zone.
			/// </summary>
			public static string OuterSanctum_OutskirtsNorth_Waypoint{
				get{ return "OuterSanctum_OutskirtsNorth_Waypoint";}
			}
			public static string OuterSanctum_OutskirtsSouth_Waypoint{
				get{ return "OuterSanctum_OutskirtsSouth_Waypoint";}
			}
			public static string OuterSanctum_TowerYard_Waypoint{
				get{ return "OuterSanctum_TowerYard_Waypoint";}
			}
			public static string OuterSanctumRegion1_Name{
				get{ return "OuterSanctumRegion1_Name";}
			}
			public static string OuterSanctumRegion2_Name{
				get{ return "OuterSanctumRegion2_Name";}
			}
			public static string OuterSanctumRegion3_Name{
				get{ return "OuterSanctumRegion3_Name";}
			}
			public static string SwampRegion1_Name{
				get{ return "SwampRegion1_Name";}
			}
			public static string SwampRegion2_Name{
				get{ return "SwampRegion2_Name";}
			}
			public static string SwampRegion3_Name{
				get{ return "SwampRegion3_Name";}
			}
			public static string SwampZone01_Bloodmire_Waypoint{
				get{ return "SwampZone01_Bloodmire_Waypoint";}
			}
			public static string SwampZone01_DreadwaterNorth_Waypoint{
				get{ return "SwampZone01_DreadwaterNorth_Waypoint";}
			}
			public static string SwampZone01_DreadwaterSouth_Waypoint{
				get{ return "SwampZone01_DreadwaterSouth_Waypoint";}
			}
			public static string SwampZone01_LostShrine_Waypoint{
				get{ return "SwampZone01_LostShrine_Waypoint";}
			}
			/// <summary>
			/// WorldName has no area prefix, and its key is the same text as the property name.
			/// </summary>
			public static string WorldName{
				get{ return "WorldName";}
			}
			/// <summary>
			/// The ZONE_NAME_ keys are all capitals. INNERSANCTUM has a zone-name key, but this
			/// class has no region or waypoint keys for it.
			/// </summary>
			public static string ZONE_NAME_FOREST{
				get{ return "ZONE_NAME_FOREST";}
			}
			public static string ZONE_NAME_INNERSANCTUM{
				get{ return "ZONE_NAME_INNERSANCTUM";}
			}
			public static string ZONE_NAME_MOUNTAIN{
				get{ return "ZONE_NAME_MOUNTAIN";}
			}
			public static string ZONE_NAME_OUTERSANCTUM{
				get{ return "ZONE_NAME_OUTERSANCTUM";}
			}
			public static string ZONE_NAME_SWAMP{
				get{ return "ZONE_NAME_SWAMP";}
			}
		}
	}
}
