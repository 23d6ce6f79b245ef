/*
 * Maps each sprite the UI can name to a fixed integer, and through a SpriteDescriptor attribute to
 * a pair of strings: an atlas name and a sprite name inside that atlas. The values run without
 * gaps from 0 to 763 and are grouped by atlas: effects_additive 1–5, HighResAtlas 6–348, MainQuest
 * 349–370, ScreenEffectsatlas 371–373, Shop 374–394, Tutorial 395–396, UI_HighQuality 397–739 and
 * ZSortedAtlas 740–763. HighResAtlas and UI_HighQuality list the same 343 sprite names in the same
 * order, so a sprite at value n in the first sits at n + 391 in the second. Each member name is
 * the atlas string, an underscore, then the sprite string with any hyphen turned into an
 * underscore, so the exact strings live only in the descriptor.
 */
namespace Seltalio.UI
{
	/// <summary>
	/// A plain int-backed enum without [Flags], and the values are consecutive rather than powers
	/// of two, so combining members with | yields another member or an unnamed number, never a set
	/// of sprites. Casting any int to SpriteID compiles and runs without error; a number outside 0
	/// to 763 gives a value with no member name and no descriptor. Enum.IsDefined is how to catch
	/// that before using the value.
	/// </summary>
	public enum SpriteID
	{
		/// <summary>
		/// Zero is the default of the type, so an unassigned SpriteID field or a fresh array of
		/// them reads as None. It is the only member with no SpriteDescriptor, so anything that
		/// reads the attribute finds nothing here and has to handle None as a case of its own.
		/// </summary>
		None = 0,
		/// <summary>
		/// The first argument of each descriptor is the atlas string and matches the member's
		/// prefix exactly, case included; the second is the sprite name and matches the rest of the
		/// member name. Renaming a member changes neither string, and editing a string changes
		/// neither the member name nor its number, so the two must be kept in step by hand.
		/// </summary>
		[SpriteDescriptor("effects_additive", "flash")]
		effects_additive_flash = 1,
		[SpriteDescriptor("effects_additive", "flashFlare")]
		effects_additive_flashFlare = 2,
		/// <summary>
		/// The sprite string holds a hyphen, which a C# identifier can't, so the member name
		/// carries an underscore in its place. Enum.Parse or Enum.TryParse on
		/// "effects_additive_Halo-full" therefore fails; turning a sprite name back into a member
		/// needs the hyphen swapped first or a search over the descriptors.
		/// </summary>
		[SpriteDescriptor("effects_additive", "Halo-full")]
		effects_additive_Halo_full = 3,
		/// <summary>
		/// Same hyphen rule as the entry above: "Lensflare-full" becomes Lensflare_full in the
		/// member name while the descriptor keeps the hyphen.
		/// </summary>
		[SpriteDescriptor("effects_additive", "Lensflare-full")]
		effects_additive_Lensflare_full = 4,
		/// <summary>
		/// Last of the five effects_additive members, values 1 to 5. A member added to this atlas
		/// with the next free number would sit far from its group in value, since 6 already starts
		/// HighResAtlas; the code here keeps each atlas in one unbroken run.
		/// </summary>
		[SpriteDescriptor("effects_additive", "streak")]
		effects_additive_streak = 5,
		/// <summary>
		/// Start of HighResAtlas, values 6 to 348. Its twin in UI_HighQuality has the same sprite
		/// string at value 6 + 391 = 397. Code that moves between the two atlases by adding or
		/// subtracting 391 depends on both groups keeping the same members in the same order;
		/// inserting into one alone shifts the relation for every later sprite.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "arrow_tooltip_box")]
		HighResAtlas_arrow_tooltip_box = 6,
		[SpriteDescriptor("HighResAtlas", "background")]
		HighResAtlas_background = 7,
		[SpriteDescriptor("HighResAtlas", "background_round_and_square")]
		HighResAtlas_background_round_and_square = 8,
		/// <summary>
		/// The blue, green and orange buttons don't have matching shapes: blue has big, disabled
		/// and simple (10–12); green has big, disabled, long, noActive and simple (16–20); orange
		/// has big, disabled and simple (23–25). Only green has long and noActive, so a
		/// colour-plus-shape lookup built from these names fails for blue_long or orange_noActive.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "button_big_background")]
		HighResAtlas_button_big_background = 9,
		[SpriteDescriptor("HighResAtlas", "button_blue_big")]
		HighResAtlas_button_blue_big = 10,
		[SpriteDescriptor("HighResAtlas", "button_blue_disabled")]
		HighResAtlas_button_blue_disabled = 11,
		[SpriteDescriptor("HighResAtlas", "button_blue_simple")]
		HighResAtlas_button_blue_simple = 12,
		[SpriteDescriptor("HighResAtlas", "button_close_shard_selector")]
		HighResAtlas_button_close_shard_selector = 13,
		[SpriteDescriptor("HighResAtlas", "button_dialoge_forward")]
		HighResAtlas_button_dialoge_forward = 14,
		[SpriteDescriptor("HighResAtlas", "button_feed_shard_socket")]
		HighResAtlas_button_feed_shard_socket = 15,
		[SpriteDescriptor("HighResAtlas", "button_green_big")]
		HighResAtlas_button_green_big = 16,
		[SpriteDescriptor("HighResAtlas", "button_green_disabled")]
		HighResAtlas_button_green_disabled = 17,
		[SpriteDescriptor("HighResAtlas", "button_green_long")]
		HighResAtlas_button_green_long = 18,
		[SpriteDescriptor("HighResAtlas", "button_green_noActive")]
		HighResAtlas_button_green_noActive = 19,
		[SpriteDescriptor("HighResAtlas", "button_green_simple")]
		HighResAtlas_button_green_simple = 20,
		[SpriteDescriptor("HighResAtlas", "button_locked_feature")]
		HighResAtlas_button_locked_feature = 21,
		[SpriteDescriptor("HighResAtlas", "button_options")]
		HighResAtlas_button_options = 22,
		[SpriteDescriptor("HighResAtlas", "button_orange_big")]
		HighResAtlas_button_orange_big = 23,
		[SpriteDescriptor("HighResAtlas", "button_orange_disabled")]
		HighResAtlas_button_orange_disabled = 24,
		[SpriteDescriptor("HighResAtlas", "button_orange_simple")]
		HighResAtlas_button_orange_simple = 25,
		/// <summary>
		/// A single pressed button sprite with no colour in its name, listed alongside the coloured
		/// normal and disabled variants above it.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "button_pressed")]
		HighResAtlas_button_pressed = 26,
		[SpriteDescriptor("HighResAtlas", "button_round_flash")]
		HighResAtlas_button_round_flash = 27,
		[SpriteDescriptor("HighResAtlas", "button_settings_facebook")]
		HighResAtlas_button_settings_facebook = 28,
		[SpriteDescriptor("HighResAtlas", "button_shop_locked")]
		HighResAtlas_button_shop_locked = 29,
		[SpriteDescriptor("HighResAtlas", "button_simple_background")]
		HighResAtlas_button_simple_background = 30,
		[SpriteDescriptor("HighResAtlas", "button_slide_back")]
		HighResAtlas_button_slide_back = 31,
		/// <summary>
		/// The socket family runs 32 to 36 with the bare button_socket first and background,
		/// emboss, flash and shadow after it, and its base value 32 sits just before all four.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "button_socket")]
		HighResAtlas_button_socket = 32,
		[SpriteDescriptor("HighResAtlas", "button_socket_background")]
		HighResAtlas_button_socket_background = 33,
		[SpriteDescriptor("HighResAtlas", "button_socket_emboss")]
		HighResAtlas_button_socket_emboss = 34,
		[SpriteDescriptor("HighResAtlas", "button_socket_flash")]
		HighResAtlas_button_socket_flash = 35,
		[SpriteDescriptor("HighResAtlas", "button_socket_shadow")]
		HighResAtlas_button_socket_shadow = 36,
		/// <summary>
		/// Enemy bars have background, fill and glass (37–39); hero bars have the same three plus
		/// wrath (44–47), and the wrath bar has its own fill and glass (48–49). Code that picks a
		/// bar piece by suffix can rely on background, fill and glass existing for both sides, but
		/// wrath only on the hero side.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "combat_enemy_bar_background")]
		HighResAtlas_combat_enemy_bar_background = 37,
		[SpriteDescriptor("HighResAtlas", "combat_enemy_bar_fill")]
		HighResAtlas_combat_enemy_bar_fill = 38,
		[SpriteDescriptor("HighResAtlas", "combat_enemy_bar_glass")]
		HighResAtlas_combat_enemy_bar_glass = 39,
		[SpriteDescriptor("HighResAtlas", "combat_frame")]
		HighResAtlas_combat_frame = 40,
		[SpriteDescriptor("HighResAtlas", "combat_glow_boss")]
		HighResAtlas_combat_glow_boss = 41,
		[SpriteDescriptor("HighResAtlas", "combat_glow_hero")]
		HighResAtlas_combat_glow_hero = 42,
		[SpriteDescriptor("HighResAtlas", "combat_glow_nemesis")]
		HighResAtlas_combat_glow_nemesis = 43,
		[SpriteDescriptor("HighResAtlas", "combat_hero_bar_background")]
		HighResAtlas_combat_hero_bar_background = 44,
		[SpriteDescriptor("HighResAtlas", "combat_hero_bar_fill")]
		HighResAtlas_combat_hero_bar_fill = 45,
		[SpriteDescriptor("HighResAtlas", "combat_hero_bar_glass")]
		HighResAtlas_combat_hero_bar_glass = 46,
		[SpriteDescriptor("HighResAtlas", "combat_hero_bar_wrath")]
		HighResAtlas_combat_hero_bar_wrath = 47,
		[SpriteDescriptor("HighResAtlas", "combat_hero_wrathbar_fill")]
		HighResAtlas_combat_hero_wrathbar_fill = 48,
		[SpriteDescriptor("HighResAtlas", "combat_hero_wrathbar_glass")]
		HighResAtlas_combat_hero_wrathbar_glass = 49,
		/// <summary>
		/// The combat icons are boss, hero, minion, nemesis and pause (50–54). These are separate
		/// sprites from the icon_boss, icon_minion and icon_nemesis entries further down, which
		/// carry no combat_ prefix.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "combat_icon_boss")]
		HighResAtlas_combat_icon_boss = 50,
		[SpriteDescriptor("HighResAtlas", "combat_icon_hero")]
		HighResAtlas_combat_icon_hero = 51,
		[SpriteDescriptor("HighResAtlas", "combat_icon_minion")]
		HighResAtlas_combat_icon_minion = 52,
		[SpriteDescriptor("HighResAtlas", "combat_icon_nemesis")]
		HighResAtlas_combat_icon_nemesis = 53,
		[SpriteDescriptor("HighResAtlas", "combat_icon_pause")]
		HighResAtlas_combat_icon_pause = 54,
		/// <summary>
		/// Enabled combat shards exist for six elements: chaos 55, life 62, might 63, rage 64,
		/// stamina 65 and wisdom 66. Disabled variants (56–59) exist for chaos, rage, stamina and
		/// wisdom only, so code that maps an element to its disabled sprite has no member for life
		/// or might.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "combat_shard_chaos")]
		HighResAtlas_combat_shard_chaos = 55,
		[SpriteDescriptor("HighResAtlas", "combat_shard_disabled_chaos")]
		HighResAtlas_combat_shard_disabled_chaos = 56,
		[SpriteDescriptor("HighResAtlas", "combat_shard_disabled_rage")]
		HighResAtlas_combat_shard_disabled_rage = 57,
		[SpriteDescriptor("HighResAtlas", "combat_shard_disabled_stamina")]
		HighResAtlas_combat_shard_disabled_stamina = 58,
		[SpriteDescriptor("HighResAtlas", "combat_shard_disabled_wisdom")]
		HighResAtlas_combat_shard_disabled_wisdom = 59,
		/// <summary>
		/// Flash and glow are shared by all shard elements rather than per element, and they sit
		/// between the disabled and enabled runs, which is why the enabled shards are not one
		/// block: chaos at 55 is split off from life through wisdom at 62–66.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "combat_shard_flash")]
		HighResAtlas_combat_shard_flash = 60,
		[SpriteDescriptor("HighResAtlas", "combat_shard_glow")]
		HighResAtlas_combat_shard_glow = 61,
		[SpriteDescriptor("HighResAtlas", "combat_shard_life")]
		HighResAtlas_combat_shard_life = 62,
		[SpriteDescriptor("HighResAtlas", "combat_shard_might")]
		HighResAtlas_combat_shard_might = 63,
		[SpriteDescriptor("HighResAtlas", "combat_shard_rage")]
		HighResAtlas_combat_shard_rage = 64,
		[SpriteDescriptor("HighResAtlas", "combat_shard_stamina")]
		HighResAtlas_combat_shard_stamina = 65,
		[SpriteDescriptor("HighResAtlas", "combat_shard_wisdom")]
		HighResAtlas_combat_shard_wisdom = 66,
		/// <summary>
		/// Shield lights come as blue 68, green 70 and red 71, each without a suffix; a _full
		/// variant follows blue (69) and red (72) but not green. A lookup of
		/// "&lt;colour&gt;_light_full" has nothing to return for green.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "combat_shield")]
		HighResAtlas_combat_shield = 67,
		[SpriteDescriptor("HighResAtlas", "combat_shield_blue_light")]
		HighResAtlas_combat_shield_blue_light = 68,
		[SpriteDescriptor("HighResAtlas", "combat_shield_blue_light_full")]
		HighResAtlas_combat_shield_blue_light_full = 69,
		[SpriteDescriptor("HighResAtlas", "combat_shield_green_light")]
		HighResAtlas_combat_shield_green_light = 70,
		[SpriteDescriptor("HighResAtlas", "combat_shield_red_light")]
		HighResAtlas_combat_shield_red_light = 71,
		[SpriteDescriptor("HighResAtlas", "combat_shield_red_light_full")]
		HighResAtlas_combat_shield_red_light_full = 72,
		/// <summary>
		/// The compass needle, the completion emblem pieces and the coordinates sprite are separate
		/// entries, 73 to 77.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "compass")]
		HighResAtlas_compass = 73,
		[SpriteDescriptor("HighResAtlas", "compass_spike")]
		HighResAtlas_compass_spike = 74,
		[SpriteDescriptor("HighResAtlas", "complete_emblem_crown")]
		HighResAtlas_complete_emblem_crown = 75,
		[SpriteDescriptor("HighResAtlas", "complete_emblem_text")]
		HighResAtlas_complete_emblem_text = 76,
		[SpriteDescriptor("HighResAtlas", "coordinates")]
		HighResAtlas_coordinates = 77,
		/// <summary>
		/// corruption_level at 80 shares its sprite string with UI_HighQuality_corruption_level
		/// (471) and ZSortedAtlas_corruption_level (740). The sprite name alone doesn't pick out
		/// one member; the atlas string is what tells the three apart.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "corruption_dungeon_portrait")]
		HighResAtlas_corruption_dungeon_portrait = 78,
		[SpriteDescriptor("HighResAtlas", "corruption_dungeon_tag")]
		HighResAtlas_corruption_dungeon_tag = 79,
		[SpriteDescriptor("HighResAtlas", "corruption_level")]
		HighResAtlas_corruption_level = 80,
		[SpriteDescriptor("HighResAtlas", "daily_banner")]
		HighResAtlas_daily_banner = 81,
		/// <summary>
		/// The dailyquest group covers button background, bottom and top dividers and the selector,
		/// 82 to 85.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "dailyquest_button_background")]
		HighResAtlas_dailyquest_button_background = 82,
		[SpriteDescriptor("HighResAtlas", "dailyquest_divider_bottom")]
		HighResAtlas_dailyquest_divider_bottom = 83,
		[SpriteDescriptor("HighResAtlas", "dailyquest_divider_top")]
		HighResAtlas_dailyquest_divider_top = 84,
		[SpriteDescriptor("HighResAtlas", "dailyquest_selector")]
		HighResAtlas_dailyquest_selector = 85,
		[SpriteDescriptor("HighResAtlas", "defeat_bg_gradient")]
		HighResAtlas_defeat_bg_gradient = 86,
		[SpriteDescriptor("HighResAtlas", "demon_name_background")]
		HighResAtlas_demon_name_background = 87,
		[SpriteDescriptor("HighResAtlas", "dialoge_background")]
		HighResAtlas_dialoge_background = 88,
		/// <summary>
		/// Explore pieces come in big and small versions, background and frame each: big at 89–90,
		/// small at 98–99, with the icon entries between them because of alphabetical order.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "explore_bigBackground")]
		HighResAtlas_explore_bigBackground = 89,
		[SpriteDescriptor("HighResAtlas", "explore_bigFrame")]
		HighResAtlas_explore_bigFrame = 90,
		[SpriteDescriptor("HighResAtlas", "explore_frames_shadow")]
		HighResAtlas_explore_frames_shadow = 91,
		[SpriteDescriptor("HighResAtlas", "explore_icon_hero")]
		HighResAtlas_explore_icon_hero = 92,
		[SpriteDescriptor("HighResAtlas", "explore_icon_journal")]
		HighResAtlas_explore_icon_journal = 93,
		[SpriteDescriptor("HighResAtlas", "explore_icon_map")]
		HighResAtlas_explore_icon_map = 94,
		/// <summary>
		/// Three potion states in a row: plain 95, empty 96, ready 97. With no other member between
		/// them, the state can be told by the offset from 95 (0, 1 or 2), and that holds only while
		/// the three stay adjacent.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "explore_icon_potion")]
		HighResAtlas_explore_icon_potion = 95,
		[SpriteDescriptor("HighResAtlas", "explore_icon_potion_empty")]
		HighResAtlas_explore_icon_potion_empty = 96,
		[SpriteDescriptor("HighResAtlas", "explore_icon_potion_ready")]
		HighResAtlas_explore_icon_potion_ready = 97,
		[SpriteDescriptor("HighResAtlas", "explore_smallBackground")]
		HighResAtlas_explore_smallBackground = 98,
		[SpriteDescriptor("HighResAtlas", "explore_smallFrame")]
		HighResAtlas_explore_smallFrame = 99,
		[SpriteDescriptor("HighResAtlas", "frame_leatherSteel")]
		HighResAtlas_frame_leatherSteel = 100,
		[SpriteDescriptor("HighResAtlas", "frame_unlock_feature")]
		HighResAtlas_frame_unlock_feature = 101,
		/// <summary>
		/// The gear_material frame entries use the suffixes background, blue_progress, green_light
		/// and green_progress (104–107). materials_popup_material_frame further down uses the same
		/// three colour suffixes (273–275), so the two families can be handled with the same suffix
		/// list.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "gear_material_backgroundbox_glow")]
		HighResAtlas_gear_material_backgroundbox_glow = 102,
		[SpriteDescriptor("HighResAtlas", "gear_material_frame")]
		HighResAtlas_gear_material_frame = 103,
		[SpriteDescriptor("HighResAtlas", "gear_material_frame_background")]
		HighResAtlas_gear_material_frame_background = 104,
		[SpriteDescriptor("HighResAtlas", "gear_material_frame_blue_progress")]
		HighResAtlas_gear_material_frame_blue_progress = 105,
		[SpriteDescriptor("HighResAtlas", "gear_material_frame_green_light")]
		HighResAtlas_gear_material_frame_green_light = 106,
		[SpriteDescriptor("HighResAtlas", "gear_material_frame_green_progress")]
		HighResAtlas_gear_material_frame_green_progress = 107,
		[SpriteDescriptor("HighResAtlas", "gear_material_price_blink")]
		HighResAtlas_gear_material_price_blink = 108,
		[SpriteDescriptor("HighResAtlas", "gear_material_price_progress_fill")]
		HighResAtlas_gear_material_price_progress_fill = 109,
		[SpriteDescriptor("HighResAtlas", "gear_nomaterial_frame_background")]
		HighResAtlas_gear_nomaterial_frame_background = 110,
		[SpriteDescriptor("HighResAtlas", "gear_price_background")]
		HighResAtlas_gear_price_background = 111,
		[SpriteDescriptor("HighResAtlas", "gear_progressbar_background")]
		HighResAtlas_gear_progressbar_background = 112,
		/// <summary>
		/// The icon_ block begins here and runs to icon_zone_map at 236. Its members are in
		/// case-insensitive alphabetical order, except icon_gear_notification, which sits at the
		/// end of the atlas at 348 instead of next to icon_gear_maxlevel.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_arrow_big")]
		HighResAtlas_icon_arrow_big = 113,
		/// <summary>
		/// Seven banners, 114 to 120: dungeon, mistmere, mourngard, thesanctum, thetower,
		/// wintersteeth and woodfall. The plain location icons further down cover mistmere,
		/// thesanctum, thetower, wintersteeth and woodfall, with no mourngard or dungeon, so a
		/// location-to-icon map built from the banner list has two names with no match.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_banner_dungeon")]
		HighResAtlas_icon_banner_dungeon = 114,
		[SpriteDescriptor("HighResAtlas", "icon_banner_mistmere")]
		HighResAtlas_icon_banner_mistmere = 115,
		[SpriteDescriptor("HighResAtlas", "icon_banner_mourngard")]
		HighResAtlas_icon_banner_mourngard = 116,
		[SpriteDescriptor("HighResAtlas", "icon_banner_thesanctum")]
		HighResAtlas_icon_banner_thesanctum = 117,
		[SpriteDescriptor("HighResAtlas", "icon_banner_thetower")]
		HighResAtlas_icon_banner_thetower = 118,
		[SpriteDescriptor("HighResAtlas", "icon_banner_wintersteeth")]
		HighResAtlas_icon_banner_wintersteeth = 119,
		[SpriteDescriptor("HighResAtlas", "icon_banner_woodfall")]
		HighResAtlas_icon_banner_woodfall = 120,
		[SpriteDescriptor("HighResAtlas", "icon_boss")]
		HighResAtlas_icon_boss = 121,
		[SpriteDescriptor("HighResAtlas", "icon_breadcrumb")]
		HighResAtlas_icon_breadcrumb = 122,
		/// <summary>
		/// Celebration icons cover four materials (123–126): blackiron, dragonscale, gold and
		/// titanite. The inventory (157–160) and loot (169–172) icons use the same four names in
		/// the same order, so within each of these three families, material index i in that order
		/// maps to base + i.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_celebration_blackiron")]
		HighResAtlas_icon_celebration_blackiron = 123,
		[SpriteDescriptor("HighResAtlas", "icon_celebration_dragonscale")]
		HighResAtlas_icon_celebration_dragonscale = 124,
		[SpriteDescriptor("HighResAtlas", "icon_celebration_gold")]
		HighResAtlas_icon_celebration_gold = 125,
		[SpriteDescriptor("HighResAtlas", "icon_celebration_titanite")]
		HighResAtlas_icon_celebration_titanite = 126,
		/// <summary>
		/// Four checkmarks: plain 127, big 128, flash 129, medium 130. They follow alphabetical
		/// order, not size order, so medium comes after big.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_checkmark")]
		HighResAtlas_icon_checkmark = 127,
		[SpriteDescriptor("HighResAtlas", "icon_checkmark_big")]
		HighResAtlas_icon_checkmark_big = 128,
		[SpriteDescriptor("HighResAtlas", "icon_checkmark_flash")]
		HighResAtlas_icon_checkmark_flash = 129,
		[SpriteDescriptor("HighResAtlas", "icon_checkmark_medium")]
		HighResAtlas_icon_checkmark_medium = 130,
		[SpriteDescriptor("HighResAtlas", "icon_close")]
		HighResAtlas_icon_close = 131,
		[SpriteDescriptor("HighResAtlas", "icon_cloud")]
		HighResAtlas_icon_cloud = 132,
		/// <summary>
		/// The corrupted icons are boss, dungeon, minion and nemesis (133–136), a different set
		/// from the combat icons, which have hero and pause but no dungeon.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_corrupted_boss")]
		HighResAtlas_icon_corrupted_boss = 133,
		[SpriteDescriptor("HighResAtlas", "icon_corrupted_dungeon")]
		HighResAtlas_icon_corrupted_dungeon = 134,
		[SpriteDescriptor("HighResAtlas", "icon_corrupted_minion")]
		HighResAtlas_icon_corrupted_minion = 135,
		[SpriteDescriptor("HighResAtlas", "icon_corrupted_nemesis")]
		HighResAtlas_icon_corrupted_nemesis = 136,
		[SpriteDescriptor("HighResAtlas", "icon_crack_1")]
		HighResAtlas_icon_crack_1 = 137,
		[SpriteDescriptor("HighResAtlas", "icon_daily")]
		HighResAtlas_icon_daily = 138,
		/// <summary>
		/// Five daily hunt tiers map to four sprites: tier1 139, tier2 140, tiers 3 and 4 both to
		/// tier3_4 at 141, and tier5 142. A tier number can't be turned into a value by adding it
		/// to a base; tier 5 gives 142, not 143.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_dailyhunt_tier1")]
		HighResAtlas_icon_dailyhunt_tier1 = 139,
		[SpriteDescriptor("HighResAtlas", "icon_dailyhunt_tier2")]
		HighResAtlas_icon_dailyhunt_tier2 = 140,
		[SpriteDescriptor("HighResAtlas", "icon_dailyhunt_tier3_4")]
		HighResAtlas_icon_dailyhunt_tier3_4 = 141,
		[SpriteDescriptor("HighResAtlas", "icon_dailyhunt_tier5")]
		HighResAtlas_icon_dailyhunt_tier5 = 142,
		[SpriteDescriptor("HighResAtlas", "icon_device")]
		HighResAtlas_icon_device = 143,
		[SpriteDescriptor("HighResAtlas", "icon_dot")]
		HighResAtlas_icon_dot = 144,
		[SpriteDescriptor("HighResAtlas", "icon_dungeon")]
		HighResAtlas_icon_dungeon = 145,
		[SpriteDescriptor("HighResAtlas", "icon_easy_mission")]
		HighResAtlas_icon_easy_mission = 146,
		[SpriteDescriptor("HighResAtlas", "icon_epic_mission")]
		HighResAtlas_icon_epic_mission = 147,
		[SpriteDescriptor("HighResAtlas", "icon_exit_dungeon")]
		HighResAtlas_icon_exit_dungeon = 148,
		/// <summary>
		/// The gear and shard max-level icons are separate sprites, at 149 and 195.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_gear_maxlevel")]
		HighResAtlas_icon_gear_maxlevel = 149,
		[SpriteDescriptor("HighResAtlas", "icon_ghost_shard")]
		HighResAtlas_icon_ghost_shard = 150,
		[SpriteDescriptor("HighResAtlas", "icon_ghost_shard_flash")]
		HighResAtlas_icon_ghost_shard_flash = 151,
		[SpriteDescriptor("HighResAtlas", "icon_grayGlow")]
		HighResAtlas_icon_grayGlow = 152,
		[SpriteDescriptor("HighResAtlas", "icon_hard_mission")]
		HighResAtlas_icon_hard_mission = 153,
		[SpriteDescriptor("HighResAtlas", "icon_health")]
		HighResAtlas_icon_health = 154,
		[SpriteDescriptor("HighResAtlas", "icon_heroic_socket")]
		HighResAtlas_icon_heroic_socket = 155,
		[SpriteDescriptor("HighResAtlas", "icon_info")]
		HighResAtlas_icon_info = 156,
		[SpriteDescriptor("HighResAtlas", "icon_inventory_blackiron")]
		HighResAtlas_icon_inventory_blackiron = 157,
		[SpriteDescriptor("HighResAtlas", "icon_inventory_dragonscale")]
		HighResAtlas_icon_inventory_dragonscale = 158,
		[SpriteDescriptor("HighResAtlas", "icon_inventory_gold")]
		HighResAtlas_icon_inventory_gold = 159,
		[SpriteDescriptor("HighResAtlas", "icon_inventory_titanite")]
		HighResAtlas_icon_inventory_titanite = 160,
		[SpriteDescriptor("HighResAtlas", "icon_journal_daily")]
		HighResAtlas_icon_journal_daily = 161,
		[SpriteDescriptor("HighResAtlas", "icon_journal_main")]
		HighResAtlas_icon_journal_main = 162,
		[SpriteDescriptor("HighResAtlas", "icon_journal_missions")]
		HighResAtlas_icon_journal_missions = 163,
		[SpriteDescriptor("HighResAtlas", "icon_laurelcrown")]
		HighResAtlas_icon_laurelcrown = 164,
		[SpriteDescriptor("HighResAtlas", "icon_level_background")]
		HighResAtlas_icon_level_background = 165,
		[SpriteDescriptor("HighResAtlas", "icon_level_frame")]
		HighResAtlas_icon_level_frame = 166,
		[SpriteDescriptor("HighResAtlas", "icon_line_relicquest")]
		HighResAtlas_icon_line_relicquest = 167,
		[SpriteDescriptor("HighResAtlas", "icon_loading")]
		HighResAtlas_icon_loading = 168,
		/// <summary>
		/// The loot icons follow the same four-material order as celebration and inventory:
		/// blackiron 169 through titanite 172.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_loot_blackiron")]
		HighResAtlas_icon_loot_blackiron = 169,
		[SpriteDescriptor("HighResAtlas", "icon_loot_dragonscale")]
		HighResAtlas_icon_loot_dragonscale = 170,
		[SpriteDescriptor("HighResAtlas", "icon_loot_gold")]
		HighResAtlas_icon_loot_gold = 171,
		[SpriteDescriptor("HighResAtlas", "icon_loot_titanite")]
		HighResAtlas_icon_loot_titanite = 172,
		[SpriteDescriptor("HighResAtlas", "icon_map_pointer")]
		HighResAtlas_icon_map_pointer = 173,
		[SpriteDescriptor("HighResAtlas", "icon_map_pointer_arrow")]
		HighResAtlas_icon_map_pointer_arrow = 174,
		[SpriteDescriptor("HighResAtlas", "icon_map_quest_daily")]
		HighResAtlas_icon_map_quest_daily = 175,
		[SpriteDescriptor("HighResAtlas", "icon_map_quest_mission")]
		HighResAtlas_icon_map_quest_mission = 176,
		[SpriteDescriptor("HighResAtlas", "icon_map_quest_relic")]
		HighResAtlas_icon_map_quest_relic = 177,
		/// <summary>
		/// The material icons cover only three materials, blackiron 178, dragonscale 179 and
		/// titanite 180, with no gold, so the four-material index used by the loot and inventory
		/// icons is off by one here for titanite and has no entry at all for gold.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_material_blackiron")]
		HighResAtlas_icon_material_blackiron = 178,
		[SpriteDescriptor("HighResAtlas", "icon_material_dragonscale")]
		HighResAtlas_icon_material_dragonscale = 179,
		[SpriteDescriptor("HighResAtlas", "icon_material_titanite")]
		HighResAtlas_icon_material_titanite = 180,
		[SpriteDescriptor("HighResAtlas", "icon_minion")]
		HighResAtlas_icon_minion = 181,
		[SpriteDescriptor("HighResAtlas", "icon_mistmere")]
		HighResAtlas_icon_mistmere = 182,
		[SpriteDescriptor("HighResAtlas", "icon_nemesis")]
		HighResAtlas_icon_nemesis = 183,
		[SpriteDescriptor("HighResAtlas", "icon_npc")]
		HighResAtlas_icon_npc = 184,
		[SpriteDescriptor("HighResAtlas", "icon_options")]
		HighResAtlas_icon_options = 185,
		[SpriteDescriptor("HighResAtlas", "icon_potion_socket")]
		HighResAtlas_icon_potion_socket = 186,
		/// <summary>
		/// Active quest tick 187 and inactive 188 are adjacent, so a boolean can pick between them
		/// as 188 minus one when active.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_quest_tick_active")]
		HighResAtlas_icon_quest_tick_active = 187,
		[SpriteDescriptor("HighResAtlas", "icon_quest_tick_inactive")]
		HighResAtlas_icon_quest_tick_inactive = 188,
		[SpriteDescriptor("HighResAtlas", "icon_questionmark")]
		HighResAtlas_icon_questionmark = 189,
		[SpriteDescriptor("HighResAtlas", "icon_redGlow")]
		HighResAtlas_icon_redGlow = 190,
		[SpriteDescriptor("HighResAtlas", "icon_reward")]
		HighResAtlas_icon_reward = 191,
		[SpriteDescriptor("HighResAtlas", "icon_settings_button_facebook")]
		HighResAtlas_icon_settings_button_facebook = 192,
		/// <summary>
		/// Shard icons run 193 to 199, but maxlevel at 195 sits between life and might. The six
		/// elements therefore don't map to a constant offset: chaos 193 and life 194, then might
		/// 196, rage 197, stamina 198 and wisdom 199.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_shard_chaos")]
		HighResAtlas_icon_shard_chaos = 193,
		[SpriteDescriptor("HighResAtlas", "icon_shard_life")]
		HighResAtlas_icon_shard_life = 194,
		[SpriteDescriptor("HighResAtlas", "icon_shard_maxlevel")]
		HighResAtlas_icon_shard_maxlevel = 195,
		[SpriteDescriptor("HighResAtlas", "icon_shard_might")]
		HighResAtlas_icon_shard_might = 196,
		[SpriteDescriptor("HighResAtlas", "icon_shard_rage")]
		HighResAtlas_icon_shard_rage = 197,
		[SpriteDescriptor("HighResAtlas", "icon_shard_stamina")]
		HighResAtlas_icon_shard_stamina = 198,
		[SpriteDescriptor("HighResAtlas", "icon_shard_wisdom")]
		HighResAtlas_icon_shard_wisdom = 199,
		/// <summary>
		/// Four shop icons, 200 to 203: plain icon_shop, then earn, materials and shop. These are
		/// distinct from the Shop atlas entries at 374 onward, which are in another atlas.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_shop")]
		HighResAtlas_icon_shop = 200,
		[SpriteDescriptor("HighResAtlas", "icon_shop_earn")]
		HighResAtlas_icon_shop_earn = 201,
		[SpriteDescriptor("HighResAtlas", "icon_shop_materials")]
		HighResAtlas_icon_shop_materials = 202,
		[SpriteDescriptor("HighResAtlas", "icon_shop_shop")]
		HighResAtlas_icon_shop_shop = 203,
		[SpriteDescriptor("HighResAtlas", "icon_size_dungeon")]
		HighResAtlas_icon_size_dungeon = 204,
		/// <summary>
		/// The tag pieces background, frame, level, name and size (205–209) share their sprite
		/// strings with UI_HighQuality 596–600. Four of them, all but size, also appear in
		/// ZSortedAtlas, so the sprite string "icon_tag_level" is carried by three different
		/// members.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_tag_background")]
		HighResAtlas_icon_tag_background = 205,
		[SpriteDescriptor("HighResAtlas", "icon_tag_frame")]
		HighResAtlas_icon_tag_frame = 206,
		[SpriteDescriptor("HighResAtlas", "icon_tag_level")]
		HighResAtlas_icon_tag_level = 207,
		[SpriteDescriptor("HighResAtlas", "icon_tag_name")]
		HighResAtlas_icon_tag_name = 208,
		[SpriteDescriptor("HighResAtlas", "icon_tag_size")]
		HighResAtlas_icon_tag_size = 209,
		[SpriteDescriptor("HighResAtlas", "icon_text_separator")]
		HighResAtlas_icon_text_separator = 210,
		[SpriteDescriptor("HighResAtlas", "icon_thesanctum")]
		HighResAtlas_icon_thesanctum = 211,
		[SpriteDescriptor("HighResAtlas", "icon_thetower")]
		HighResAtlas_icon_thetower = 212,
		[SpriteDescriptor("HighResAtlas", "icon_throne")]
		HighResAtlas_icon_throne = 213,
		[SpriteDescriptor("HighResAtlas", "icon_title_gold_line")]
		HighResAtlas_icon_title_gold_line = 214,
		[SpriteDescriptor("HighResAtlas", "icon_title_line")]
		HighResAtlas_icon_title_line = 215,
		/// <summary>
		/// Unlock-shard icons hold the six elements in the order chaos, life, might, rage, stamina,
		/// wisdom at 216–221. The wing icons use the same order at 225–230, so an unlock value plus
		/// 9 gives the matching wing: 216 + 9 = 225 for chaos, 221 + 9 = 230 for wisdom.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_unlock_shard_chaos")]
		HighResAtlas_icon_unlock_shard_chaos = 216,
		[SpriteDescriptor("HighResAtlas", "icon_unlock_shard_life")]
		HighResAtlas_icon_unlock_shard_life = 217,
		[SpriteDescriptor("HighResAtlas", "icon_unlock_shard_might")]
		HighResAtlas_icon_unlock_shard_might = 218,
		[SpriteDescriptor("HighResAtlas", "icon_unlock_shard_rage")]
		HighResAtlas_icon_unlock_shard_rage = 219,
		[SpriteDescriptor("HighResAtlas", "icon_unlock_shard_stamina")]
		HighResAtlas_icon_unlock_shard_stamina = 220,
		[SpriteDescriptor("HighResAtlas", "icon_unlock_shard_wisdom")]
		HighResAtlas_icon_unlock_shard_wisdom = 221,
		[SpriteDescriptor("HighResAtlas", "icon_video")]
		HighResAtlas_icon_video = 222,
		[SpriteDescriptor("HighResAtlas", "icon_warning")]
		HighResAtlas_icon_warning = 223,
		[SpriteDescriptor("HighResAtlas", "icon_waypoint")]
		HighResAtlas_icon_waypoint = 224,
		/// <summary>
		/// Wing icons, chaos 225 to wisdom 230, ordered to match the unlock-shard run above them.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_wings_chaos")]
		HighResAtlas_icon_wings_chaos = 225,
		[SpriteDescriptor("HighResAtlas", "icon_wings_life")]
		HighResAtlas_icon_wings_life = 226,
		[SpriteDescriptor("HighResAtlas", "icon_wings_might")]
		HighResAtlas_icon_wings_might = 227,
		[SpriteDescriptor("HighResAtlas", "icon_wings_rage")]
		HighResAtlas_icon_wings_rage = 228,
		[SpriteDescriptor("HighResAtlas", "icon_wings_stamina")]
		HighResAtlas_icon_wings_stamina = 229,
		[SpriteDescriptor("HighResAtlas", "icon_wings_wisdom")]
		HighResAtlas_icon_wings_wisdom = 230,
		/// <summary>
		/// Location icons: mistmere 182, thesanctum 211, thetower 212, wintersteeth 231 and
		/// woodfall 232. They are scattered through the icon_ block by alphabetical order, not
		/// gathered together, so no base-plus-index arithmetic applies to them.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_wintersteeth")]
		HighResAtlas_icon_wintersteeth = 231,
		[SpriteDescriptor("HighResAtlas", "icon_woodfall")]
		HighResAtlas_icon_woodfall = 232,
		[SpriteDescriptor("HighResAtlas", "icon_world_map")]
		HighResAtlas_icon_world_map = 233,
		[SpriteDescriptor("HighResAtlas", "icon_wrath")]
		HighResAtlas_icon_wrath = 234,
		[SpriteDescriptor("HighResAtlas", "icon_wrath_socket")]
		HighResAtlas_icon_wrath_socket = 235,
		[SpriteDescriptor("HighResAtlas", "icon_zone_map")]
		HighResAtlas_icon_zone_map = 236,
		[SpriteDescriptor("HighResAtlas", "image_round_corners")]
		HighResAtlas_image_round_corners = 237,
		[SpriteDescriptor("HighResAtlas", "inventory_background")]
		HighResAtlas_inventory_background = 238,
		[SpriteDescriptor("HighResAtlas", "inventory_paper_background")]
		HighResAtlas_inventory_paper_background = 239,
		[SpriteDescriptor("HighResAtlas", "journal_blue_background")]
		HighResAtlas_journal_blue_background = 240,
		[SpriteDescriptor("HighResAtlas", "journal_green_background")]
		HighResAtlas_journal_green_background = 241,
		[SpriteDescriptor("HighResAtlas", "journal_lock_feature")]
		HighResAtlas_journal_lock_feature = 242,
		[SpriteDescriptor("HighResAtlas", "journal_red_background")]
		HighResAtlas_journal_red_background = 243,
		[SpriteDescriptor("HighResAtlas", "leather_corner")]
		HighResAtlas_leather_corner = 244,
		[SpriteDescriptor("HighResAtlas", "leather_strap")]
		HighResAtlas_leather_strap = 245,
		/// <summary>
		/// The level-up emblem has four layers, bg, bottom, text and top (246–249). The completion
		/// emblem has only crown and text (75–76), and unlock_emblem_text at 346 stands on its own.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "levelup_emblem_bg")]
		HighResAtlas_levelup_emblem_bg = 246,
		[SpriteDescriptor("HighResAtlas", "levelup_emblem_bottom")]
		HighResAtlas_levelup_emblem_bottom = 247,
		[SpriteDescriptor("HighResAtlas", "levelup_emblem_text")]
		HighResAtlas_levelup_emblem_text = 248,
		[SpriteDescriptor("HighResAtlas", "levelup_emblem_top")]
		HighResAtlas_levelup_emblem_top = 249,
		/// <summary>
		/// The main-quest UI sprites run 250 to 261. They live in HighResAtlas and are separate
		/// from the MainQuest atlas that begins at 349.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "mainquest_banner")]
		HighResAtlas_mainquest_banner = 250,
		[SpriteDescriptor("HighResAtlas", "mainquest_button_background")]
		HighResAtlas_mainquest_button_background = 251,
		[SpriteDescriptor("HighResAtlas", "mainquest_icon_glow")]
		HighResAtlas_mainquest_icon_glow = 252,
		[SpriteDescriptor("HighResAtlas", "mainquest_icon_key")]
		HighResAtlas_mainquest_icon_key = 253,
		[SpriteDescriptor("HighResAtlas", "mainquest_icon_nemesis")]
		HighResAtlas_mainquest_icon_nemesis = 254,
		[SpriteDescriptor("HighResAtlas", "mainquest_icon_objective")]
		HighResAtlas_mainquest_icon_objective = 255,
		[SpriteDescriptor("HighResAtlas", "mainquest_icon_relic")]
		HighResAtlas_mainquest_icon_relic = 256,
		[SpriteDescriptor("HighResAtlas", "mainquest_icon_reward")]
		HighResAtlas_mainquest_icon_reward = 257,
		[SpriteDescriptor("HighResAtlas", "mainquest_icon_tower")]
		HighResAtlas_mainquest_icon_tower = 258,
		[SpriteDescriptor("HighResAtlas", "mainquest_questgiver_frame")]
		HighResAtlas_mainquest_questgiver_frame = 259,
		[SpriteDescriptor("HighResAtlas", "mainquest_reward_background")]
		HighResAtlas_mainquest_reward_background = 260,
		[SpriteDescriptor("HighResAtlas", "mainquest_tracker_line")]
		HighResAtlas_mainquest_tracker_line = 261,
		[SpriteDescriptor("HighResAtlas", "map_banner")]
		HighResAtlas_map_banner = 262,
		/// <summary>
		/// Map container edges: bottom 263, left 264, right 265, top 266, in alphabetical order
		/// rather than clockwise.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "map_container_bottom")]
		HighResAtlas_map_container_bottom = 263,
		[SpriteDescriptor("HighResAtlas", "map_container_left")]
		HighResAtlas_map_container_left = 264,
		[SpriteDescriptor("HighResAtlas", "map_container_right")]
		HighResAtlas_map_container_right = 265,
		[SpriteDescriptor("HighResAtlas", "map_container_top")]
		HighResAtlas_map_container_top = 266,
		[SpriteDescriptor("HighResAtlas", "map_icon_pointer")]
		HighResAtlas_map_icon_pointer = 267,
		[SpriteDescriptor("HighResAtlas", "map_quest_frame")]
		HighResAtlas_map_quest_frame = 268,
		[SpriteDescriptor("HighResAtlas", "map_round_corner_button")]
		HighResAtlas_map_round_corner_button = 269,
		[SpriteDescriptor("HighResAtlas", "map_title_ribbon")]
		HighResAtlas_map_title_ribbon = 270,
		[SpriteDescriptor("HighResAtlas", "materials_popup_frame_background")]
		HighResAtlas_materials_popup_frame_background = 271,
		[SpriteDescriptor("HighResAtlas", "materials_popup_material_frame")]
		HighResAtlas_materials_popup_material_frame = 272,
		/// <summary>
		/// The materials popup frame colour variants (273–275) use the same suffixes as the
		/// gear_material frame (105–107), and in both places blue_progress, green_light and
		/// green_progress follow one another in that order.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "materials_popup_material_frame_blue_progress")]
		HighResAtlas_materials_popup_material_frame_blue_progress = 273,
		[SpriteDescriptor("HighResAtlas", "materials_popup_material_frame_green_light")]
		HighResAtlas_materials_popup_material_frame_green_light = 274,
		[SpriteDescriptor("HighResAtlas", "materials_popup_material_frame_green_progress")]
		HighResAtlas_materials_popup_material_frame_green_progress = 275,
		[SpriteDescriptor("HighResAtlas", "menu_round_corner_button")]
		HighResAtlas_menu_round_corner_button = 276,
		/// <summary>
		/// The mini health bar has three pieces, base, fill and glass (277–279), the same structure
		/// as the combat enemy bars.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "mini_health_bar")]
		HighResAtlas_mini_health_bar = 277,
		[SpriteDescriptor("HighResAtlas", "mini_health_bar_fill")]
		HighResAtlas_mini_health_bar_fill = 278,
		[SpriteDescriptor("HighResAtlas", "mini_health_bar_glass")]
		HighResAtlas_mini_health_bar_glass = 279,
		[SpriteDescriptor("HighResAtlas", "missions_banner")]
		HighResAtlas_missions_banner = 280,
		[SpriteDescriptor("HighResAtlas", "missions_button_background")]
		HighResAtlas_missions_button_background = 281,
		[SpriteDescriptor("HighResAtlas", "missions_reward_frame")]
		HighResAtlas_missions_reward_frame = 282,
		[SpriteDescriptor("HighResAtlas", "missions_reward_frame_background")]
		HighResAtlas_missions_reward_frame_background = 283,
		[SpriteDescriptor("HighResAtlas", "noMaterial_background")]
		HighResAtlas_noMaterial_background = 284,
		[SpriteDescriptor("HighResAtlas", "npc_portrait")]
		HighResAtlas_npc_portrait = 285,
		/// <summary>
		/// Popup corners: bottomLeft 286, bottomRight 287, topLeft 288, topRight 289. Corner index
		/// c from 0 to 3 in that order maps to 286 + c.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "popup_corner_bottomLeft")]
		HighResAtlas_popup_corner_bottomLeft = 286,
		[SpriteDescriptor("HighResAtlas", "popup_corner_bottomRight")]
		HighResAtlas_popup_corner_bottomRight = 287,
		[SpriteDescriptor("HighResAtlas", "popup_corner_topLeft")]
		HighResAtlas_popup_corner_topLeft = 288,
		[SpriteDescriptor("HighResAtlas", "popup_corner_topRight")]
		HighResAtlas_popup_corner_topRight = 289,
		[SpriteDescriptor("HighResAtlas", "popup_leather_button_background")]
		HighResAtlas_popup_leather_button_background = 290,
		[SpriteDescriptor("HighResAtlas", "popup_leather_icon_arrow")]
		HighResAtlas_popup_leather_icon_arrow = 291,
		[SpriteDescriptor("HighResAtlas", "popup_leather_price_background")]
		HighResAtlas_popup_leather_price_background = 292,
		[SpriteDescriptor("HighResAtlas", "popup_leathershadow_button")]
		HighResAtlas_popup_leathershadow_button = 293,
		[SpriteDescriptor("HighResAtlas", "popup_price_buy_button")]
		HighResAtlas_popup_price_buy_button = 294,
		[SpriteDescriptor("HighResAtlas", "popup_reward_frame")]
		HighResAtlas_popup_reward_frame = 295,
		[SpriteDescriptor("HighResAtlas", "popup_reward_icon_goldtick")]
		HighResAtlas_popup_reward_icon_goldtick = 296,
		[SpriteDescriptor("HighResAtlas", "popup_reward_icon_lock")]
		HighResAtlas_popup_reward_icon_lock = 297,
		[SpriteDescriptor("HighResAtlas", "popup_travel_btn_background")]
		HighResAtlas_popup_travel_btn_background = 298,
		[SpriteDescriptor("HighResAtlas", "potion_price_background")]
		HighResAtlas_potion_price_background = 299,
		/// <summary>
		/// The first progress bar has background and glass (300–301) but no fill member, unlike the
		/// combat and mini health bars.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "progressbar1_background")]
		HighResAtlas_progressbar1_background = 300,
		[SpriteDescriptor("HighResAtlas", "progressbar1_glass")]
		HighResAtlas_progressbar1_glass = 301,
		[SpriteDescriptor("HighResAtlas", "questtrack_icon_glow")]
		HighResAtlas_questtrack_icon_glow = 302,
		[SpriteDescriptor("HighResAtlas", "reward_backgroundbox")]
		HighResAtlas_reward_backgroundbox = 303,
		/// <summary>
		/// Ribbons cover mistmere 304, sanctum 305, thetower 306, wintersteeth 307 and woodfall
		/// 308. This one is "sanctum" while the banner and location icons say "thesanctum", so code
		/// that builds "ribbon_" plus a location string finds no member for the sanctum unless that
		/// name is special-cased.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "ribbon_mistmere")]
		HighResAtlas_ribbon_mistmere = 304,
		[SpriteDescriptor("HighResAtlas", "ribbon_sanctum")]
		HighResAtlas_ribbon_sanctum = 305,
		[SpriteDescriptor("HighResAtlas", "ribbon_thetower")]
		HighResAtlas_ribbon_thetower = 306,
		[SpriteDescriptor("HighResAtlas", "ribbon_wintersteeth")]
		HighResAtlas_ribbon_wintersteeth = 307,
		[SpriteDescriptor("HighResAtlas", "ribbon_woodfall")]
		HighResAtlas_ribbon_woodfall = 308,
		[SpriteDescriptor("HighResAtlas", "round_frame_big")]
		HighResAtlas_round_frame_big = 309,
		[SpriteDescriptor("HighResAtlas", "round_frame_small")]
		HighResAtlas_round_frame_small = 310,
		[SpriteDescriptor("HighResAtlas", "setting_background")]
		HighResAtlas_setting_background = 311,
		/// <summary>
		/// Toggle off at 312, on at 313, so on = off + 1.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "settings_icon_toggleOff")]
		HighResAtlas_settings_icon_toggleOff = 312,
		[SpriteDescriptor("HighResAtlas", "settings_icon_toggleOn")]
		HighResAtlas_settings_icon_toggleOn = 313,
		/// <summary>
		/// Four numbered shadow shards, 314 to 317. With no gap, shard k for k from 1 to 4 is at
		/// 313 + k; for k = 3 that gives 316. Any k outside 1 to 4 lands on another sprite or
		/// outside the run.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "shadow_shard1")]
		HighResAtlas_shadow_shard1 = 314,
		[SpriteDescriptor("HighResAtlas", "shadow_shard2")]
		HighResAtlas_shadow_shard2 = 315,
		[SpriteDescriptor("HighResAtlas", "shadow_shard3")]
		HighResAtlas_shadow_shard3 = 316,
		[SpriteDescriptor("HighResAtlas", "shadow_shard4")]
		HighResAtlas_shadow_shard4 = 317,
		[SpriteDescriptor("HighResAtlas", "shard_selected")]
		HighResAtlas_shard_selected = 318,
		/// <summary>
		/// The grey evolver shards are numbered 1 to 4 at 319–322, so shard k is at 318 + k; k = 4
		/// gives 322. Each grey shard sits 5 values above the shadow shard with the same number:
		/// 317 + 5 = 322.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "shardEvolver_grey_shard1")]
		HighResAtlas_shardEvolver_grey_shard1 = 319,
		[SpriteDescriptor("HighResAtlas", "shardEvolver_grey_shard2")]
		HighResAtlas_shardEvolver_grey_shard2 = 320,
		[SpriteDescriptor("HighResAtlas", "shardEvolver_grey_shard3")]
		HighResAtlas_shardEvolver_grey_shard3 = 321,
		[SpriteDescriptor("HighResAtlas", "shardEvolver_grey_shard4")]
		HighResAtlas_shardEvolver_grey_shard4 = 322,
		[SpriteDescriptor("HighResAtlas", "shardEvolver_socket_glow")]
		HighResAtlas_shardEvolver_socket_glow = 323,
		[SpriteDescriptor("HighResAtlas", "shardEvolver_socket_highlight")]
		HighResAtlas_shardEvolver_socket_highlight = 324,
		[SpriteDescriptor("HighResAtlas", "shardEvolver_socket_locked")]
		HighResAtlas_shardEvolver_socket_locked = 325,
		[SpriteDescriptor("HighResAtlas", "shardOre_shadow")]
		HighResAtlas_shardOre_shadow = 326,
		/// <summary>
		/// The shardselector entries mix case, shardselector and shardSelector, and the sprite
		/// strings keep exactly that case. The member names copy it as well, so a case-sensitive
		/// name lookup has to match each one as written.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "shardselector_bottom_pointer")]
		HighResAtlas_shardselector_bottom_pointer = 327,
		[SpriteDescriptor("HighResAtlas", "shardselector_divider")]
		HighResAtlas_shardselector_divider = 328,
		[SpriteDescriptor("HighResAtlas", "shardSelector_price_background")]
		HighResAtlas_shardSelector_price_background = 329,
		[SpriteDescriptor("HighResAtlas", "shardSelector_select")]
		HighResAtlas_shardSelector_select = 330,
		[SpriteDescriptor("HighResAtlas", "shardselector_top_pointer")]
		HighResAtlas_shardselector_top_pointer = 331,
		/// <summary>
		/// Sidebar icons run 332 to 336 (armor, evolver, helmet, shardshop, sword), with their
		/// shadow at 337.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "sidebar_icon_armor")]
		HighResAtlas_sidebar_icon_armor = 332,
		[SpriteDescriptor("HighResAtlas", "sidebar_icon_evolver")]
		HighResAtlas_sidebar_icon_evolver = 333,
		[SpriteDescriptor("HighResAtlas", "sidebar_icon_helmet")]
		HighResAtlas_sidebar_icon_helmet = 334,
		[SpriteDescriptor("HighResAtlas", "sidebar_icon_shardshop")]
		HighResAtlas_sidebar_icon_shardshop = 335,
		[SpriteDescriptor("HighResAtlas", "sidebar_icon_sword")]
		HighResAtlas_sidebar_icon_sword = 336,
		[SpriteDescriptor("HighResAtlas", "sidebar_shadow")]
		HighResAtlas_sidebar_shadow = 337,
		[SpriteDescriptor("HighResAtlas", "slot")]
		HighResAtlas_slot = 338,
		[SpriteDescriptor("HighResAtlas", "socket_select_glow")]
		HighResAtlas_socket_select_glow = 339,
		[SpriteDescriptor("HighResAtlas", "socket_select_highlight")]
		HighResAtlas_socket_select_highlight = 340,
		[SpriteDescriptor("HighResAtlas", "socket_wings")]
		HighResAtlas_socket_wings = 341,
		[SpriteDescriptor("HighResAtlas", "statScreen_icon_emptySocket")]
		HighResAtlas_statScreen_icon_emptySocket = 342,
		[SpriteDescriptor("HighResAtlas", "statScreen_ornament")]
		HighResAtlas_statScreen_ornament = 343,
		[SpriteDescriptor("HighResAtlas", "statScreen_separator")]
		HighResAtlas_statScreen_separator = 344,
		[SpriteDescriptor("HighResAtlas", "tooltip_box_background")]
		HighResAtlas_tooltip_box_background = 345,
		[SpriteDescriptor("HighResAtlas", "unlock_emblem_text")]
		HighResAtlas_unlock_emblem_text = 346,
		[SpriteDescriptor("HighResAtlas", "usermenu_background")]
		HighResAtlas_usermenu_background = 347,
		/// <summary>
		/// The last HighResAtlas member sits at the end of the group rather than in alphabetical
		/// order. Its twin UI_HighQuality_icon_gear_notification has 348 + 391 = 739, so the offset
		/// still holds for this pair.
		/// </summary>
		[SpriteDescriptor("HighResAtlas", "icon_gear_notification")]
		HighResAtlas_icon_gear_notification = 348,
		/// <summary>
		/// MainQuest atlas, values 349 to 370. Its sprite names use camelCase and hyphens where
		/// HighResAtlas mostly uses underscores, so the hyphen-to-underscore rule matters more
		/// often in this group.
		/// </summary>
		[SpriteDescriptor("MainQuest", "breakBarrel")]
		MainQuest_breakBarrel = 349,
		[SpriteDescriptor("MainQuest", "breakCrate")]
		MainQuest_breakCrate = 350,
		[SpriteDescriptor("MainQuest", "breakUrn")]
		MainQuest_breakUrn = 351,
		[SpriteDescriptor("MainQuest", "corruption")]
		MainQuest_corruption = 352,
		/// <summary>
		/// fightDemon and fightDemons (353 and 354) are two separate sprites that differ by a
		/// single trailing letter, so trimming or pluralising a name before a lookup picks the
		/// wrong one.
		/// </summary>
		[SpriteDescriptor("MainQuest", "fightDemon")]
		MainQuest_fightDemon = 353,
		[SpriteDescriptor("MainQuest", "fightDemons")]
		MainQuest_fightDemons = 354,
		/// <summary>
		/// The descriptor keeps the hyphen in "fightNemesis-corrupted"; the member name uses an
		/// underscore.
		/// </summary>
		[SpriteDescriptor("MainQuest", "fightNemesis-corrupted")]
		MainQuest_fightNemesis_corrupted = 355,
		/// <summary>
		/// Six backgrounds in this atlas end in "-background": forest 356, lavaDungeon 359,
		/// mountain 363, ruinDungeon 366, sanctum 367 and tower 369. Building the string as a name
		/// plus "-background" matches the descriptor, whereas the member name ends in
		/// "_background".
		/// </summary>
		[SpriteDescriptor("MainQuest", "forest-background")]
		MainQuest_forest_background = 356,
		[SpriteDescriptor("MainQuest", "freeSoul")]
		MainQuest_freeSoul = 357,
		/// <summary>
		/// The boss sprites are fury-boss 358 and skulk-boss 368, both hyphenated in the
		/// descriptor.
		/// </summary>
		[SpriteDescriptor("MainQuest", "fury-boss")]
		MainQuest_fury_boss = 358,
		[SpriteDescriptor("MainQuest", "lavaDungeon-background")]
		MainQuest_lavaDungeon_background = 359,
		[SpriteDescriptor("MainQuest", "lootBlackiron")]
		MainQuest_lootBlackiron = 360,
		[SpriteDescriptor("MainQuest", "lootDragonscale")]
		MainQuest_lootDragonscale = 361,
		[SpriteDescriptor("MainQuest", "lootTitanite")]
		MainQuest_lootTitanite = 362,
		[SpriteDescriptor("MainQuest", "mountain-background")]
		MainQuest_mountain_background = 363,
		[SpriteDescriptor("MainQuest", "openChest")]
		MainQuest_openChest = 364,
		[SpriteDescriptor("MainQuest", "portal")]
		MainQuest_portal = 365,
		[SpriteDescriptor("MainQuest", "ruinDungeon-background")]
		MainQuest_ruinDungeon_background = 366,
		[SpriteDescriptor("MainQuest", "sanctum-background")]
		MainQuest_sanctum_background = 367,
		[SpriteDescriptor("MainQuest", "skulk-boss")]
		MainQuest_skulk_boss = 368,
		[SpriteDescriptor("MainQuest", "tower-background")]
		MainQuest_tower_background = 369,
		[SpriteDescriptor("MainQuest", "waypoints")]
		MainQuest_waypoints = 370,
		/// <summary>
		/// The underscores in "Scratch_Corner", "Scratch_Sides" and "Scratch_Top" (371–373) are in
		/// the sprite strings themselves, not produced from hyphens. An underscore in a member name
		/// can therefore stand for either character, and only the descriptor tells which.
		/// </summary>
		[SpriteDescriptor("ScreenEffectsatlas", "Scratch_Corner")]
		ScreenEffectsatlas_Scratch_Corner = 371,
		[SpriteDescriptor("ScreenEffectsatlas", "Scratch_Sides")]
		ScreenEffectsatlas_Scratch_Sides = 372,
		[SpriteDescriptor("ScreenEffectsatlas", "Scratch_Top")]
		ScreenEffectsatlas_Scratch_Top = 373,
		/// <summary>
		/// Shop atlas, values 374 to 394. The sprite strings start with icon_shop_ or shop_, so
		/// member names such as Shop_shop_button_background repeat the word, because the atlas
		/// prefix is added in front of a sprite string that already starts with it.
		/// </summary>
		[SpriteDescriptor("Shop", "icon_shop_bag_gold")]
		Shop_icon_shop_bag_gold = 374,
		[SpriteDescriptor("Shop", "icon_shop_bundle1")]
		Shop_icon_shop_bundle1 = 375,
		/// <summary>
		/// Chests cover blackiron, dragonscale, gold, restore and titanite (376–380); crates cover
		/// only the four materials (381–384). Because restore sits between gold and titanite, chest
		/// titanite is at 380 while crate titanite is at 384, so the two families don't share one
		/// material offset.
		/// </summary>
		[SpriteDescriptor("Shop", "icon_shop_chest_blackiron")]
		Shop_icon_shop_chest_blackiron = 376,
		[SpriteDescriptor("Shop", "icon_shop_chest_dragonscale")]
		Shop_icon_shop_chest_dragonscale = 377,
		[SpriteDescriptor("Shop", "icon_shop_chest_gold")]
		Shop_icon_shop_chest_gold = 378,
		[SpriteDescriptor("Shop", "icon_shop_chest_restore")]
		Shop_icon_shop_chest_restore = 379,
		[SpriteDescriptor("Shop", "icon_shop_chest_titanite")]
		Shop_icon_shop_chest_titanite = 380,
		[SpriteDescriptor("Shop", "icon_shop_crate_blackiron")]
		Shop_icon_shop_crate_blackiron = 381,
		[SpriteDescriptor("Shop", "icon_shop_crate_dragonscale")]
		Shop_icon_shop_crate_dragonscale = 382,
		[SpriteDescriptor("Shop", "icon_shop_crate_gold")]
		Shop_icon_shop_crate_gold = 383,
		[SpriteDescriptor("Shop", "icon_shop_crate_titanite")]
		Shop_icon_shop_crate_titanite = 384,
		/// <summary>
		/// The double-XP icon is the last of the shop icons at 385, before the button and price
		/// background entries.
		/// </summary>
		[SpriteDescriptor("Shop", "icon_shop_doublexp")]
		Shop_icon_shop_doublexp = 385,
		[SpriteDescriptor("Shop", "shop_bigbutton_background")]
		Shop_shop_bigbutton_background = 386,
		[SpriteDescriptor("Shop", "shop_button_background")]
		Shop_shop_button_background = 387,
		/// <summary>
		/// Each shop button position has a normal and a pressed sprite with pressed = normal + 1:
		/// left 388 and 389, middle 390 and 391, right 393 and 394. shop_price_background at 392
		/// sits between middle and right, so the three positions are not evenly spaced.
		/// </summary>
		[SpriteDescriptor("Shop", "shop_left_button")]
		Shop_shop_left_button = 388,
		[SpriteDescriptor("Shop", "shop_left_button_pressed")]
		Shop_shop_left_button_pressed = 389,
		[SpriteDescriptor("Shop", "shop_middle_button")]
		Shop_shop_middle_button = 390,
		[SpriteDescriptor("Shop", "shop_middle_button_pressed")]
		Shop_shop_middle_button_pressed = 391,
		[SpriteDescriptor("Shop", "shop_price_background")]
		Shop_shop_price_background = 392,
		[SpriteDescriptor("Shop", "shop_right_button")]
		Shop_shop_right_button = 393,
		[SpriteDescriptor("Shop", "shop_right_button_pressed")]
		Shop_shop_right_button_pressed = 394,
		/// <summary>
		/// Tutorial atlas has two sprites, 395 and 396. "arrow" here is a different sprite from
		/// HighResAtlas arrow_tooltip_box and icon_arrow_big, which live in another atlas.
		/// </summary>
		[SpriteDescriptor("Tutorial", "arrow")]
		Tutorial_arrow = 395,
		[SpriteDescriptor("Tutorial", "hand_icon")]
		Tutorial_hand_icon = 396,
		/// <summary>
		/// Start of UI_HighQuality, values 397 to 739. Each member mirrors the HighResAtlas member
		/// 391 below it with the same sprite string, as here: 397 - 391 = 6,
		/// HighResAtlas_arrow_tooltip_box.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "arrow_tooltip_box")]
		UI_HighQuality_arrow_tooltip_box = 397,
		[SpriteDescriptor("UI_HighQuality", "background")]
		UI_HighQuality_background = 398,
		[SpriteDescriptor("UI_HighQuality", "background_round_and_square")]
		UI_HighQuality_background_round_and_square = 399,
		[SpriteDescriptor("UI_HighQuality", "button_big_background")]
		UI_HighQuality_button_big_background = 400,
		[SpriteDescriptor("UI_HighQuality", "button_blue_big")]
		UI_HighQuality_button_blue_big = 401,
		[SpriteDescriptor("UI_HighQuality", "button_blue_disabled")]
		UI_HighQuality_button_blue_disabled = 402,
		[SpriteDescriptor("UI_HighQuality", "button_blue_simple")]
		UI_HighQuality_button_blue_simple = 403,
		[SpriteDescriptor("UI_HighQuality", "button_close_shard_selector")]
		UI_HighQuality_button_close_shard_selector = 404,
		[SpriteDescriptor("UI_HighQuality", "button_dialoge_forward")]
		UI_HighQuality_button_dialoge_forward = 405,
		[SpriteDescriptor("UI_HighQuality", "button_feed_shard_socket")]
		UI_HighQuality_button_feed_shard_socket = 406,
		[SpriteDescriptor("UI_HighQuality", "button_green_big")]
		UI_HighQuality_button_green_big = 407,
		[SpriteDescriptor("UI_HighQuality", "button_green_disabled")]
		UI_HighQuality_button_green_disabled = 408,
		[SpriteDescriptor("UI_HighQuality", "button_green_long")]
		UI_HighQuality_button_green_long = 409,
		[SpriteDescriptor("UI_HighQuality", "button_green_noActive")]
		UI_HighQuality_button_green_noActive = 410,
		[SpriteDescriptor("UI_HighQuality", "button_green_simple")]
		UI_HighQuality_button_green_simple = 411,
		[SpriteDescriptor("UI_HighQuality", "button_locked_feature")]
		UI_HighQuality_button_locked_feature = 412,
		[SpriteDescriptor("UI_HighQuality", "button_options")]
		UI_HighQuality_button_options = 413,
		[SpriteDescriptor("UI_HighQuality", "button_orange_big")]
		UI_HighQuality_button_orange_big = 414,
		[SpriteDescriptor("UI_HighQuality", "button_orange_disabled")]
		UI_HighQuality_button_orange_disabled = 415,
		[SpriteDescriptor("UI_HighQuality", "button_orange_simple")]
		UI_HighQuality_button_orange_simple = 416,
		[SpriteDescriptor("UI_HighQuality", "button_pressed")]
		UI_HighQuality_button_pressed = 417,
		[SpriteDescriptor("UI_HighQuality", "button_round_flash")]
		UI_HighQuality_button_round_flash = 418,
		[SpriteDescriptor("UI_HighQuality", "button_settings_facebook")]
		UI_HighQuality_button_settings_facebook = 419,
		[SpriteDescriptor("UI_HighQuality", "button_shop_locked")]
		UI_HighQuality_button_shop_locked = 420,
		[SpriteDescriptor("UI_HighQuality", "button_simple_background")]
		UI_HighQuality_button_simple_background = 421,
		[SpriteDescriptor("UI_HighQuality", "button_slide_back")]
		UI_HighQuality_button_slide_back = 422,
		[SpriteDescriptor("UI_HighQuality", "button_socket")]
		UI_HighQuality_button_socket = 423,
		[SpriteDescriptor("UI_HighQuality", "button_socket_background")]
		UI_HighQuality_button_socket_background = 424,
		[SpriteDescriptor("UI_HighQuality", "button_socket_emboss")]
		UI_HighQuality_button_socket_emboss = 425,
		[SpriteDescriptor("UI_HighQuality", "button_socket_flash")]
		UI_HighQuality_button_socket_flash = 426,
		[SpriteDescriptor("UI_HighQuality", "button_socket_shadow")]
		UI_HighQuality_button_socket_shadow = 427,
		[SpriteDescriptor("UI_HighQuality", "combat_enemy_bar_background")]
		UI_HighQuality_combat_enemy_bar_background = 428,
		[SpriteDescriptor("UI_HighQuality", "combat_enemy_bar_fill")]
		UI_HighQuality_combat_enemy_bar_fill = 429,
		[SpriteDescriptor("UI_HighQuality", "combat_enemy_bar_glass")]
		UI_HighQuality_combat_enemy_bar_glass = 430,
		[SpriteDescriptor("UI_HighQuality", "combat_frame")]
		UI_HighQuality_combat_frame = 431,
		[SpriteDescriptor("UI_HighQuality", "combat_glow_boss")]
		UI_HighQuality_combat_glow_boss = 432,
		[SpriteDescriptor("UI_HighQuality", "combat_glow_hero")]
		UI_HighQuality_combat_glow_hero = 433,
		[SpriteDescriptor("UI_HighQuality", "combat_glow_nemesis")]
		UI_HighQuality_combat_glow_nemesis = 434,
		[SpriteDescriptor("UI_HighQuality", "combat_hero_bar_background")]
		UI_HighQuality_combat_hero_bar_background = 435,
		[SpriteDescriptor("UI_HighQuality", "combat_hero_bar_fill")]
		UI_HighQuality_combat_hero_bar_fill = 436,
		[SpriteDescriptor("UI_HighQuality", "combat_hero_bar_glass")]
		UI_HighQuality_combat_hero_bar_glass = 437,
		[SpriteDescriptor("UI_HighQuality", "combat_hero_bar_wrath")]
		UI_HighQuality_combat_hero_bar_wrath = 438,
		[SpriteDescriptor("UI_HighQuality", "combat_hero_wrathbar_fill")]
		UI_HighQuality_combat_hero_wrathbar_fill = 439,
		[SpriteDescriptor("UI_HighQuality", "combat_hero_wrathbar_glass")]
		UI_HighQuality_combat_hero_wrathbar_glass = 440,
		[SpriteDescriptor("UI_HighQuality", "combat_icon_boss")]
		UI_HighQuality_combat_icon_boss = 441,
		[SpriteDescriptor("UI_HighQuality", "combat_icon_hero")]
		UI_HighQuality_combat_icon_hero = 442,
		[SpriteDescriptor("UI_HighQuality", "combat_icon_minion")]
		UI_HighQuality_combat_icon_minion = 443,
		[SpriteDescriptor("UI_HighQuality", "combat_icon_nemesis")]
		UI_HighQuality_combat_icon_nemesis = 444,
		[SpriteDescriptor("UI_HighQuality", "combat_icon_pause")]
		UI_HighQuality_combat_icon_pause = 445,
		/// <summary>
		/// The UI_HighQuality combat shards run 446 to 457, matching HighResAtlas 55 to 66. They
		/// inherit the same gaps, so disabled variants again exist only for chaos, rage, stamina
		/// and wisdom.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "combat_shard_chaos")]
		UI_HighQuality_combat_shard_chaos = 446,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_disabled_chaos")]
		UI_HighQuality_combat_shard_disabled_chaos = 447,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_disabled_rage")]
		UI_HighQuality_combat_shard_disabled_rage = 448,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_disabled_stamina")]
		UI_HighQuality_combat_shard_disabled_stamina = 449,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_disabled_wisdom")]
		UI_HighQuality_combat_shard_disabled_wisdom = 450,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_flash")]
		UI_HighQuality_combat_shard_flash = 451,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_glow")]
		UI_HighQuality_combat_shard_glow = 452,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_life")]
		UI_HighQuality_combat_shard_life = 453,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_might")]
		UI_HighQuality_combat_shard_might = 454,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_rage")]
		UI_HighQuality_combat_shard_rage = 455,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_stamina")]
		UI_HighQuality_combat_shard_stamina = 456,
		[SpriteDescriptor("UI_HighQuality", "combat_shard_wisdom")]
		UI_HighQuality_combat_shard_wisdom = 457,
		[SpriteDescriptor("UI_HighQuality", "combat_shield")]
		UI_HighQuality_combat_shield = 458,
		[SpriteDescriptor("UI_HighQuality", "combat_shield_blue_light")]
		UI_HighQuality_combat_shield_blue_light = 459,
		[SpriteDescriptor("UI_HighQuality", "combat_shield_blue_light_full")]
		UI_HighQuality_combat_shield_blue_light_full = 460,
		[SpriteDescriptor("UI_HighQuality", "combat_shield_green_light")]
		UI_HighQuality_combat_shield_green_light = 461,
		[SpriteDescriptor("UI_HighQuality", "combat_shield_red_light")]
		UI_HighQuality_combat_shield_red_light = 462,
		[SpriteDescriptor("UI_HighQuality", "combat_shield_red_light_full")]
		UI_HighQuality_combat_shield_red_light_full = 463,
		[SpriteDescriptor("UI_HighQuality", "compass")]
		UI_HighQuality_compass = 464,
		[SpriteDescriptor("UI_HighQuality", "compass_spike")]
		UI_HighQuality_compass_spike = 465,
		[SpriteDescriptor("UI_HighQuality", "complete_emblem_crown")]
		UI_HighQuality_complete_emblem_crown = 466,
		[SpriteDescriptor("UI_HighQuality", "complete_emblem_text")]
		UI_HighQuality_complete_emblem_text = 467,
		[SpriteDescriptor("UI_HighQuality", "coordinates")]
		UI_HighQuality_coordinates = 468,
		[SpriteDescriptor("UI_HighQuality", "corruption_dungeon_portrait")]
		UI_HighQuality_corruption_dungeon_portrait = 469,
		[SpriteDescriptor("UI_HighQuality", "corruption_dungeon_tag")]
		UI_HighQuality_corruption_dungeon_tag = 470,
		[SpriteDescriptor("UI_HighQuality", "corruption_level")]
		UI_HighQuality_corruption_level = 471,
		[SpriteDescriptor("UI_HighQuality", "daily_banner")]
		UI_HighQuality_daily_banner = 472,
		[SpriteDescriptor("UI_HighQuality", "dailyquest_button_background")]
		UI_HighQuality_dailyquest_button_background = 473,
		[SpriteDescriptor("UI_HighQuality", "dailyquest_divider_bottom")]
		UI_HighQuality_dailyquest_divider_bottom = 474,
		[SpriteDescriptor("UI_HighQuality", "dailyquest_divider_top")]
		UI_HighQuality_dailyquest_divider_top = 475,
		[SpriteDescriptor("UI_HighQuality", "dailyquest_selector")]
		UI_HighQuality_dailyquest_selector = 476,
		[SpriteDescriptor("UI_HighQuality", "defeat_bg_gradient")]
		UI_HighQuality_defeat_bg_gradient = 477,
		[SpriteDescriptor("UI_HighQuality", "demon_name_background")]
		UI_HighQuality_demon_name_background = 478,
		[SpriteDescriptor("UI_HighQuality", "dialoge_background")]
		UI_HighQuality_dialoge_background = 479,
		[SpriteDescriptor("UI_HighQuality", "explore_bigBackground")]
		UI_HighQuality_explore_bigBackground = 480,
		[SpriteDescriptor("UI_HighQuality", "explore_bigFrame")]
		UI_HighQuality_explore_bigFrame = 481,
		[SpriteDescriptor("UI_HighQuality", "explore_frames_shadow")]
		UI_HighQuality_explore_frames_shadow = 482,
		[SpriteDescriptor("UI_HighQuality", "explore_icon_hero")]
		UI_HighQuality_explore_icon_hero = 483,
		[SpriteDescriptor("UI_HighQuality", "explore_icon_journal")]
		UI_HighQuality_explore_icon_journal = 484,
		[SpriteDescriptor("UI_HighQuality", "explore_icon_map")]
		UI_HighQuality_explore_icon_map = 485,
		[SpriteDescriptor("UI_HighQuality", "explore_icon_potion")]
		UI_HighQuality_explore_icon_potion = 486,
		[SpriteDescriptor("UI_HighQuality", "explore_icon_potion_empty")]
		UI_HighQuality_explore_icon_potion_empty = 487,
		[SpriteDescriptor("UI_HighQuality", "explore_icon_potion_ready")]
		UI_HighQuality_explore_icon_potion_ready = 488,
		[SpriteDescriptor("UI_HighQuality", "explore_smallBackground")]
		UI_HighQuality_explore_smallBackground = 489,
		[SpriteDescriptor("UI_HighQuality", "explore_smallFrame")]
		UI_HighQuality_explore_smallFrame = 490,
		[SpriteDescriptor("UI_HighQuality", "frame_leatherSteel")]
		UI_HighQuality_frame_leatherSteel = 491,
		[SpriteDescriptor("UI_HighQuality", "frame_unlock_feature")]
		UI_HighQuality_frame_unlock_feature = 492,
		[SpriteDescriptor("UI_HighQuality", "gear_material_backgroundbox_glow")]
		UI_HighQuality_gear_material_backgroundbox_glow = 493,
		[SpriteDescriptor("UI_HighQuality", "gear_material_frame")]
		UI_HighQuality_gear_material_frame = 494,
		[SpriteDescriptor("UI_HighQuality", "gear_material_frame_background")]
		UI_HighQuality_gear_material_frame_background = 495,
		[SpriteDescriptor("UI_HighQuality", "gear_material_frame_blue_progress")]
		UI_HighQuality_gear_material_frame_blue_progress = 496,
		[SpriteDescriptor("UI_HighQuality", "gear_material_frame_green_light")]
		UI_HighQuality_gear_material_frame_green_light = 497,
		[SpriteDescriptor("UI_HighQuality", "gear_material_frame_green_progress")]
		UI_HighQuality_gear_material_frame_green_progress = 498,
		[SpriteDescriptor("UI_HighQuality", "gear_material_price_blink")]
		UI_HighQuality_gear_material_price_blink = 499,
		[SpriteDescriptor("UI_HighQuality", "gear_material_price_progress_fill")]
		UI_HighQuality_gear_material_price_progress_fill = 500,
		[SpriteDescriptor("UI_HighQuality", "gear_nomaterial_frame_background")]
		UI_HighQuality_gear_nomaterial_frame_background = 501,
		[SpriteDescriptor("UI_HighQuality", "gear_price_background")]
		UI_HighQuality_gear_price_background = 502,
		[SpriteDescriptor("UI_HighQuality", "gear_progressbar_background")]
		UI_HighQuality_gear_progressbar_background = 503,
		/// <summary>
		/// The UI_HighQuality icon_ block runs 504 to 627, mirroring 113 to 236, so every
		/// base-plus-index relation noted for the HighResAtlas icons holds here with 391 added to
		/// the base.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "icon_arrow_big")]
		UI_HighQuality_icon_arrow_big = 504,
		[SpriteDescriptor("UI_HighQuality", "icon_banner_dungeon")]
		UI_HighQuality_icon_banner_dungeon = 505,
		[SpriteDescriptor("UI_HighQuality", "icon_banner_mistmere")]
		UI_HighQuality_icon_banner_mistmere = 506,
		[SpriteDescriptor("UI_HighQuality", "icon_banner_mourngard")]
		UI_HighQuality_icon_banner_mourngard = 507,
		[SpriteDescriptor("UI_HighQuality", "icon_banner_thesanctum")]
		UI_HighQuality_icon_banner_thesanctum = 508,
		[SpriteDescriptor("UI_HighQuality", "icon_banner_thetower")]
		UI_HighQuality_icon_banner_thetower = 509,
		[SpriteDescriptor("UI_HighQuality", "icon_banner_wintersteeth")]
		UI_HighQuality_icon_banner_wintersteeth = 510,
		[SpriteDescriptor("UI_HighQuality", "icon_banner_woodfall")]
		UI_HighQuality_icon_banner_woodfall = 511,
		[SpriteDescriptor("UI_HighQuality", "icon_boss")]
		UI_HighQuality_icon_boss = 512,
		[SpriteDescriptor("UI_HighQuality", "icon_breadcrumb")]
		UI_HighQuality_icon_breadcrumb = 513,
		[SpriteDescriptor("UI_HighQuality", "icon_celebration_blackiron")]
		UI_HighQuality_icon_celebration_blackiron = 514,
		[SpriteDescriptor("UI_HighQuality", "icon_celebration_dragonscale")]
		UI_HighQuality_icon_celebration_dragonscale = 515,
		[SpriteDescriptor("UI_HighQuality", "icon_celebration_gold")]
		UI_HighQuality_icon_celebration_gold = 516,
		[SpriteDescriptor("UI_HighQuality", "icon_celebration_titanite")]
		UI_HighQuality_icon_celebration_titanite = 517,
		[SpriteDescriptor("UI_HighQuality", "icon_checkmark")]
		UI_HighQuality_icon_checkmark = 518,
		[SpriteDescriptor("UI_HighQuality", "icon_checkmark_big")]
		UI_HighQuality_icon_checkmark_big = 519,
		[SpriteDescriptor("UI_HighQuality", "icon_checkmark_flash")]
		UI_HighQuality_icon_checkmark_flash = 520,
		[SpriteDescriptor("UI_HighQuality", "icon_checkmark_medium")]
		UI_HighQuality_icon_checkmark_medium = 521,
		[SpriteDescriptor("UI_HighQuality", "icon_close")]
		UI_HighQuality_icon_close = 522,
		[SpriteDescriptor("UI_HighQuality", "icon_cloud")]
		UI_HighQuality_icon_cloud = 523,
		[SpriteDescriptor("UI_HighQuality", "icon_corrupted_boss")]
		UI_HighQuality_icon_corrupted_boss = 524,
		[SpriteDescriptor("UI_HighQuality", "icon_corrupted_dungeon")]
		UI_HighQuality_icon_corrupted_dungeon = 525,
		[SpriteDescriptor("UI_HighQuality", "icon_corrupted_minion")]
		UI_HighQuality_icon_corrupted_minion = 526,
		[SpriteDescriptor("UI_HighQuality", "icon_corrupted_nemesis")]
		UI_HighQuality_icon_corrupted_nemesis = 527,
		[SpriteDescriptor("UI_HighQuality", "icon_crack_1")]
		UI_HighQuality_icon_crack_1 = 528,
		[SpriteDescriptor("UI_HighQuality", "icon_daily")]
		UI_HighQuality_icon_daily = 529,
		/// <summary>
		/// Daily hunt tiers in this atlas: tier1 530, tier2 531, tier3_4 532, tier5 533. As in
		/// HighResAtlas, tiers 3 and 4 share one sprite.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "icon_dailyhunt_tier1")]
		UI_HighQuality_icon_dailyhunt_tier1 = 530,
		[SpriteDescriptor("UI_HighQuality", "icon_dailyhunt_tier2")]
		UI_HighQuality_icon_dailyhunt_tier2 = 531,
		[SpriteDescriptor("UI_HighQuality", "icon_dailyhunt_tier3_4")]
		UI_HighQuality_icon_dailyhunt_tier3_4 = 532,
		[SpriteDescriptor("UI_HighQuality", "icon_dailyhunt_tier5")]
		UI_HighQuality_icon_dailyhunt_tier5 = 533,
		[SpriteDescriptor("UI_HighQuality", "icon_device")]
		UI_HighQuality_icon_device = 534,
		[SpriteDescriptor("UI_HighQuality", "icon_dot")]
		UI_HighQuality_icon_dot = 535,
		[SpriteDescriptor("UI_HighQuality", "icon_dungeon")]
		UI_HighQuality_icon_dungeon = 536,
		[SpriteDescriptor("UI_HighQuality", "icon_easy_mission")]
		UI_HighQuality_icon_easy_mission = 537,
		[SpriteDescriptor("UI_HighQuality", "icon_epic_mission")]
		UI_HighQuality_icon_epic_mission = 538,
		[SpriteDescriptor("UI_HighQuality", "icon_exit_dungeon")]
		UI_HighQuality_icon_exit_dungeon = 539,
		[SpriteDescriptor("UI_HighQuality", "icon_gear_maxlevel")]
		UI_HighQuality_icon_gear_maxlevel = 540,
		[SpriteDescriptor("UI_HighQuality", "icon_ghost_shard")]
		UI_HighQuality_icon_ghost_shard = 541,
		[SpriteDescriptor("UI_HighQuality", "icon_ghost_shard_flash")]
		UI_HighQuality_icon_ghost_shard_flash = 542,
		[SpriteDescriptor("UI_HighQuality", "icon_grayGlow")]
		UI_HighQuality_icon_grayGlow = 543,
		[SpriteDescriptor("UI_HighQuality", "icon_hard_mission")]
		UI_HighQuality_icon_hard_mission = 544,
		[SpriteDescriptor("UI_HighQuality", "icon_health")]
		UI_HighQuality_icon_health = 545,
		[SpriteDescriptor("UI_HighQuality", "icon_heroic_socket")]
		UI_HighQuality_icon_heroic_socket = 546,
		[SpriteDescriptor("UI_HighQuality", "icon_info")]
		UI_HighQuality_icon_info = 547,
		[SpriteDescriptor("UI_HighQuality", "icon_inventory_blackiron")]
		UI_HighQuality_icon_inventory_blackiron = 548,
		[SpriteDescriptor("UI_HighQuality", "icon_inventory_dragonscale")]
		UI_HighQuality_icon_inventory_dragonscale = 549,
		[SpriteDescriptor("UI_HighQuality", "icon_inventory_gold")]
		UI_HighQuality_icon_inventory_gold = 550,
		[SpriteDescriptor("UI_HighQuality", "icon_inventory_titanite")]
		UI_HighQuality_icon_inventory_titanite = 551,
		[SpriteDescriptor("UI_HighQuality", "icon_journal_daily")]
		UI_HighQuality_icon_journal_daily = 552,
		[SpriteDescriptor("UI_HighQuality", "icon_journal_main")]
		UI_HighQuality_icon_journal_main = 553,
		[SpriteDescriptor("UI_HighQuality", "icon_journal_missions")]
		UI_HighQuality_icon_journal_missions = 554,
		[SpriteDescriptor("UI_HighQuality", "icon_laurelcrown")]
		UI_HighQuality_icon_laurelcrown = 555,
		[SpriteDescriptor("UI_HighQuality", "icon_level_background")]
		UI_HighQuality_icon_level_background = 556,
		[SpriteDescriptor("UI_HighQuality", "icon_level_frame")]
		UI_HighQuality_icon_level_frame = 557,
		[SpriteDescriptor("UI_HighQuality", "icon_line_relicquest")]
		UI_HighQuality_icon_line_relicquest = 558,
		[SpriteDescriptor("UI_HighQuality", "icon_loading")]
		UI_HighQuality_icon_loading = 559,
		[SpriteDescriptor("UI_HighQuality", "icon_loot_blackiron")]
		UI_HighQuality_icon_loot_blackiron = 560,
		[SpriteDescriptor("UI_HighQuality", "icon_loot_dragonscale")]
		UI_HighQuality_icon_loot_dragonscale = 561,
		[SpriteDescriptor("UI_HighQuality", "icon_loot_gold")]
		UI_HighQuality_icon_loot_gold = 562,
		[SpriteDescriptor("UI_HighQuality", "icon_loot_titanite")]
		UI_HighQuality_icon_loot_titanite = 563,
		[SpriteDescriptor("UI_HighQuality", "icon_map_pointer")]
		UI_HighQuality_icon_map_pointer = 564,
		[SpriteDescriptor("UI_HighQuality", "icon_map_pointer_arrow")]
		UI_HighQuality_icon_map_pointer_arrow = 565,
		[SpriteDescriptor("UI_HighQuality", "icon_map_quest_daily")]
		UI_HighQuality_icon_map_quest_daily = 566,
		[SpriteDescriptor("UI_HighQuality", "icon_map_quest_mission")]
		UI_HighQuality_icon_map_quest_mission = 567,
		[SpriteDescriptor("UI_HighQuality", "icon_map_quest_relic")]
		UI_HighQuality_icon_map_quest_relic = 568,
		[SpriteDescriptor("UI_HighQuality", "icon_material_blackiron")]
		UI_HighQuality_icon_material_blackiron = 569,
		[SpriteDescriptor("UI_HighQuality", "icon_material_dragonscale")]
		UI_HighQuality_icon_material_dragonscale = 570,
		[SpriteDescriptor("UI_HighQuality", "icon_material_titanite")]
		UI_HighQuality_icon_material_titanite = 571,
		[SpriteDescriptor("UI_HighQuality", "icon_minion")]
		UI_HighQuality_icon_minion = 572,
		[SpriteDescriptor("UI_HighQuality", "icon_mistmere")]
		UI_HighQuality_icon_mistmere = 573,
		[SpriteDescriptor("UI_HighQuality", "icon_nemesis")]
		UI_HighQuality_icon_nemesis = 574,
		[SpriteDescriptor("UI_HighQuality", "icon_npc")]
		UI_HighQuality_icon_npc = 575,
		[SpriteDescriptor("UI_HighQuality", "icon_options")]
		UI_HighQuality_icon_options = 576,
		[SpriteDescriptor("UI_HighQuality", "icon_potion_socket")]
		UI_HighQuality_icon_potion_socket = 577,
		[SpriteDescriptor("UI_HighQuality", "icon_quest_tick_active")]
		UI_HighQuality_icon_quest_tick_active = 578,
		[SpriteDescriptor("UI_HighQuality", "icon_quest_tick_inactive")]
		UI_HighQuality_icon_quest_tick_inactive = 579,
		[SpriteDescriptor("UI_HighQuality", "icon_questionmark")]
		UI_HighQuality_icon_questionmark = 580,
		[SpriteDescriptor("UI_HighQuality", "icon_redGlow")]
		UI_HighQuality_icon_redGlow = 581,
		[SpriteDescriptor("UI_HighQuality", "icon_reward")]
		UI_HighQuality_icon_reward = 582,
		[SpriteDescriptor("UI_HighQuality", "icon_settings_button_facebook")]
		UI_HighQuality_icon_settings_button_facebook = 583,
		/// <summary>
		/// Shard icons 584 to 590 with maxlevel at 586 in the middle, so might is at 587 rather
		/// than 586; the split noted for 193 to 199 carries over.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "icon_shard_chaos")]
		UI_HighQuality_icon_shard_chaos = 584,
		[SpriteDescriptor("UI_HighQuality", "icon_shard_life")]
		UI_HighQuality_icon_shard_life = 585,
		[SpriteDescriptor("UI_HighQuality", "icon_shard_maxlevel")]
		UI_HighQuality_icon_shard_maxlevel = 586,
		[SpriteDescriptor("UI_HighQuality", "icon_shard_might")]
		UI_HighQuality_icon_shard_might = 587,
		[SpriteDescriptor("UI_HighQuality", "icon_shard_rage")]
		UI_HighQuality_icon_shard_rage = 588,
		[SpriteDescriptor("UI_HighQuality", "icon_shard_stamina")]
		UI_HighQuality_icon_shard_stamina = 589,
		[SpriteDescriptor("UI_HighQuality", "icon_shard_wisdom")]
		UI_HighQuality_icon_shard_wisdom = 590,
		[SpriteDescriptor("UI_HighQuality", "icon_shop")]
		UI_HighQuality_icon_shop = 591,
		[SpriteDescriptor("UI_HighQuality", "icon_shop_earn")]
		UI_HighQuality_icon_shop_earn = 592,
		[SpriteDescriptor("UI_HighQuality", "icon_shop_materials")]
		UI_HighQuality_icon_shop_materials = 593,
		[SpriteDescriptor("UI_HighQuality", "icon_shop_shop")]
		UI_HighQuality_icon_shop_shop = 594,
		[SpriteDescriptor("UI_HighQuality", "icon_size_dungeon")]
		UI_HighQuality_icon_size_dungeon = 595,
		[SpriteDescriptor("UI_HighQuality", "icon_tag_background")]
		UI_HighQuality_icon_tag_background = 596,
		[SpriteDescriptor("UI_HighQuality", "icon_tag_frame")]
		UI_HighQuality_icon_tag_frame = 597,
		[SpriteDescriptor("UI_HighQuality", "icon_tag_level")]
		UI_HighQuality_icon_tag_level = 598,
		[SpriteDescriptor("UI_HighQuality", "icon_tag_name")]
		UI_HighQuality_icon_tag_name = 599,
		[SpriteDescriptor("UI_HighQuality", "icon_tag_size")]
		UI_HighQuality_icon_tag_size = 600,
		[SpriteDescriptor("UI_HighQuality", "icon_text_separator")]
		UI_HighQuality_icon_text_separator = 601,
		[SpriteDescriptor("UI_HighQuality", "icon_thesanctum")]
		UI_HighQuality_icon_thesanctum = 602,
		[SpriteDescriptor("UI_HighQuality", "icon_thetower")]
		UI_HighQuality_icon_thetower = 603,
		[SpriteDescriptor("UI_HighQuality", "icon_throne")]
		UI_HighQuality_icon_throne = 604,
		[SpriteDescriptor("UI_HighQuality", "icon_title_gold_line")]
		UI_HighQuality_icon_title_gold_line = 605,
		[SpriteDescriptor("UI_HighQuality", "icon_title_line")]
		UI_HighQuality_icon_title_line = 606,
		/// <summary>
		/// Unlock-shard icons 607 to 612 and wing icons 616 to 621 keep the offset of 9: 607 + 9 =
		/// 616 for chaos, 612 + 9 = 621 for wisdom.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "icon_unlock_shard_chaos")]
		UI_HighQuality_icon_unlock_shard_chaos = 607,
		[SpriteDescriptor("UI_HighQuality", "icon_unlock_shard_life")]
		UI_HighQuality_icon_unlock_shard_life = 608,
		[SpriteDescriptor("UI_HighQuality", "icon_unlock_shard_might")]
		UI_HighQuality_icon_unlock_shard_might = 609,
		[SpriteDescriptor("UI_HighQuality", "icon_unlock_shard_rage")]
		UI_HighQuality_icon_unlock_shard_rage = 610,
		[SpriteDescriptor("UI_HighQuality", "icon_unlock_shard_stamina")]
		UI_HighQuality_icon_unlock_shard_stamina = 611,
		[SpriteDescriptor("UI_HighQuality", "icon_unlock_shard_wisdom")]
		UI_HighQuality_icon_unlock_shard_wisdom = 612,
		[SpriteDescriptor("UI_HighQuality", "icon_video")]
		UI_HighQuality_icon_video = 613,
		[SpriteDescriptor("UI_HighQuality", "icon_warning")]
		UI_HighQuality_icon_warning = 614,
		[SpriteDescriptor("UI_HighQuality", "icon_waypoint")]
		UI_HighQuality_icon_waypoint = 615,
		[SpriteDescriptor("UI_HighQuality", "icon_wings_chaos")]
		UI_HighQuality_icon_wings_chaos = 616,
		[SpriteDescriptor("UI_HighQuality", "icon_wings_life")]
		UI_HighQuality_icon_wings_life = 617,
		[SpriteDescriptor("UI_HighQuality", "icon_wings_might")]
		UI_HighQuality_icon_wings_might = 618,
		[SpriteDescriptor("UI_HighQuality", "icon_wings_rage")]
		UI_HighQuality_icon_wings_rage = 619,
		[SpriteDescriptor("UI_HighQuality", "icon_wings_stamina")]
		UI_HighQuality_icon_wings_stamina = 620,
		[SpriteDescriptor("UI_HighQuality", "icon_wings_wisdom")]
		UI_HighQuality_icon_wings_wisdom = 621,
		[SpriteDescriptor("UI_HighQuality", "icon_wintersteeth")]
		UI_HighQuality_icon_wintersteeth = 622,
		[SpriteDescriptor("UI_HighQuality", "icon_woodfall")]
		UI_HighQuality_icon_woodfall = 623,
		[SpriteDescriptor("UI_HighQuality", "icon_world_map")]
		UI_HighQuality_icon_world_map = 624,
		[SpriteDescriptor("UI_HighQuality", "icon_wrath")]
		UI_HighQuality_icon_wrath = 625,
		[SpriteDescriptor("UI_HighQuality", "icon_wrath_socket")]
		UI_HighQuality_icon_wrath_socket = 626,
		[SpriteDescriptor("UI_HighQuality", "icon_zone_map")]
		UI_HighQuality_icon_zone_map = 627,
		[SpriteDescriptor("UI_HighQuality", "image_round_corners")]
		UI_HighQuality_image_round_corners = 628,
		[SpriteDescriptor("UI_HighQuality", "inventory_background")]
		UI_HighQuality_inventory_background = 629,
		[SpriteDescriptor("UI_HighQuality", "inventory_paper_background")]
		UI_HighQuality_inventory_paper_background = 630,
		[SpriteDescriptor("UI_HighQuality", "journal_blue_background")]
		UI_HighQuality_journal_blue_background = 631,
		[SpriteDescriptor("UI_HighQuality", "journal_green_background")]
		UI_HighQuality_journal_green_background = 632,
		[SpriteDescriptor("UI_HighQuality", "journal_lock_feature")]
		UI_HighQuality_journal_lock_feature = 633,
		[SpriteDescriptor("UI_HighQuality", "journal_red_background")]
		UI_HighQuality_journal_red_background = 634,
		[SpriteDescriptor("UI_HighQuality", "leather_corner")]
		UI_HighQuality_leather_corner = 635,
		[SpriteDescriptor("UI_HighQuality", "leather_strap")]
		UI_HighQuality_leather_strap = 636,
		[SpriteDescriptor("UI_HighQuality", "levelup_emblem_bg")]
		UI_HighQuality_levelup_emblem_bg = 637,
		[SpriteDescriptor("UI_HighQuality", "levelup_emblem_bottom")]
		UI_HighQuality_levelup_emblem_bottom = 638,
		[SpriteDescriptor("UI_HighQuality", "levelup_emblem_text")]
		UI_HighQuality_levelup_emblem_text = 639,
		[SpriteDescriptor("UI_HighQuality", "levelup_emblem_top")]
		UI_HighQuality_levelup_emblem_top = 640,
		[SpriteDescriptor("UI_HighQuality", "mainquest_banner")]
		UI_HighQuality_mainquest_banner = 641,
		[SpriteDescriptor("UI_HighQuality", "mainquest_button_background")]
		UI_HighQuality_mainquest_button_background = 642,
		[SpriteDescriptor("UI_HighQuality", "mainquest_icon_glow")]
		UI_HighQuality_mainquest_icon_glow = 643,
		[SpriteDescriptor("UI_HighQuality", "mainquest_icon_key")]
		UI_HighQuality_mainquest_icon_key = 644,
		[SpriteDescriptor("UI_HighQuality", "mainquest_icon_nemesis")]
		UI_HighQuality_mainquest_icon_nemesis = 645,
		[SpriteDescriptor("UI_HighQuality", "mainquest_icon_objective")]
		UI_HighQuality_mainquest_icon_objective = 646,
		[SpriteDescriptor("UI_HighQuality", "mainquest_icon_relic")]
		UI_HighQuality_mainquest_icon_relic = 647,
		[SpriteDescriptor("UI_HighQuality", "mainquest_icon_reward")]
		UI_HighQuality_mainquest_icon_reward = 648,
		[SpriteDescriptor("UI_HighQuality", "mainquest_icon_tower")]
		UI_HighQuality_mainquest_icon_tower = 649,
		[SpriteDescriptor("UI_HighQuality", "mainquest_questgiver_frame")]
		UI_HighQuality_mainquest_questgiver_frame = 650,
		[SpriteDescriptor("UI_HighQuality", "mainquest_reward_background")]
		UI_HighQuality_mainquest_reward_background = 651,
		[SpriteDescriptor("UI_HighQuality", "mainquest_tracker_line")]
		UI_HighQuality_mainquest_tracker_line = 652,
		[SpriteDescriptor("UI_HighQuality", "map_banner")]
		UI_HighQuality_map_banner = 653,
		[SpriteDescriptor("UI_HighQuality", "map_container_bottom")]
		UI_HighQuality_map_container_bottom = 654,
		[SpriteDescriptor("UI_HighQuality", "map_container_left")]
		UI_HighQuality_map_container_left = 655,
		[SpriteDescriptor("UI_HighQuality", "map_container_right")]
		UI_HighQuality_map_container_right = 656,
		[SpriteDescriptor("UI_HighQuality", "map_container_top")]
		UI_HighQuality_map_container_top = 657,
		[SpriteDescriptor("UI_HighQuality", "map_icon_pointer")]
		UI_HighQuality_map_icon_pointer = 658,
		[SpriteDescriptor("UI_HighQuality", "map_quest_frame")]
		UI_HighQuality_map_quest_frame = 659,
		[SpriteDescriptor("UI_HighQuality", "map_round_corner_button")]
		UI_HighQuality_map_round_corner_button = 660,
		[SpriteDescriptor("UI_HighQuality", "map_title_ribbon")]
		UI_HighQuality_map_title_ribbon = 661,
		[SpriteDescriptor("UI_HighQuality", "materials_popup_frame_background")]
		UI_HighQuality_materials_popup_frame_background = 662,
		[SpriteDescriptor("UI_HighQuality", "materials_popup_material_frame")]
		UI_HighQuality_materials_popup_material_frame = 663,
		[SpriteDescriptor("UI_HighQuality", "materials_popup_material_frame_blue_progress")]
		UI_HighQuality_materials_popup_material_frame_blue_progress = 664,
		[SpriteDescriptor("UI_HighQuality", "materials_popup_material_frame_green_light")]
		UI_HighQuality_materials_popup_material_frame_green_light = 665,
		[SpriteDescriptor("UI_HighQuality", "materials_popup_material_frame_green_progress")]
		UI_HighQuality_materials_popup_material_frame_green_progress = 666,
		[SpriteDescriptor("UI_HighQuality", "menu_round_corner_button")]
		UI_HighQuality_menu_round_corner_button = 667,
		[SpriteDescriptor("UI_HighQuality", "mini_health_bar")]
		UI_HighQuality_mini_health_bar = 668,
		[SpriteDescriptor("UI_HighQuality", "mini_health_bar_fill")]
		UI_HighQuality_mini_health_bar_fill = 669,
		[SpriteDescriptor("UI_HighQuality", "mini_health_bar_glass")]
		UI_HighQuality_mini_health_bar_glass = 670,
		[SpriteDescriptor("UI_HighQuality", "missions_banner")]
		UI_HighQuality_missions_banner = 671,
		[SpriteDescriptor("UI_HighQuality", "missions_button_background")]
		UI_HighQuality_missions_button_background = 672,
		[SpriteDescriptor("UI_HighQuality", "missions_reward_frame")]
		UI_HighQuality_missions_reward_frame = 673,
		[SpriteDescriptor("UI_HighQuality", "missions_reward_frame_background")]
		UI_HighQuality_missions_reward_frame_background = 674,
		[SpriteDescriptor("UI_HighQuality", "noMaterial_background")]
		UI_HighQuality_noMaterial_background = 675,
		[SpriteDescriptor("UI_HighQuality", "npc_portrait")]
		UI_HighQuality_npc_portrait = 676,
		[SpriteDescriptor("UI_HighQuality", "popup_corner_bottomLeft")]
		UI_HighQuality_popup_corner_bottomLeft = 677,
		[SpriteDescriptor("UI_HighQuality", "popup_corner_bottomRight")]
		UI_HighQuality_popup_corner_bottomRight = 678,
		[SpriteDescriptor("UI_HighQuality", "popup_corner_topLeft")]
		UI_HighQuality_popup_corner_topLeft = 679,
		[SpriteDescriptor("UI_HighQuality", "popup_corner_topRight")]
		UI_HighQuality_popup_corner_topRight = 680,
		[SpriteDescriptor("UI_HighQuality", "popup_leather_button_background")]
		UI_HighQuality_popup_leather_button_background = 681,
		[SpriteDescriptor("UI_HighQuality", "popup_leather_icon_arrow")]
		UI_HighQuality_popup_leather_icon_arrow = 682,
		[SpriteDescriptor("UI_HighQuality", "popup_leather_price_background")]
		UI_HighQuality_popup_leather_price_background = 683,
		[SpriteDescriptor("UI_HighQuality", "popup_leathershadow_button")]
		UI_HighQuality_popup_leathershadow_button = 684,
		[SpriteDescriptor("UI_HighQuality", "popup_price_buy_button")]
		UI_HighQuality_popup_price_buy_button = 685,
		[SpriteDescriptor("UI_HighQuality", "popup_reward_frame")]
		UI_HighQuality_popup_reward_frame = 686,
		[SpriteDescriptor("UI_HighQuality", "popup_reward_icon_goldtick")]
		UI_HighQuality_popup_reward_icon_goldtick = 687,
		[SpriteDescriptor("UI_HighQuality", "popup_reward_icon_lock")]
		UI_HighQuality_popup_reward_icon_lock = 688,
		[SpriteDescriptor("UI_HighQuality", "popup_travel_btn_background")]
		UI_HighQuality_popup_travel_btn_background = 689,
		[SpriteDescriptor("UI_HighQuality", "potion_price_background")]
		UI_HighQuality_potion_price_background = 690,
		[SpriteDescriptor("UI_HighQuality", "progressbar1_background")]
		UI_HighQuality_progressbar1_background = 691,
		[SpriteDescriptor("UI_HighQuality", "progressbar1_glass")]
		UI_HighQuality_progressbar1_glass = 692,
		[SpriteDescriptor("UI_HighQuality", "questtrack_icon_glow")]
		UI_HighQuality_questtrack_icon_glow = 693,
		[SpriteDescriptor("UI_HighQuality", "reward_backgroundbox")]
		UI_HighQuality_reward_backgroundbox = 694,
		/// <summary>
		/// Ribbons 695 to 699 keep "sanctum" rather than "thesanctum", mirroring 304 to 308.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "ribbon_mistmere")]
		UI_HighQuality_ribbon_mistmere = 695,
		[SpriteDescriptor("UI_HighQuality", "ribbon_sanctum")]
		UI_HighQuality_ribbon_sanctum = 696,
		[SpriteDescriptor("UI_HighQuality", "ribbon_thetower")]
		UI_HighQuality_ribbon_thetower = 697,
		[SpriteDescriptor("UI_HighQuality", "ribbon_wintersteeth")]
		UI_HighQuality_ribbon_wintersteeth = 698,
		[SpriteDescriptor("UI_HighQuality", "ribbon_woodfall")]
		UI_HighQuality_ribbon_woodfall = 699,
		[SpriteDescriptor("UI_HighQuality", "round_frame_big")]
		UI_HighQuality_round_frame_big = 700,
		[SpriteDescriptor("UI_HighQuality", "round_frame_small")]
		UI_HighQuality_round_frame_small = 701,
		[SpriteDescriptor("UI_HighQuality", "setting_background")]
		UI_HighQuality_setting_background = 702,
		[SpriteDescriptor("UI_HighQuality", "settings_icon_toggleOff")]
		UI_HighQuality_settings_icon_toggleOff = 703,
		[SpriteDescriptor("UI_HighQuality", "settings_icon_toggleOn")]
		UI_HighQuality_settings_icon_toggleOn = 704,
		/// <summary>
		/// Shadow shards k = 1 to 4 at 704 + k, 705 to 708, which is 313 + k + 391.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "shadow_shard1")]
		UI_HighQuality_shadow_shard1 = 705,
		[SpriteDescriptor("UI_HighQuality", "shadow_shard2")]
		UI_HighQuality_shadow_shard2 = 706,
		[SpriteDescriptor("UI_HighQuality", "shadow_shard3")]
		UI_HighQuality_shadow_shard3 = 707,
		[SpriteDescriptor("UI_HighQuality", "shadow_shard4")]
		UI_HighQuality_shadow_shard4 = 708,
		[SpriteDescriptor("UI_HighQuality", "shard_selected")]
		UI_HighQuality_shard_selected = 709,
		/// <summary>
		/// Grey evolver shards k = 1 to 4 at 709 + k, 710 to 713, still 5 above the shadow shard
		/// with the same number: 708 + 5 = 713.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "shardEvolver_grey_shard1")]
		UI_HighQuality_shardEvolver_grey_shard1 = 710,
		[SpriteDescriptor("UI_HighQuality", "shardEvolver_grey_shard2")]
		UI_HighQuality_shardEvolver_grey_shard2 = 711,
		[SpriteDescriptor("UI_HighQuality", "shardEvolver_grey_shard3")]
		UI_HighQuality_shardEvolver_grey_shard3 = 712,
		[SpriteDescriptor("UI_HighQuality", "shardEvolver_grey_shard4")]
		UI_HighQuality_shardEvolver_grey_shard4 = 713,
		[SpriteDescriptor("UI_HighQuality", "shardEvolver_socket_glow")]
		UI_HighQuality_shardEvolver_socket_glow = 714,
		[SpriteDescriptor("UI_HighQuality", "shardEvolver_socket_highlight")]
		UI_HighQuality_shardEvolver_socket_highlight = 715,
		[SpriteDescriptor("UI_HighQuality", "shardEvolver_socket_locked")]
		UI_HighQuality_shardEvolver_socket_locked = 716,
		[SpriteDescriptor("UI_HighQuality", "shardOre_shadow")]
		UI_HighQuality_shardOre_shadow = 717,
		[SpriteDescriptor("UI_HighQuality", "shardselector_bottom_pointer")]
		UI_HighQuality_shardselector_bottom_pointer = 718,
		[SpriteDescriptor("UI_HighQuality", "shardselector_divider")]
		UI_HighQuality_shardselector_divider = 719,
		[SpriteDescriptor("UI_HighQuality", "shardSelector_price_background")]
		UI_HighQuality_shardSelector_price_background = 720,
		[SpriteDescriptor("UI_HighQuality", "shardSelector_select")]
		UI_HighQuality_shardSelector_select = 721,
		[SpriteDescriptor("UI_HighQuality", "shardselector_top_pointer")]
		UI_HighQuality_shardselector_top_pointer = 722,
		[SpriteDescriptor("UI_HighQuality", "sidebar_icon_armor")]
		UI_HighQuality_sidebar_icon_armor = 723,
		[SpriteDescriptor("UI_HighQuality", "sidebar_icon_evolver")]
		UI_HighQuality_sidebar_icon_evolver = 724,
		[SpriteDescriptor("UI_HighQuality", "sidebar_icon_helmet")]
		UI_HighQuality_sidebar_icon_helmet = 725,
		[SpriteDescriptor("UI_HighQuality", "sidebar_icon_shardshop")]
		UI_HighQuality_sidebar_icon_shardshop = 726,
		[SpriteDescriptor("UI_HighQuality", "sidebar_icon_sword")]
		UI_HighQuality_sidebar_icon_sword = 727,
		[SpriteDescriptor("UI_HighQuality", "sidebar_shadow")]
		UI_HighQuality_sidebar_shadow = 728,
		[SpriteDescriptor("UI_HighQuality", "slot")]
		UI_HighQuality_slot = 729,
		[SpriteDescriptor("UI_HighQuality", "socket_select_glow")]
		UI_HighQuality_socket_select_glow = 730,
		[SpriteDescriptor("UI_HighQuality", "socket_select_highlight")]
		UI_HighQuality_socket_select_highlight = 731,
		[SpriteDescriptor("UI_HighQuality", "socket_wings")]
		UI_HighQuality_socket_wings = 732,
		[SpriteDescriptor("UI_HighQuality", "statScreen_icon_emptySocket")]
		UI_HighQuality_statScreen_icon_emptySocket = 733,
		[SpriteDescriptor("UI_HighQuality", "statScreen_ornament")]
		UI_HighQuality_statScreen_ornament = 734,
		[SpriteDescriptor("UI_HighQuality", "statScreen_separator")]
		UI_HighQuality_statScreen_separator = 735,
		[SpriteDescriptor("UI_HighQuality", "tooltip_box_background")]
		UI_HighQuality_tooltip_box_background = 736,
		[SpriteDescriptor("UI_HighQuality", "unlock_emblem_text")]
		UI_HighQuality_unlock_emblem_text = 737,
		[SpriteDescriptor("UI_HighQuality", "usermenu_background")]
		UI_HighQuality_usermenu_background = 738,
		/// <summary>
		/// Last UI_HighQuality member. 739 - 391 = 348, which is
		/// HighResAtlas_icon_gear_notification, so the pairing covers both groups from end to end
		/// with 343 members on each side.
		/// </summary>
		[SpriteDescriptor("UI_HighQuality", "icon_gear_notification")]
		UI_HighQuality_icon_gear_notification = 739,
		/// <summary>
		/// ZSortedAtlas, values 740 to 763. Its sprite strings "corruption_level",
		/// "icon_tag_background", "icon_tag_frame", "icon_tag_level" and "icon_tag_name" also occur
		/// in HighResAtlas and UI_HighQuality, so a lookup keyed on the sprite string alone would
		/// find more than one member for them.
		/// </summary>
		[SpriteDescriptor("ZSortedAtlas", "corruption_level")]
		ZSortedAtlas_corruption_level = 740,
		[SpriteDescriptor("ZSortedAtlas", "corruption_name")]
		ZSortedAtlas_corruption_name = 741,
		[SpriteDescriptor("ZSortedAtlas", "corruption_portrait")]
		ZSortedAtlas_corruption_portrait = 742,
		/// <summary>
		/// Exclamation glow 743 and icon 744 are adjacent, so the glow is always one below the
		/// icon.
		/// </summary>
		[SpriteDescriptor("ZSortedAtlas", "exclamation_glow")]
		ZSortedAtlas_exclamation_glow = 743,
		[SpriteDescriptor("ZSortedAtlas", "exclamation_icon")]
		ZSortedAtlas_exclamation_icon = 744,
		/// <summary>
		/// The demonhunt tag pieces are frame 745, level 746 and name 747. They have no background
		/// entry of their own, unlike the icon_tag_ family in this atlas, which has background,
		/// frame, level and name.
		/// </summary>
		[SpriteDescriptor("ZSortedAtlas", "icon_demonhunt_frame")]
		ZSortedAtlas_icon_demonhunt_frame = 745,
		[SpriteDescriptor("ZSortedAtlas", "icon_demonhunt_level")]
		ZSortedAtlas_icon_demonhunt_level = 746,
		[SpriteDescriptor("ZSortedAtlas", "icon_demonhunt_name")]
		ZSortedAtlas_icon_demonhunt_name = 747,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_background")]
		ZSortedAtlas_icon_tag_background = 748,
		/// <summary>
		/// The tag sprites name boss, corrupted boss, corrupted dungeon, corrupted minion,
		/// corrupted nemesis, dungeon, minion and nemesis. They are spread across 749 to 762 in
		/// alphabetical order, so the corrupted and plain versions of one kind are not a fixed
		/// distance apart: boss 749 to corrupted boss 750 is 1, minion 759 to corrupted minion 752
		/// is -7.
		/// </summary>
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_boss")]
		ZSortedAtlas_icon_tag_boss = 749,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_corrupted_boss")]
		ZSortedAtlas_icon_tag_corrupted_boss = 750,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_corrupted_dungeon")]
		ZSortedAtlas_icon_tag_corrupted_dungeon = 751,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_corrupted_minion")]
		ZSortedAtlas_icon_tag_corrupted_minion = 752,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_corrupted_nemesis")]
		ZSortedAtlas_icon_tag_corrupted_nemesis = 753,
		/// <summary>
		/// icon_tag_daily has both a normal (754) and a _small (755) sprite. Mission and quest have
		/// only _small versions (760 and 763), so code that adds "_small" to a tag name works for
		/// those three and finds nothing for the others.
		/// </summary>
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_daily")]
		ZSortedAtlas_icon_tag_daily = 754,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_daily_small")]
		ZSortedAtlas_icon_tag_daily_small = 755,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_dungeon")]
		ZSortedAtlas_icon_tag_dungeon = 756,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_frame")]
		ZSortedAtlas_icon_tag_frame = 757,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_level")]
		ZSortedAtlas_icon_tag_level = 758,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_minion")]
		ZSortedAtlas_icon_tag_minion = 759,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_mission_small")]
		ZSortedAtlas_icon_tag_mission_small = 760,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_name")]
		ZSortedAtlas_icon_tag_name = 761,
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_nemesis")]
		ZSortedAtlas_icon_tag_nemesis = 762,
		/// <summary>
		/// Last member, with no trailing comma. A member appended here needs a comma on this line
		/// and would take 764, keeping the run unbroken; a new member of an earlier atlas that took
		/// the next free number would fall outside its group's range.
		/// </summary>
		[SpriteDescriptor("ZSortedAtlas", "icon_tag_quest_small")]
		ZSortedAtlas_icon_tag_quest_small = 763
	}
}
