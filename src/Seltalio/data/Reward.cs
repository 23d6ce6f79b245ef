using System;
using Seltalio.UI;

namespace Seltalio.data
{
	/// <summary>
	/// Something the player can be given: loot, quest and mission rewards, shop contents. The
	/// overrides are set by quests and celebrations to relabel the reward on screen.
	/// </summary>
	[Serializable]
	public abstract class Reward
	{
		private RewardType _rewardType;
		public int amount;

		public string titleOverride;
		public string descriptionOverride;
		public string contentOverride;
		public bool showCheckMark;

		public virtual RewardType rewardType
		{
			get { return _rewardType; }
			protected set { _rewardType = value; }
		}

		public abstract string displayName { get; }

		/// <summary>
		/// Major loot that is celebrated gets the fullscreen celebration.
		/// </summary>
		public abstract bool isCelebrated { get; }

		public abstract bool isShownInQuickLoot { get; }

		/// <summary>
		/// A reward that is neither celebrated nor shown in quick loot may still run an action
		/// after the loot has been dealt out.
		/// </summary>
		public virtual bool shouldFirePostLootAction
		{
			get { return false; }
		}

		public virtual Action GetPostLootAction()
		{
			return null;
		}

		/// <summary>
		/// True when the other reward hands out the same kind of thing, whatever the amount.
		/// </summary>
		public virtual bool EqualsRewardType(Reward other)
		{
			return other != null && other.GetType() == GetType() && other.rewardType == rewardType;
		}

		public SpriteID materialIcon
		{
			get { return GetMaterialIcon(rewardType); }
		}

		public SpriteID inventoryIcon
		{
			get { return GetInventoryIcon(rewardType); }
		}

		public SpriteID celebrationIcon
		{
			get { return GetCelebrationIcon(rewardType); }
		}

		public static SpriteID GetMaterialIcon(RewardType type)
		{
			switch (type)
			{
				case RewardType.Titanite:
					return SpriteID.HighResAtlas_icon_material_titanite;
				case RewardType.BlackIron:
					return SpriteID.HighResAtlas_icon_material_blackiron;
				case RewardType.DragonScale:
					return SpriteID.HighResAtlas_icon_material_dragonscale;
				case RewardType.HardCurrency:
					return SpriteID.HighResAtlas_icon_loot_gold;
				case RewardType.Health:
					return SpriteID.HighResAtlas_icon_health;
				case RewardType.Shard:
				case RewardType.ShardOre:
					return SpriteID.HighResAtlas_icon_ghost_shard;
				case RewardType.PotionBottle:
					return SpriteID.HighResAtlas_explore_icon_potion;
				case RewardType.Relic:
					return SpriteID.HighResAtlas_mainquest_icon_relic;
				case RewardType.RelicKey:
					return SpriteID.HighResAtlas_mainquest_icon_key;
				case RewardType.XpBoost:
					return SpriteID.Shop_icon_shop_doublexp;
				default:
					return SpriteID.None;
			}
		}

		public static SpriteID GetInventoryIcon(RewardType type)
		{
			switch (type)
			{
				case RewardType.Titanite:
					return SpriteID.HighResAtlas_icon_inventory_titanite;
				case RewardType.BlackIron:
					return SpriteID.HighResAtlas_icon_inventory_blackiron;
				case RewardType.DragonScale:
					return SpriteID.HighResAtlas_icon_inventory_dragonscale;
				case RewardType.HardCurrency:
					return SpriteID.HighResAtlas_icon_inventory_gold;
				case RewardType.XpBoost:
					return SpriteID.Shop_icon_shop_doublexp;
				default:
					return SpriteID.None;
			}
		}

		public static SpriteID GetQuickLootIcon(RewardType type)
		{
			switch (type)
			{
				case RewardType.Titanite:
					return SpriteID.HighResAtlas_icon_loot_titanite;
				case RewardType.BlackIron:
					return SpriteID.HighResAtlas_icon_loot_blackiron;
				case RewardType.DragonScale:
					return SpriteID.HighResAtlas_icon_loot_dragonscale;
				case RewardType.HardCurrency:
					return SpriteID.HighResAtlas_icon_loot_gold;
				case RewardType.Health:
					return SpriteID.HighResAtlas_icon_health;
				default:
					return SpriteID.None;
			}
		}

		private static SpriteID GetCelebrationIcon(RewardType type)
		{
			switch (type)
			{
				case RewardType.Titanite:
					return SpriteID.HighResAtlas_icon_celebration_titanite;
				case RewardType.BlackIron:
					return SpriteID.HighResAtlas_icon_celebration_blackiron;
				case RewardType.DragonScale:
					return SpriteID.HighResAtlas_icon_celebration_dragonscale;
				case RewardType.HardCurrency:
					return SpriteID.HighResAtlas_icon_celebration_gold;
				case RewardType.XpBoost:
					return SpriteID.Shop_icon_shop_doublexp;
				default:
					return SpriteID.None;
			}
		}
	}
}
