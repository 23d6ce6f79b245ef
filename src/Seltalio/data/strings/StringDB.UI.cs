/*
 * Exposes user-interface text as static read-only properties on the nested Strings.UI class, each
 * forwarding a fixed key to Get from the enclosing Strings class. Callers read a property instead
 * of writing the key string themselves, so a misspelt name becomes a compile error. Because UI is
 * declared partial, other declarations of Strings.UI can add members under the same class.
 */
using System;

namespace Seltalio.data.strings
{
    public static partial class Strings
    {
        public static partial class UI
        {
            /// <summary>
            /// Every getter hands its own property name to Get as the key and returns the result
            /// directly; there is no backing field, so each read performs a fresh Get call.
            /// </summary>
            public static String Notification_MainQuest_NewQuest { get { return Get("Notification_MainQuest_NewQuest"); } }
            /// <summary>
            /// The three NotificationPopup keys share a prefix but are independent lookups; adding
            /// another label means adding one more property of this form.
            /// </summary>
            public static String NotificationPopup_Later { get { return Get("NotificationPopup_Later"); } }
            public static String NotificationPopup_Prompt { get { return Get("NotificationPopup_Prompt"); } }
            public static String NotificationPopup_Title { get { return Get("NotificationPopup_Title"); } }
            /// <summary>
            /// Two variants exist for the tap prompt; the _dialogue suffix is only part of the key
            /// string, and no logic here chooses between them, so callers pick the property.
            /// </summary>
            public static String NpcDialogScreen_TapToContinue { get { return Get("NpcDialogScreen_TapToContinue"); } }
            public static String NpcDialogScreen_TapToContinue_dialogue { get { return Get("NpcDialogScreen_TapToContinue_dialogue"); } }
            /// <summary>
            /// PlayerScreen labels are plain lookups with no formatting; anything combined with
            /// them is done by the caller.
            /// </summary>
            public static String PlayerScreen_TapInfoLabel { get { return Get("PlayerScreen_TapInfoLabel"); } }
            public static String PlayerScreen_AttackLabel { get { return Get("PlayerScreen_AttackLabel"); } }
            public static String PlayerScreen_CritLabel { get { return Get("PlayerScreen_CritLabel"); } }
            public static String PlayerScreen_DefenseLabel { get { return Get("PlayerScreen_DefenseLabel"); } }
            public static String PlayerScreen_HealthLabel { get { return Get("PlayerScreen_HealthLabel"); } }
            /// <summary>
            /// The three EmptyLabel keys parallel the Heroic, Potion and Wrath names in the
            /// ShardSlotUnlocked keys further down; renaming one set does not rename the other.
            /// </summary>
            public static String PlayerScreen_HeroicEmptyLabel { get { return Get("PlayerScreen_HeroicEmptyLabel"); } }
            public static String PlayerScreen_PotionEmptyLabel { get { return Get("PlayerScreen_PotionEmptyLabel"); } }
            public static String PlayerScreen_WrathEmptyLabel { get { return Get("PlayerScreen_WrathEmptyLabel"); } }
            public static String PotionBrewingModule_Title { get { return Get("PotionBrewingModule_Title"); } }
            /// <summary>
            /// PotionPopup keys are separate per label; which one is shown is decided by the
            /// caller.
            /// </summary>
            public static String PotionPopup_Brew { get { return Get("PotionPopup_Brew"); } }
            public static String PotionPopup_Brewed { get { return Get("PotionPopup_Brewed"); } }
            public static String PotionPopup_Hurry { get { return Get("PotionPopup_Hurry"); } }
            public static String PotionPopup_Drink { get { return Get("PotionPopup_Drink"); } }
            public static String PotionPopup_Unlock { get { return Get("PotionPopup_Unlock"); } }
            public static String PotionPopup_Confirm { get { return Get("PotionPopup_Confirm"); } }
            /// <summary>
            /// The Daily keys for Day, Today and Tomorrow are separate lookups; any day number is
            /// substituted outside these getters.
            /// </summary>
            public static String QuestPopup_DailyDay { get { return Get("QuestPopup_DailyDay"); } }
            public static String QuestPopup_DailyToday { get { return Get("QuestPopup_DailyToday"); } }
            public static String QuestPopup_DailyTomorrow { get { return Get("QuestPopup_DailyTomorrow"); } }
            public static String QuestPopup_DailyTravelLabel { get { return Get("QuestPopup_DailyTravelLabel"); } }
            public static String QuestPopup_NextRewardLabel { get { return Get("QuestPopup_NextRewardLabel"); } }
            public static String QuestPopup_TravelButtonLabel { get { return Get("QuestPopup_TravelButtonLabel"); } }
            public static String RelicSummary_CollectedRelics { get { return Get("RelicSummary_CollectedRelics"); } }
            /// <summary>
            /// Reward_HC and Reward_XP are the shortest keys here; like the rest, the literal
            /// string is exactly what Get receives, so the suffix must not be reformatted.
            /// </summary>
            public static String Reward_HC { get { return Get("Reward_HC"); } }
            public static String Reward_XP { get { return Get("Reward_XP"); } }
            /// <summary>
            /// RoomClosedPopup has separate chapter and level messages, matching the two conditions
            /// TowerRoomData.Room.canUnlock tests; which message applies is chosen by the caller.
            /// </summary>
            public static String RoomClosedPopup_ChapterMessage { get { return Get("RoomClosedPopup_ChapterMessage"); } }
            public static String RoomClosedPopup_LevelMessage { get { return Get("RoomClosedPopup_LevelMessage"); } }
            public static String RoomClosedPopup_Title { get { return Get("RoomClosedPopup_Title"); } }
            public static String SanctumTravelPopup_NoButtonLabel { get { return Get("SanctumTravelPopup_NoButtonLabel"); } }
            public static String SanctumTravelPopup_YesButtonLabel { get { return Get("SanctumTravelPopup_YesButtonLabel"); } }
            /// <summary>
            /// SelectGamePopup holds CloudGame and CurrentGame headings alongside detail labels and
            /// Yes, No and Select labels, all as independent keys.
            /// </summary>
            public static String SelectGamePopup_CloudGame { get { return Get("SelectGamePopup_CloudGame"); } }
            public static String SelectGamePopup_CurrentGame { get { return Get("SelectGamePopup_CurrentGame"); } }
            public static String SelectGamePopup_No { get { return Get("SelectGamePopup_No"); } }
            public static String SelectGamePopup_PlayedHours { get { return Get("SelectGamePopup_PlayedHours"); } }
            public static String SelectGamePopup_PlayerLevel { get { return Get("SelectGamePopup_PlayerLevel"); } }
            public static String SelectGamePopup_Purchases { get { return Get("SelectGamePopup_Purchases"); } }
            public static String SelectGamePopup_Select { get { return Get("SelectGamePopup_Select"); } }
            public static String SelectGamePopup_Title { get { return Get("SelectGamePopup_Title"); } }
            public static String SelectGamePopup_Yes { get { return Get("SelectGamePopup_Yes"); } }
            /// <summary>
            /// LogOff and LogOn are distinct keys; nothing here switches between them.
            /// </summary>
            public static String SettingsPopup_LogOff { get { return Get("SettingsPopup_LogOff"); } }
            public static String SettingsPopup_LogOn { get { return Get("SettingsPopup_LogOn"); } }
            public static String SettingsPopup_MusicToggle { get { return Get("SettingsPopup_MusicToggle"); } }
			public static String SettingsPopup_PrivacyButton { get { return Get("SettingsPopup_PrivacyButton"); } }
			public static String SettingsPopup_SupportButton { get { return Get("SettingsPopup_SupportButton"); } }
            public static String SettingsPopup_PushToggle { get { return Get("SettingsPopup_PushToggle"); } }
            public static String SettingsPopup_SoundToggle { get { return Get("SettingsPopup_SoundToggle"); } }
            public static String SettingsPopup_Title { get { return Get("SettingsPopup_Title"); } }
            /// <summary>
            /// ShardCraftingContentModule, ShardEvolvingContentModule and ShardEvolvePopup keep
            /// separate prefixes, so text wanted in more than one of them still needs one property
            /// per key.
            /// </summary>
            public static String ShardCraftingContentModule_RechargeLabel { get { return Get("ShardCraftingContentModule_RechargeLabel"); } }
            public static String ShardCraftingContentModule_ShardOreLabel { get { return Get("ShardCraftingContentModule_ShardOreLabel"); } }
            public static String ShardCraftingContentModule_SuperiorShardOreLabel { get { return Get("ShardCraftingContentModule_SuperiorShardOreLabel"); } }
            public static String ShardCraftingContentModule_Title { get { return Get("ShardCraftingContentModule_Title"); } }
            public static String ShardCraftingContentModule_TradeLabel { get { return Get("ShardCraftingContentModule_TradeLabel"); } }
            public static String ShardCraftingContentModule_VideoTradeLabel { get { return Get("ShardCraftingContentModule_VideoTradeLabel"); } }
            public static String ShardEvolvingContentModule_MasterShard { get { return Get("ShardEvolvingContentModule_MasterShard"); } }
            public static String ShardEvolvingContentModule_MasterShardMaxLevel { get { return Get("ShardEvolvingContentModule_MasterShardMaxLevel"); } }
            public static String ShardEvolvePopup_CombineShards { get { return Get("ShardEvolvePopup_CombineShards"); } }
            public static String ShardEvolvePopup_CombineButton { get { return Get("ShardEvolvePopup_CombineButton"); } }
            public static String ShardEvolvePopup_ShardXpPlus { get { return Get("ShardEvolvePopup_ShardXpPlus"); } }
            public static String ShardEvolvePopup_UpgradePrompt { get { return Get("ShardEvolvePopup_UpgradePrompt"); } }
            public static String ShardEvolvingUnlock { get { return Get("ShardEvolvingUnlock"); } }
            /// <summary>
            /// ShardSlotUnlocked has one property per slot type and ShardUnlocked one per shard;
            /// code mapping a slot or shard value to text must switch over these by hand, as no
            /// indexed lookup is offered here.
            /// </summary>
            public static String ShardSlotUnlocked_Heroic { get { return Get("ShardSlotUnlocked_Heroic"); } }
            public static String ShardSlotUnlocked_Potion { get { return Get("ShardSlotUnlocked_Potion"); } }
            public static String ShardSlotUnlocked_Wrath { get { return Get("ShardSlotUnlocked_Wrath"); } }
            public static String ShardSocket_FirstUnlockInfo { get { return Get("ShardSocket_FirstUnlockInfo"); } }
            public static String ShardSocket_FirstUnlockMessage { get { return Get("ShardSocket_FirstUnlockMessage"); } }
            public static String ShardUnlocked_Life { get { return Get("ShardUnlocked_Life"); } }
            public static String ShardUnlocked_Might { get { return Get("ShardUnlocked_Might"); } }
            public static String ShardUnlocked_Stamina { get { return Get("ShardUnlocked_Stamina"); } }
			public static String ShardUnlocked_Rage { get { return Get("ShardUnlocked_Rage"); } }
            public static String ShardUnlocked_Wisdom { get { return Get("ShardUnlocked_Wisdom"); } }
            public static String ShardUnlocked_Chaos { get { return Get("ShardUnlocked_Chaos"); } }
            /// <summary>
            /// Numbered keys such as Showcase_Shard1 to 3 and WrathHitText1 to 4 are fixed
            /// properties; picking one by number means mapping the index to one of these properties
            /// yourself.
            /// </summary>
            public static String Showcase_Shard1 { get { return Get("Showcase_Shard1"); } }
            public static String Showcase_Shard2 { get { return Get("Showcase_Shard2"); } }
            public static String Showcase_Shard3 { get { return Get("Showcase_Shard3"); } }
            public static String Stat_Value { get { return Get("Stat_Value"); } }
            public static String SupportPopup_Title { get { return Get("SupportPopup_Title"); } }
            /// <summary>
            /// TitaniteNeededPopup keys are plain lookups; any amount a label refers to is inserted
            /// by the caller.
            /// </summary>
            public static String TitaniteNeededPopup_BuyButtonLabel { get { return Get("TitaniteNeededPopup_BuyButtonLabel"); } }
            public static String TitaniteNeededPopup_BuyTitaniteLabel { get { return Get("TitaniteNeededPopup_BuyTitaniteLabel"); } }
            public static String TitaniteNeededPopup_Title { get { return Get("TitaniteNeededPopup_Title"); } }
            public static String TitaniteNeededPopup_YouHaveLabel { get { return Get("TitaniteNeededPopup_YouHaveLabel"); } }
            public static String TravelPopup_button { get { return Get("TravelPopup_button"); } }
            /// <summary>
            /// Unlock_Potion_Popup_Title and UnlockPotionPopup_Subtitle use different underscore
            /// styles; the key strings must stay exactly as written, so making them consistent
            /// means changing the keys, not just the property names.
            /// </summary>
            public static String Unlock_Potion_Popup_Title { get { return Get("Unlock_Potion_Popup_Title"); } }
            public static String UnlockPotionPopup_Subtitle { get { return Get("UnlockPotionPopup_Subtitle"); } }
            public static String UpgradePreviewPopup_ConfirmButtonLabel { get { return Get("UpgradePreviewPopup_ConfirmButtonLabel"); } }
            public static String VideoUnavailable { get { return Get("VideoUnavailable"); } }
            public static String WayPointPopup_NoButtonLabel { get { return Get("WayPointPopup_NoButtonLabel"); } }
            public static String WayPointPopup_Title { get { return Get("WayPointPopup_Title"); } }
            public static String WayPointPopup_YesButtonLabel { get { return Get("WayPointPopup_YesButtonLabel"); } }
            public static String WrathHitText1 { get { return Get("WrathHitText1"); } }
            public static String WrathHitText2 { get { return Get("WrathHitText2"); } }
            public static String WrathHitText3 { get { return Get("WrathHitText3"); } }
            public static String WrathHitText4 { get { return Get("WrathHitText4"); } }
            public static String WrathName { get { return Get("WrathName"); } }
            public static String ZoneTravelPopup_TravelHere { get { return Get("ZoneTravelPopup_TravelHere"); } }
            /// <summary>
            /// The Feature_ keys are plain text lookups; nothing here ties their suffixes to the
            /// feature ids that FeatureUnlockSystem checks.
            /// </summary>
            public static String Feature_Sword { get { return Get("Feature_Sword"); } }
			public static String Feature_Map { get { return Get("Feature_Map"); } }
			public static String Feature_Armor { get { return Get("Feature_Armor"); } }			
            public static String Feature_Helmet { get { return Get("Feature_Helmet"); } }
			public static String Feature_Potion { get { return Get("Feature_Potion"); } }
			public static String Title_Saved_Game { get { return Get("Title_Saved_Game"); } }
            public static String Prompt_OverwriteLocalGame { get { return Get("Prompt_OverwriteLocalGame"); } }
            public static String Prompt_KeepLocalGame { get { return Get("Prompt_KeepLocalGame"); } }
            public static String Prompt_BindGameToFacebook { get { return Get("Prompt_BindGameToFacebook"); } }
			/// <summary>
			/// There is one CloudError_ key per error case; turning an error condition into text is
			/// done by the caller choosing the matching property.
			/// </summary>
			public static String CloudError_NoFacebookOnPlatform { get { return Get("CloudError_NoFacebookOnPlatform"); } }
            public static String CloudError_FacebookLoginFailure { get { return Get("CloudError_FacebookLoginFailure"); } }
            public static String CloudError_GameBoundToOtherAccount { get { return Get("CloudError_GameBoundToOtherAccount"); } }
            public static String CloudError_SeltalioAuthFailure { get { return Get("CloudError_SeltalioAuthFailure"); } }
            public static String CloudError_CloudSaveFailure { get { return Get("CloudError_CloudSaveFailure"); } }
            public static String CloudError_InvalidProfileData { get { return Get("CloudError_InvalidProfileData"); } }
            public static String CloudError_NewVersionRequired { get { return Get("CloudError_NewVersionRequired"); } }
            /// <summary>
            /// Cloud_LoggingIn and Cloud_Syncing are status strings with no state of their own;
            /// reading them neither reflects nor changes any cloud activity.
            /// </summary>
            public static String Cloud_LoggingIn { get { return Get("Cloud_LoggingIn"); } }
            public static String Cloud_Syncing { get { return Get("Cloud_Syncing"); } }
            /// <summary>
            /// The last getter follows the same key-equals-name pattern; a new UI string is added
            /// by appending another property of this form.
            /// </summary>
            public static String MainQuestPopup_Retrieved { get { return Get("MainQuestPopup_Retrieved"); } }

        }
    }
}
