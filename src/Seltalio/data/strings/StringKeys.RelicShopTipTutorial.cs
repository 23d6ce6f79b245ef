/*
 * Static, get-only properties grouped into nested classes, where each property returns a string
 * literal that is exactly its own name. Callers reach a value through the nested path, as in
 * StringKeys.Shop.Shop_Button_Buy, which returns "Shop_Button_Buy". Nothing is computed and no
 * state is shared or changed, so members can be read in any order and from any thread. Because
 * these are properties and not const fields, they are not compile-time constants and cannot be
 * used as switch case labels, attribute arguments or default parameter values.
 */
using Seltalio.data.strings;

namespace Seltalio.data.strings
{
	public static partial class StringKeys
	{

		public static partial class QuestObjective
		{
			
			/// <summary>
			/// QuestObjective is declared partial, so the compiler merges it with any other partial
			/// declaration of the same nested class; this declaration holds 50 properties. These
			/// first two names are fully upper case with underscores, while the rest use mixed
			/// case. The returned text copies that spelling exactly, and ordinary .NET string
			/// equality is case-sensitive.
			/// </summary>
			public static string QUEST_OBJ_WIN_COMBAT_WITHOUT_POTION
			{
				// C# interns string literals, so every call to this getter returns the same string
				// instance; reading it repeatedly allocates nothing and it can never return null.
				get { return "QUEST_OBJ_WIN_COMBAT_WITHOUT_POTION"; }
			}
			
			public static string QUEST_OBJ_WIN_COMBAT_WITHOUT_TAKING_DAMAGE
			{
				get { return "QUEST_OBJ_WIN_COMBAT_WITHOUT_TAKING_DAMAGE"; }
			}
			
			/// <summary>
			/// RelicObjective_Title is the only key in this class with the RelicObjective_ prefix,
			/// and it has no _plural or _finished variant here.
			/// </summary>
			public static string RelicObjective_Title
			{
				get { return "RelicObjective_Title"; }
			}
			
			/// <summary>
			/// Each of the three corrupted rift places (Dungeon, Fortress, Lair) has exactly two
			/// keys: the base name and the base name plus "_finished". None of them has a _plural
			/// variant in this class.
			/// </summary>
			public static string RiftObjective_CorruptedRiftDungeon
			{
				get { return "RiftObjective_CorruptedRiftDungeon"; }
			}
			
			public static string RiftObjective_CorruptedRiftDungeon_finished
			{
				get { return "RiftObjective_CorruptedRiftDungeon_finished"; }
			}
			
			public static string RiftObjective_CorruptedRiftFortress
			{
				get { return "RiftObjective_CorruptedRiftFortress"; }
			}
			
			public static string RiftObjective_CorruptedRiftFortress_finished
			{
				get { return "RiftObjective_CorruptedRiftFortress_finished"; }
			}
			
			public static string RiftObjective_CorruptedRiftLair
			{
				get { return "RiftObjective_CorruptedRiftLair"; }
			}
			
			public static string RiftObjective_CorruptedRiftLair_finished
			{
				get { return "RiftObjective_CorruptedRiftLair_finished"; }
			}
			
			/// <summary>
			/// DestroyCorruptedRift appears only with the _finished and _finished_plural endings;
			/// there is no bare "RiftObjective_DestroyCorruptedRift" property in this class. Code
			/// that builds the base name and reads it back by text would find no matching property
			/// here.
			/// </summary>
			public static string RiftObjective_DestroyCorruptedRift_finished
			{
				get { return "RiftObjective_DestroyCorruptedRift_finished"; }
			}
			
			public static string RiftObjective_DestroyCorruptedRift_finished_plural
			{
				get { return "RiftObjective_DestroyCorruptedRift_finished_plural"; }
			}
			
			/// <summary>
			/// RiftObjective_DestroyRift has the widest set of variants in this class, eight keys
			/// in all: the base, _plural, _corrupted, _corrupted_plural, _finished,
			/// _finished_plural, _mission and _mission_plural. As a worked case,
			/// "RiftObjective_DestroyRift" + "_corrupted" + "_plural" gives
			/// "RiftObjective_DestroyRift_corrupted_plural", which is the value of the property at
			/// the matching name.
			/// </summary>
			public static string RiftObjective_DestroyRift
			{
				get { return "RiftObjective_DestroyRift"; }
			}
			
			public static string RiftObjective_DestroyRift_corrupted
			{
				get { return "RiftObjective_DestroyRift_corrupted"; }
			}
			
			public static string RiftObjective_DestroyRift_corrupted_plural
			{
				get { return "RiftObjective_DestroyRift_corrupted_plural"; }
			}
			
			public static string RiftObjective_DestroyRift_finished
			{
				get { return "RiftObjective_DestroyRift_finished"; }
			}
			
			public static string RiftObjective_DestroyRift_finished_plural
			{
				get { return "RiftObjective_DestroyRift_finished_plural"; }
			}
			
			public static string RiftObjective_DestroyRift_mission
			{
				get { return "RiftObjective_DestroyRift_mission"; }
			}
			
			public static string RiftObjective_DestroyRift_mission_plural
			{
				get { return "RiftObjective_DestroyRift_mission_plural"; }
			}
			
			public static string RiftObjective_DestroyRift_plural
			{
				get { return "RiftObjective_DestroyRift_plural"; }
			}
			
			/// <summary>
			/// RiftObjective_RiftDungeon has four keys: the base, _corrupted, _corrupted_plural and
			/// _plural. It has no _finished variant, unlike DestroyRift above.
			/// </summary>
			public static string RiftObjective_RiftDungeon
			{
				get { return "RiftObjective_RiftDungeon"; }
			}
			
			public static string RiftObjective_RiftDungeon_corrupted
			{
				get { return "RiftObjective_RiftDungeon_corrupted"; }
			}
			
			public static string RiftObjective_RiftDungeon_corrupted_plural
			{
				get { return "RiftObjective_RiftDungeon_corrupted_plural"; }
			}
			
			public static string RiftObjective_RiftDungeon_plural
			{
				get { return "RiftObjective_RiftDungeon_plural"; }
			}
			
			/// <summary>
			/// Barrel, Crate and Urn each have the same four keys, in the same alphabetical order:
			/// the base, _corrupted, _corrupted_plural and _plural. When _plural is combined with
			/// _corrupted, _corrupted always comes first; "SearchObjective_Crate_plural_corrupted"
			/// is not a key in this class.
			/// </summary>
			public static string SearchObjective_Barrel
			{
				get { return "SearchObjective_Barrel"; }
			}
			
			public static string SearchObjective_Barrel_corrupted
			{
				get { return "SearchObjective_Barrel_corrupted"; }
			}
			
			public static string SearchObjective_Barrel_corrupted_plural
			{
				get { return "SearchObjective_Barrel_corrupted_plural"; }
			}
			
			public static string SearchObjective_Barrel_plural
			{
				get { return "SearchObjective_Barrel_plural"; }
			}
			
			public static string SearchObjective_Crate
			{
				get { return "SearchObjective_Crate"; }
			}
			
			public static string SearchObjective_Crate_corrupted
			{
				get { return "SearchObjective_Crate_corrupted"; }
			}
			
			public static string SearchObjective_Crate_corrupted_plural
			{
				get { return "SearchObjective_Crate_corrupted_plural"; }
			}
			
			public static string SearchObjective_Crate_plural
			{
				get { return "SearchObjective_Crate_plural"; }
			}
			
			public static string SearchObjective_Urn
			{
				get { return "SearchObjective_Urn"; }
			}
			
			public static string SearchObjective_Urn_corrupted
			{
				get { return "SearchObjective_Urn_corrupted"; }
			}
			
			public static string SearchObjective_Urn_corrupted_plural
			{
				get { return "SearchObjective_Urn_corrupted_plural"; }
			}
			
			public static string SearchObjective_Urn_plural
			{
				get { return "SearchObjective_Urn_plural"; }
			}
			
			/// <summary>
			/// BuyShardOre and EvolveShard are the only ShardObjective_ keys with a _plural
			/// variant. The Levels, Amount and Type forms are separate keys whose suffix is joined
			/// to the name with no underscore, so appending "_plural" to any of them names nothing
			/// in this class.
			/// </summary>
			public static string ShardObjective_BuyShardOre
			{
				get { return "ShardObjective_BuyShardOre"; }
			}
			
			public static string ShardObjective_BuyShardOre_plural
			{
				get { return "ShardObjective_BuyShardOre_plural"; }
			}
			
			public static string ShardObjective_EvolveShard
			{
				get { return "ShardObjective_EvolveShard"; }
			}
			
			public static string ShardObjective_EvolveShard_plural
			{
				get { return "ShardObjective_EvolveShard_plural"; }
			}
			
			public static string ShardObjective_EvolveShardLevels
			{
				get { return "ShardObjective_EvolveShardLevels"; }
			}
			
			public static string ShardObjective_EvolveTypeShard
			{
				get { return "ShardObjective_EvolveTypeShard"; }
			}
			
			public static string ShardObjective_EvolveTypeShardLevels
			{
				get { return "ShardObjective_EvolveTypeShardLevels"; }
			}
			
			public static string ShardObjective_GetAmountShards
			{
				get { return "ShardObjective_GetAmountShards"; }
			}
			
			public static string ShardObjective_GetAmountTypeShards
			{
				get { return "ShardObjective_GetAmountTypeShards"; }
			}
			
			public static string ShardObjective_GetTypeShard
			{
				get { return "ShardObjective_GetTypeShard"; }
			}
			
			/// <summary>
			/// The five waypoint keys form two groups. FindWaypoint carries underscore suffixes
			/// (_finished, _finished_plural, _plural), while FindWaypointProgress joins "Progress"
			/// without a separator. For example, "WaypointObjective_FindWaypoint" + "Progress"
			/// gives the last key, but + "_Progress" gives nothing here.
			/// </summary>
			public static string WaypointObjective_FindWaypoint
			{
				get { return "WaypointObjective_FindWaypoint"; }
			}
			
			public static string WaypointObjective_FindWaypoint_finished
			{
				get { return "WaypointObjective_FindWaypoint_finished"; }
			}
			
			public static string WaypointObjective_FindWaypoint_finished_plural
			{
				get { return "WaypointObjective_FindWaypoint_finished_plural"; }
			}
			
			public static string WaypointObjective_FindWaypoint_plural
			{
				get { return "WaypointObjective_FindWaypoint_plural"; }
			}
			
			public static string WaypointObjective_FindWaypointProgress
			{
				get { return "WaypointObjective_FindWaypointProgress"; }
			}
		}


		/// <summary>
		/// Relic is not partial, so its eight properties are its complete member list; a new key
		/// for this group must be added in this class. Seven members name a body part or the
		/// weapon, and Relic_Name sits beside them as the one key that does not.
		/// </summary>
		public static class Relic
		{
			
			/// <summary>
			/// Left and right limbs are separate keys (Relic_LeftArm, Relic_RightArm,
			/// Relic_LeftLeg, Relic_RightLeg). Each returns exactly its own property name.
			/// </summary>
			public static string Relic_LeftArm
			{
				get { return "Relic_LeftArm"; }
			}
			
			public static string Relic_LeftLeg
			{
				get { return "Relic_LeftLeg"; }
			}
			
			public static string Relic_Name
			{
				get { return "Relic_Name"; }
			}
			
			public static string Relic_RightArm
			{
				get { return "Relic_RightArm"; }
			}
			
			public static string Relic_RightLeg
			{
				get { return "Relic_RightLeg"; }
			}
			
			public static string Relic_Skull
			{
				get { return "Relic_Skull"; }
			}
			
			public static string Relic_Torso
			{
				get { return "Relic_Torso"; }
			}
			
			public static string Relic_Weapon
			{
				get { return "Relic_Weapon"; }
			}
		}


		/// <summary>
		/// Shop is not partial and holds 55 properties, each returning its own name. Every name
		/// starts with "Shop_", followed by a group word such as Tab, Button, Materials, Special,
		/// Progress, Message, MessageTitle or Info.
		/// </summary>
		public static class Shop
		{
			
			/// <summary>
			/// The three tab keys are Materials, Shop and Specials. The middle one returns
			/// "Shop_Tab_Shop", which repeats the class word.
			/// </summary>
			public static string Shop_Tab_Materials
			{
				get { return "Shop_Tab_Materials"; }
			}
			
			public static string Shop_Tab_Shop
			{
				get { return "Shop_Tab_Shop"; }
			}
			
			public static string Shop_Tab_Specials
			{
				get { return "Shop_Tab_Specials"; }
			}
			
			/// <summary>
			/// Five button actions come as present and past-tense pairs: Buy and Bought, Watch and
			/// Watched, Like and Liked, Follow and Followed, Subscribe and Subscribed. The present
			/// forms are listed together first, then the past forms, in the same order.
			/// </summary>
			public static string Shop_Button_Buy
			{
				get { return "Shop_Button_Buy"; }
			}
			
			public static string Shop_Button_Watch
			{
				get { return "Shop_Button_Watch"; }
			}
			
			public static string Shop_Button_Like
			{
				get { return "Shop_Button_Like"; }
			}
			
			public static string Shop_Button_Follow
			{
				get { return "Shop_Button_Follow"; }
			}
			
			public static string Shop_Button_Subscribe
			{
				get { return "Shop_Button_Subscribe"; }
			}
			
			/// <summary>
			/// Shop_Button_Restore has no past-tense partner among the button keys, unlike the five
			/// actions around it.
			/// </summary>
			public static string Shop_Button_Restore
			{
				get { return "Shop_Button_Restore"; }
			}
			
			public static string Shop_Button_Bought
			{
				get { return "Shop_Button_Bought"; }
			}
			
			public static string Shop_Button_Watched
			{
				get { return "Shop_Button_Watched"; }
			}
			
			public static string Shop_Button_Liked
			{
				get { return "Shop_Button_Liked"; }
			}
			
			public static string Shop_Button_Followed
			{
				get { return "Shop_Button_Followed"; }
			}
			
			public static string Shop_Button_Subscribed
			{
				get { return "Shop_Button_Subscribed"; }
			}
			
			/// <summary>
			/// These three material names (Titanite, BlackIron, Dragonscale) match the endings of
			/// the UI class's Celebration_Info_Titanite, Celebration_Info_BlackIron and
			/// Celebration_Info_Dragonscale keys. Both sets use the same capitalisation, so the
			/// part after the prefix is identical text.
			/// </summary>
			public static string Shop_Materials_Titanite
			{
				get { return "Shop_Materials_Titanite"; }
			}
			
			public static string Shop_Materials_BlackIron
			{
				get { return "Shop_Materials_BlackIron"; }
			}
			
			public static string Shop_Materials_Dragonscale
			{
				get { return "Shop_Materials_Dragonscale"; }
			}
			
			/// <summary>
			/// Shop_DoubleXP and Shop_MaterialBundle have no group word after "Shop_", unlike the
			/// Tab, Button and Materials keys above them.
			/// </summary>
			public static string Shop_DoubleXP
			{
				get { return "Shop_DoubleXP"; }
			}
			
			public static string Shop_MaterialBundle
			{
				get { return "Shop_MaterialBundle"; }
			}
			
			/// <summary>
			/// The three tier keys are numbered 1 to 3 with no zero. "Shop_HC_Tier" + 2 gives
			/// "Shop_HC_Tier2", the value of the middle property.
			/// </summary>
			public static string Shop_HC_Tier1
			{
				get { return "Shop_HC_Tier1"; }
			}
			
			public static string Shop_HC_Tier2
			{
				get { return "Shop_HC_Tier2"; }
			}
			
			public static string Shop_HC_Tier3
			{
				get { return "Shop_HC_Tier3"; }
			}
			
			/// <summary>
			/// Shop_Special_ has six keys: one DailyVideo entry and five entries whose names join a
			/// prefix with a service name. Shop_MessageTitle_DailyVideo and
			/// Shop_Message_DailyVideoUnavailable further down share the DailyVideo word.
			/// </summary>
			public static string Shop_Special_DailyVideo
			{
				get { return "Shop_Special_DailyVideo"; }
			}
			
			public static string Shop_Special_SeltalioYoutube
			{
				get { return "Shop_Special_SeltalioYoutube"; }
			}
			
			public static string Shop_Special_SeltalioFacebook
			{
				get { return "Shop_Special_SeltalioFacebook"; }
			}
			
			public static string Shop_Special_CCTwitter
			{
				get { return "Shop_Special_CCTwitter"; }
			}
			
			public static string Shop_Special_CCFacebook
			{
				get { return "Shop_Special_CCFacebook"; }
			}
			
			public static string Shop_Special_CCYoutube
			{
				get { return "Shop_Special_CCYoutube"; }
			}
			
			/// <summary>
			/// The three progress keys are Purchase, Restore and Connect. They are grouped here
			/// apart from the Message keys.
			/// </summary>
			public static string Shop_Progress_Purchase
			{
				get { return "Shop_Progress_Purchase"; }
			}
			
			public static string Shop_Progress_Restore
			{
				get { return "Shop_Progress_Restore"; }
			}
			
			public static string Shop_Progress_Connect
			{
				get { return "Shop_Progress_Connect"; }
			}
			
			/// <summary>
			/// The restore-purchases group has a plain key (Shop_RestorePurchases), a title key
			/// (Shop_MessageTitle_RestorePurchases) and three outcome messages: RestoredItems,
			/// RestoreError and RestoreNoItems. The outcome keys follow directly after the title in
			/// this class.
			/// </summary>
			public static string Shop_RestorePurchases
			{
				get { return "Shop_RestorePurchases"; }
			}
			
			public static string Shop_MessageTitle_RestorePurchases
			{
				get { return "Shop_MessageTitle_RestorePurchases"; }
			}
			
			public static string Shop_Message_RestoredItems
			{
				get { return "Shop_Message_RestoredItems"; }
			}
			
			public static string Shop_Message_RestoreError
			{
				get { return "Shop_Message_RestoreError"; }
			}
			
			public static string Shop_Message_RestoreNoItems
			{
				get { return "Shop_Message_RestoreNoItems"; }
			}
			
			/// <summary>
			/// Shop_MessageTitle_Shop is followed by four Message keys: PurchaseError,
			/// RevalidationError, CantAffordItem and ItemAlreadyOwned. They are listed under this
			/// title but have no title key of their own.
			/// </summary>
			public static string Shop_MessageTitle_Shop
			{
				get { return "Shop_MessageTitle_Shop"; }
			}
			
			public static string Shop_Message_PurchaseError
			{
				get { return "Shop_Message_PurchaseError"; }
			}
			
			public static string Shop_Message_RevalidationError
			{
				get { return "Shop_Message_RevalidationError"; }
			}
			
			public static string Shop_Message_CantAffordItem
			{
				get { return "Shop_Message_CantAffordItem"; }
			}
			
			public static string Shop_Message_ItemAlreadyOwned
			{
				get { return "Shop_Message_ItemAlreadyOwned"; }
			}
			
			/// <summary>
			/// DailyVideo, ShopLocked and ShopClosed each appear as a MessageTitle key immediately
			/// followed by its matching Message key. The message key for DailyVideo adds the word
			/// "Unavailable", while the other two repeat the title's word exactly.
			/// </summary>
			public static string Shop_MessageTitle_DailyVideo
			{
				get { return "Shop_MessageTitle_DailyVideo"; }
			}
			
			public static string Shop_Message_DailyVideoUnavailable
			{
				get { return "Shop_Message_DailyVideoUnavailable"; }
			}
			
			public static string Shop_MessageTitle_ShopLocked
			{
				get { return "Shop_MessageTitle_ShopLocked"; }
			}
			
			public static string Shop_Message_ShopLocked
			{
				get { return "Shop_Message_ShopLocked"; }
			}
			
			public static string Shop_MessageTitle_ShopClosed
			{
				get { return "Shop_MessageTitle_ShopClosed"; }
			}
			
			public static string Shop_Message_ShopClosed
			{
				get { return "Shop_Message_ShopClosed"; }
			}
			
			/// <summary>
			/// The four purchase-verification messages (InvalidPurchase, UnverifiedPurchase,
			/// LateVerifiedPurchases, OpenShopForUnverifiedPurchases) have no dedicated
			/// MessageTitle key in this class.
			/// </summary>
			public static string Shop_Message_InvalidPurchase
			{
				get { return "Shop_Message_InvalidPurchase"; }
			}
			
			public static string Shop_Message_UnverifiedPurchase
			{
				get { return "Shop_Message_UnverifiedPurchase"; }
			}
			
			public static string Shop_Message_LateVerifiedPurchases
			{
				get { return "Shop_Message_LateVerifiedPurchases"; }
			}
			
			public static string Shop_Message_OpenShopForUnverifiedPurchases
			{
				get { return "Shop_Message_OpenShopForUnverifiedPurchases"; }
			}
			
			/// <summary>
			/// ActionRetry and ActionLater are short message keys that name no specific shop event.
			/// </summary>
			public static string Shop_Message_ActionRetry
			{
				get { return "Shop_Message_ActionRetry"; }
			}
			
			public static string Shop_Message_ActionLater
			{
				get { return "Shop_Message_ActionLater"; }
			}
			
			/// <summary>
			/// The last shop pair uses "InfoTitle" and "Info" instead of "MessageTitle" and
			/// "Message". A search for the Message prefixes will not find these two.
			/// </summary>
			public static string Shop_InfoTitle_ItemsUnavailable
			{
				get { return "Shop_InfoTitle_ItemsUnavailable"; }
			}
			
			public static string Shop_Info_ItemsUnavailable
			{
				get { return "Shop_Info_ItemsUnavailable"; }
			}
		}


		/// <summary>
		/// Tip is not partial and has 29 properties, LoadingScreen_Tip1 through
		/// LoadingScreen_Tip29, numbered with no gap and no zero. The class is named Tip, but every
		/// member name starts with "LoadingScreen_". As a worked case, "LoadingScreen_Tip" + 17
		/// gives "LoadingScreen_Tip17", the value of that property.
		/// </summary>
		public static class Tip
		{
			
			/// <summary>
			/// The numbers in these values are plain text with no zero padding. An ordinal sort of
			/// the values therefore puts "LoadingScreen_Tip10" before "LoadingScreen_Tip2", because
			/// the character '1' sorts before '2'.
			/// </summary>
			public static string LoadingScreen_Tip1
			{
				get { return "LoadingScreen_Tip1"; }
			}
			
			public static string LoadingScreen_Tip2
			{
				get { return "LoadingScreen_Tip2"; }
			}
			
			public static string LoadingScreen_Tip3
			{
				get { return "LoadingScreen_Tip3"; }
			}
			
			public static string LoadingScreen_Tip4
			{
				get { return "LoadingScreen_Tip4"; }
			}
			
			public static string LoadingScreen_Tip5
			{
				get { return "LoadingScreen_Tip5"; }
			}
			
			public static string LoadingScreen_Tip6
			{
				get { return "LoadingScreen_Tip6"; }
			}
			
			public static string LoadingScreen_Tip7
			{
				get { return "LoadingScreen_Tip7"; }
			}
			
			public static string LoadingScreen_Tip8
			{
				get { return "LoadingScreen_Tip8"; }
			}
			
			public static string LoadingScreen_Tip9
			{
				get { return "LoadingScreen_Tip9"; }
			}
			
			public static string LoadingScreen_Tip10
			{
				get { return "LoadingScreen_Tip10"; }
			}
			
			public static string LoadingScreen_Tip11
			{
				get { return "LoadingScreen_Tip11"; }
			}
			
			public static string LoadingScreen_Tip12
			{
				get { return "LoadingScreen_Tip12"; }
			}
			
			public static string LoadingScreen_Tip13
			{
				get { return "LoadingScreen_Tip13"; }
			}
			
			public static string LoadingScreen_Tip14
			{
				get { return "LoadingScreen_Tip14"; }
			}
			
			public static string LoadingScreen_Tip15
			{
				get { return "LoadingScreen_Tip15"; }
			}
			
			public static string LoadingScreen_Tip16
			{
				get { return "LoadingScreen_Tip16"; }
			}
			
			public static string LoadingScreen_Tip17
			{
				get { return "LoadingScreen_Tip17"; }
			}
			
			public static string LoadingScreen_Tip18
			{
				get { return "LoadingScreen_Tip18"; }
			}
			
			public static string LoadingScreen_Tip19
			{
				get { return "LoadingScreen_Tip19"; }
			}
			
			public static string LoadingScreen_Tip20
			{
				get { return "LoadingScreen_Tip20"; }
			}
			
			public static string LoadingScreen_Tip21
			{
				get { return "LoadingScreen_Tip21"; }
			}
			
			public static string LoadingScreen_Tip22
			{
				get { return "LoadingScreen_Tip22"; }
			}
			
			public static string LoadingScreen_Tip23
			{
				get { return "LoadingScreen_Tip23"; }
			}
			
			public static string LoadingScreen_Tip24
			{
				get { return "LoadingScreen_Tip24"; }
			}
			
			public static string LoadingScreen_Tip25
			{
				get { return "LoadingScreen_Tip25"; }
			}
			
			public static string LoadingScreen_Tip26
			{
				get { return "LoadingScreen_Tip26"; }
			}
			
			public static string LoadingScreen_Tip27
			{
				get { return "LoadingScreen_Tip27"; }
			}
			
			public static string LoadingScreen_Tip28
			{
				get { return "LoadingScreen_Tip28"; }
			}
			
			/// <summary>
			/// This is the highest-numbered tip. Because the class is not partial, a
			/// LoadingScreen_Tip30 key would have to be added inside this class.
			/// </summary>
			public static string LoadingScreen_Tip29
			{
				get { return "LoadingScreen_Tip29"; }
			}
		}


		/// <summary>
		/// Tutorial is not partial and holds 84 properties. Unlike Relic and Shop, its member names
		/// carry no shared class prefix. Many keys come as Title and Subtitle pairs, listed in
		/// either order; for example, AfterWrathSubtitle comes before AfterWrathTitle. The order of
		/// the declarations has no effect on any value.
		/// </summary>
		public static class Tutorial
		{
			
			public static string PlayerInfoTitle
			{
				get { return "PlayerInfoTitle"; }
			}
			
			public static string PlayerInfoSubtitle
			{
				get { return "PlayerInfoSubtitle"; }
			}
			
			public static string DailyChallengeTutorialTitle
			{
				get { return "DailyChallengeTutorialTitle"; }
			}
			
			public static string DailyChallengeTutorialSubtitle
			{
				get { return "DailyChallengeTutorialSubtitle"; }
			}
			
			public static string AfterWrathSubtitle
			{
				get { return "AfterWrathSubtitle"; }
			}
			
			public static string AfterWrathTitle
			{
				get { return "AfterWrathTitle"; }
			}
			
			public static string ArenaChallengeUnlock
			{
				get { return "ArenaChallengeUnlock"; }
			}
			
			public static string ArenaChallengeUnlockTitle
			{
				get { return "ArenaChallengeUnlockTitle"; }
			}
			
			public static string ArosKeyObjectiveSubtitle
			{
				get { return "ArosKeyObjectiveSubtitle"; }
			}
			
			public static string ArosKeyObjectiveTitle
			{
				get { return "ArosKeyObjectiveTitle"; }
			}
			
			/// <summary>
			/// Attack and Block are the shortest keys in this class and return the single words
			/// "Attack" and "Block".
			/// </summary>
			public static string Attack
			{
				get { return "Attack"; }
			}
			
			public static string Block
			{
				get { return "Block"; }
			}
			
			public static string DefeatDemonTutorialSubtitle
			{
				get { return "DefeatDemonTutorialSubtitle"; }
			}
			
			public static string DefeatDemonTutorialTitle
			{
				get { return "DefeatDemonTutorialTitle"; }
			}
			
			public static string DeliverFirstRelicSubtitle
			{
				get { return "DeliverFirstRelicSubtitle"; }
			}
			
			public static string DeliverFirstRelicTitle
			{
				get { return "DeliverFirstRelicTitle"; }
			}
			
			/// <summary>
			/// DungeonUnlock_prompt is the only key here ending in a lowercase "_prompt", and it
			/// has no Title or Subtitle partner.
			/// </summary>
			public static string DungeonUnlock_prompt
			{
				get { return "DungeonUnlock_prompt"; }
			}
			
			public static string EnterTowerSubtitle
			{
				get { return "EnterTowerSubtitle"; }
			}
			
			public static string EnterTowerTitle
			{
				get { return "EnterTowerTitle"; }
			}
			
			public static string FightXarielSubtitle
			{
				get { return "FightXarielSubtitle"; }
			}
			
			public static string FightXarielTitle
			{
				get { return "FightXarielTitle"; }
			}
			
			/// <summary>
			/// This key spells "Goto" with a lowercase "t", while the title key below spells
			/// "GoTo". Each literal copies its own property's casing, so the two values differ in
			/// that letter as well as in their Subtitle/Title ending.
			/// </summary>
			public static string GotoThroneDoorSubtitle
			{
				get { return "GotoThroneDoorSubtitle"; }
			}
			
			public static string GoToThroneDoorTitle
			{
				get { return "GoToThroneDoorTitle"; }
			}
			
			public static string GoToTowerYard
			{
				get { return "GoToTowerYard"; }
			}
			
			/// <summary>
			/// The main-quest travel button has two Title and Subtitle pairs, one plain and one
			/// with "_Journal" inserted before the Subtitle or Title ending.
			/// </summary>
			public static string MainQuest_TravelButton_Journal_Subtitle
			{
				get { return "MainQuest_TravelButton_Journal_Subtitle"; }
			}
			
			public static string MainQuest_TravelButton_Journal_Title
			{
				get { return "MainQuest_TravelButton_Journal_Title"; }
			}
			
			public static string MainQuest_TravelButton_Subtitle
			{
				get { return "MainQuest_TravelButton_Subtitle"; }
			}
			
			public static string MainQuest_TravelButton_Title
			{
				get { return "MainQuest_TravelButton_Title"; }
			}
			
			public static string MapButton_Title
			{
				get { return "MapButton_Title"; }
			}
			
			/// <summary>
			/// Potion keys use two naming patterns: PotionMenuIntro and PotionInCombat each have a
			/// _Title and _Subtitle key, while PotionUnlock uses numbered steps.
			/// </summary>
			public static string PotionMenuIntro_Title
			{
				get { return "PotionMenuIntro_Title"; }
			}
			
			public static string PotionMenuIntro_Subtitle
			{
				get { return "PotionMenuIntro_Subtitle"; }
			}
			
			public static string PotionInCombat_Subtitle
			{
				get { return "PotionInCombat_Subtitle"; }
			}
			
			public static string PotionInCombat_Title
			{
				get { return "PotionInCombat_Title"; }
			}
			
			/// <summary>
			/// PotionUnlock has steps 1 to 3, and each step has a _help key and an _obj key.
			/// "PotionUnlock_step" + 2 + "_obj" gives "PotionUnlock_step2_obj".
			/// </summary>
			public static string PotionUnlock_step1_help
			{
				get { return "PotionUnlock_step1_help"; }
			}
			
			public static string PotionUnlock_step1_obj
			{
				get { return "PotionUnlock_step1_obj"; }
			}
			
			public static string PotionUnlock_step2_help
			{
				get { return "PotionUnlock_step2_help"; }
			}
			
			public static string PotionUnlock_step2_obj
			{
				get { return "PotionUnlock_step2_obj"; }
			}
			
			public static string PotionUnlock_step3_help
			{
				get { return "PotionUnlock_step3_help"; }
			}
			
			public static string PotionUnlock_step3_obj
			{
				get { return "PotionUnlock_step3_obj"; }
			}
			
			public static string ReturnChestSubtitle
			{
				get { return "ReturnChestSubtitle"; }
			}
			
			public static string ReturnChestTitle
			{
				get { return "ReturnChestTitle"; }
			}
			
			public static string RunTutorialSubtitle
			{
				get { return "RunTutorialSubtitle"; }
			}
			
			public static string RunTutorialSubtitle_TapToRun
			{
				get { return "RunTutorialSubtitle_TapToRun"; }
			}
			
			public static string RunTutorialSubtitle_TapToStop
			{
				get { return "RunTutorialSubtitle_TapToStop"; }
			}
			
			public static string RunTutorialTitle
			{
				get { return "RunTutorialTitle"; }
			}
			
			/// <summary>
			/// The eight ShardEvolver_ keys are single step labels, with no Title/Subtitle split
			/// and no numbering.
			/// </summary>
			public static string ShardEvolver_ConsumeSelect
			{
				get { return "ShardEvolver_ConsumeSelect"; }
			}
			
			public static string ShardEvolver_EmpowerSelect
			{
				get { return "ShardEvolver_EmpowerSelect"; }
			}
			
			public static string ShardEvolver_EvolverReady
			{
				get { return "ShardEvolver_EvolverReady"; }
			}
			
			public static string ShardEvolver_EvolveShard
			{
				get { return "ShardEvolver_EvolveShard"; }
			}
			
			public static string ShardEvolver_TapAnyShard
			{
				get { return "ShardEvolver_TapAnyShard"; }
			}
			
			public static string ShardEvolver_TapAnySocket
			{
				get { return "ShardEvolver_TapAnySocket"; }
			}
			
			public static string ShardEvolver_TapBig
			{
				get { return "ShardEvolver_TapBig"; }
			}
			
			public static string ShardEvolver_TapEvolve
			{
				get { return "ShardEvolver_TapEvolve"; }
			}
			
			public static string SwipeInWrathSubtitle
			{
				get { return "SwipeInWrathSubtitle"; }
			}
			
			public static string SwipeInWrathTitle
			{
				get { return "SwipeInWrathTitle"; }
			}
			
			/// <summary>
			/// SwordUnlock uses the same _help and _obj pattern as PotionUnlock but runs from step
			/// 1 to step 6, giving twelve keys. "SwordUnlock_step" + 4 + "_help" gives
			/// "SwordUnlock_step4_help".
			/// </summary>
			public static string SwordUnlock_step1_help
			{
				get { return "SwordUnlock_step1_help"; }
			}
			
			public static string SwordUnlock_step1_obj
			{
				get { return "SwordUnlock_step1_obj"; }
			}
			
			public static string SwordUnlock_step2_help
			{
				get { return "SwordUnlock_step2_help"; }
			}
			
			public static string SwordUnlock_step2_obj
			{
				get { return "SwordUnlock_step2_obj"; }
			}
			
			public static string SwordUnlock_step3_help
			{
				get { return "SwordUnlock_step3_help"; }
			}
			
			public static string SwordUnlock_step3_obj
			{
				get { return "SwordUnlock_step3_obj"; }
			}
			
			public static string SwordUnlock_step4_help
			{
				get { return "SwordUnlock_step4_help"; }
			}
			
			public static string SwordUnlock_step4_obj
			{
				get { return "SwordUnlock_step4_obj"; }
			}
			
			public static string SwordUnlock_step5_help
			{
				get { return "SwordUnlock_step5_help"; }
			}
			
			public static string SwordUnlock_step5_obj
			{
				get { return "SwordUnlock_step5_obj"; }
			}
			
			public static string SwordUnlock_step6_help
			{
				get { return "SwordUnlock_step6_help"; }
			}
			
			public static string SwordUnlock_step6_obj
			{
				get { return "SwordUnlock_step6_obj"; }
			}
			
			public static string TapToTriggerWrathSubtitle
			{
				get { return "TapToTriggerWrathSubtitle"; }
			}
			
			public static string TapToTriggerWrathTitle
			{
				get { return "TapToTriggerWrathTitle"; }
			}
			
			/// <summary>
			/// The three TutorialDemon keys add a number directly after the name, with no
			/// underscore, unlike the "_stepN_" keys above.
			/// </summary>
			public static string TutorialDemon1
			{
				get { return "TutorialDemon1"; }
			}
			
			public static string TutorialDemon2
			{
				get { return "TutorialDemon2"; }
			}
			
			public static string TutorialDemon3
			{
				get { return "TutorialDemon3"; }
			}
			
			/// <summary>
			/// The map keys cover Waypoint, WorldMap and ZoneMap, but not with the same sets.
			/// Waypoint has all four Map and MapButton Title/Subtitle keys. WorldMap has a Map
			/// pair, a MapButton_Subtitle and a GlobeButton pair, but no MapButton_Title. ZoneMap
			/// has a Map pair and only MapButton_Subtitle.
			/// </summary>
			public static string Waypoint_Map_Subtitle
			{
				get { return "Waypoint_Map_Subtitle"; }
			}
			
			public static string Waypoint_Map_Title
			{
				get { return "Waypoint_Map_Title"; }
			}
			
			public static string Waypoint_MapButton_Title
			{
				get { return "Waypoint_MapButton_Title"; }
			}
			
			public static string Waypoint_MapButton_Subtitle
			{
				get { return "Waypoint_MapButton_Subtitle"; }
			}
			
			public static string WorldMap_GlobeButton_Subtitle
			{
				get { return "WorldMap_GlobeButton_Subtitle"; }
			}
			
			public static string WorldMap_GlobeButton_Title
			{
				get { return "WorldMap_GlobeButton_Title"; }
			}
			
			public static string WorldMap_Map_Title
			{
				get { return "WorldMap_Map_Title"; }
			}
			
			public static string WorldMap_Map_Subtitle
			{
				get { return "WorldMap_Map_Subtitle"; }
			}
			
			public static string WorldMap_MapButton_Subtitle
			{
				get { return "WorldMap_MapButton_Subtitle"; }
			}
			
			public static string ZoneMap_Map_Subtitle
			{
				get { return "ZoneMap_Map_Subtitle"; }
			}
			
			public static string ZoneMap_Map_Title
			{
				get { return "ZoneMap_Map_Title"; }
			}
			
			public static string ZoneMap_MapButton_Subtitle
			{
				// ZoneMap_MapButton_Subtitle is the last Tutorial key. It has no matching
				// ZoneMap_MapButton_Title in this class.
				get { return "ZoneMap_MapButton_Subtitle"; }
			}
		}


		public static partial class UI
		{
			
			/// <summary>
			/// UI is declared partial like QuestObjective, and this declaration adds 45 properties.
			/// The three Button keys are Cancel, Exit and OK, with OK fully upper case.
			/// </summary>
			public static string Button_Cancel
			{
				get { return "Button_Cancel"; }
			}
			
			public static string Button_Exit
			{
				get { return "Button_Exit"; }
			}
			
			public static string Button_OK
			{
				get { return "Button_OK"; }
			}
			
			/// <summary>
			/// Celebration_Info_ has seven keys: BlackIron, Dragonscale, HardCurrency, Levelup,
			/// Potion, Relic and Titanite, listed alphabetically. "Levelup" here has a lowercase
			/// "u".
			/// </summary>
			public static string Celebration_Info_BlackIron
			{
				get { return "Celebration_Info_BlackIron"; }
			}
			
			public static string Celebration_Info_Dragonscale
			{
				get { return "Celebration_Info_Dragonscale"; }
			}
			
			public static string Celebration_Info_HardCurrency
			{
				get { return "Celebration_Info_HardCurrency"; }
			}
			
			public static string Celebration_Info_Levelup
			{
				get { return "Celebration_Info_Levelup"; }
			}
			
			public static string Celebration_Info_Potion
			{
				get { return "Celebration_Info_Potion"; }
			}
			
			public static string Celebration_Info_Relic
			{
				get { return "Celebration_Info_Relic"; }
			}
			
			public static string Celebration_Info_Titanite
			{
				get { return "Celebration_Info_Titanite"; }
			}
			
			/// <summary>
			/// Celebration_LevelUp uses an uppercase "U", while Celebration_Info_Levelup and
			/// Celebration_Title_Levelup use a lowercase one. The returned texts keep these
			/// spellings, so a case-sensitive comparison treats "LevelUp" and "Levelup" as
			/// different.
			/// </summary>
			public static string Celebration_LevelUp
			{
				get { return "Celebration_LevelUp"; }
			}
			
			/// <summary>
			/// The relic-key sub-names use ordinal words (First, Second, Third) rather than digits.
			/// Building a key from a number such as "Celebration_SubName_RelicKey_" + 2 gives text
			/// that matches none of these properties.
			/// </summary>
			public static string Celebration_SubName_RelicKey_First
			{
				get { return "Celebration_SubName_RelicKey_First"; }
			}
			
			public static string Celebration_SubName_RelicKey_Second
			{
				get { return "Celebration_SubName_RelicKey_Second"; }
			}
			
			public static string Celebration_SubName_RelicKey_Third
			{
				get { return "Celebration_SubName_RelicKey_Third"; }
			}
			
			/// <summary>
			/// Celebration_Title_ has nine keys, covering DailyChallenge, Gold, Levelup, Material,
			/// Mission, Potion, RelicChest, RelicKey and RelicReturned. Gold and Mission have Title
			/// keys but no Celebration_Info_ key in this class.
			/// </summary>
			public static string Celebration_Title_DailyChallenge
			{
				get { return "Celebration_Title_DailyChallenge"; }
			}
			
			public static string Celebration_Title_Gold
			{
				get { return "Celebration_Title_Gold"; }
			}
			
			public static string Celebration_Title_Levelup
			{
				get { return "Celebration_Title_Levelup"; }
			}
			
			public static string Celebration_Title_Material
			{
				get { return "Celebration_Title_Material"; }
			}
			
			public static string Celebration_Title_Mission
			{
				get { return "Celebration_Title_Mission"; }
			}
			
			public static string Celebration_Title_Potion
			{
				get { return "Celebration_Title_Potion"; }
			}
			
			public static string Celebration_Title_RelicChest
			{
				get { return "Celebration_Title_RelicChest"; }
			}
			
			public static string Celebration_Title_RelicKey
			{
				get { return "Celebration_Title_RelicKey"; }
			}
			
			public static string Celebration_Title_RelicReturned
			{
				get { return "Celebration_Title_RelicReturned"; }
			}
			
			/// <summary>
			/// CelebrationShardOreModule_TapToOpen has no underscore between "Celebration" and
			/// "ShardOreModule", so a search for the "Celebration_" prefix does not match it.
			/// </summary>
			public static string CelebrationShardOreModule_TapToOpen
			{
				get { return "CelebrationShardOreModule_TapToOpen"; }
			}
			
			public static string CombatPopup_GamePaused
			{
				get { return "CombatPopup_GamePaused"; }
			}
			
			public static string CombatPopup_TapToResume
			{
				get { return "CombatPopup_TapToResume"; }
			}
			
			/// <summary>
			/// The Daily keys in this class cover notifications, connection state, objective
			/// states, remaining time, reward and title text. DailyObjective has three state
			/// variants: _Expired, _Inactive and _Unavailable.
			/// </summary>
			public static string DailyAvailableNotification
			{
				get { return "DailyAvailableNotification"; }
			}
			
			public static string DailyConnecting
			{
				get { return "DailyConnecting"; }
			}
			
			public static string DailyNoConnection
			{
				get { return "DailyNoConnection"; }
			}
			
			public static string DailyNotificationSubtitle
			{
				get { return "DailyNotificationSubtitle"; }
			}
			
			public static string DailyObjective
			{
				get { return "DailyObjective"; }
			}
			
			public static string DailyObjective_Expired
			{
				get { return "DailyObjective_Expired"; }
			}
			
			public static string DailyObjective_Inactive
			{
				get { return "DailyObjective_Inactive"; }
			}
			
			public static string DailyObjective_Unavailable
			{
				get { return "DailyObjective_Unavailable"; }
			}
			
			public static string DailyRemainingTimePrefix
			{
				get { return "DailyRemainingTimePrefix"; }
			}
			
			/// <summary>
			/// This is the only Daily key with a lowercase suffix ("_inactive"), while
			/// DailyObjective_Inactive above capitalises the same word. The two values therefore
			/// differ in case as well as in prefix.
			/// </summary>
			public static string DailyRemainingTimePrefix_inactive
			{
				get { return "DailyRemainingTimePrefix_inactive"; }
			}
			
			public static string DailyRewardTitle
			{
				get { return "DailyRewardTitle"; }
			}
			
			public static string DailySubtitle
			{
				get { return "DailySubtitle"; }
			}
			
			public static string DailyTitle
			{
				get { return "DailyTitle"; }
			}
			
			/// <summary>
			/// DailyDay5RewardName is the only key here that names a numbered day, and no other Day
			/// keys appear in this class.
			/// </summary>
			public static string DailyDay5RewardName
			{
				get { return "DailyDay5RewardName"; }
			}
			
			/// <summary>
			/// The DungeonPopup keys mix lowercase camel-case endings (leaveMessage, leaveButton,
			/// enterButton) with capitalised Title_Enter and Title_Leave. Each value copies its
			/// property's casing exactly.
			/// </summary>
			public static string DungeonPopup_leaveMessage
			{
				get { return "DungeonPopup_leaveMessage"; }
			}
			
			public static string DungeonPopup_leaveButton
			{
				get { return "DungeonPopup_leaveButton"; }
			}
			
			public static string DungeonPopup_Title_Enter
			{
				get { return "DungeonPopup_Title_Enter"; }
			}
			
			public static string DungeonPopup_enterButton
			{
				get { return "DungeonPopup_enterButton"; }
			}
			
			/// <summary>
			/// DungeonPopup_Title_Leave is the last key in this declaration and returns exactly its
			/// own name, like every property above it.
			/// </summary>
			public static string DungeonPopup_Title_Leave
			{
				get { return "DungeonPopup_Title_Leave"; }
			}
		}
	}
}
