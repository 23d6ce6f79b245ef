using System;
using Seltalio.data.FeatureUnlock;
using Seltalio.data.strings;

namespace Seltalio.data
{
	/// <summary>
	/// An amount of one inventory material: the three crafting materials, hard currency or
	/// experience.
	/// </summary>
	[Serializable]
	public class MaterialReward : Reward
	{
		public enum MaterialType
		{
			None,
			Titanite,
			BlackIron,
			DragonScale,
			HardCurrency,
			Experience,
			/// <summary>
			/// Matches every material in quest comparisons.
			/// </summary>
			Any
		}

		public MaterialType materialType;

		/// <summary>
		/// Used by the asset loader for rewards listed in data assets.
		/// </summary>
		public MaterialReward()
			: this(MaterialType.None, 0)
		{
		}

		public MaterialReward(MaterialType materialType, int amount)
		{
			this.materialType = materialType;
			this.amount = amount;
		}

		public override RewardType rewardType
		{
			get { return MaterialToRewardType(materialType); }
		}

		/// <summary>
		/// The game feature that unlocks this material, or null for one that needs none.
		/// </summary>
		public string featureID
		{
			get
			{
				switch (materialType)
				{
					case MaterialType.Titanite:
						return FeatureUnlockSystemRes.MaterialsTitanite;
					case MaterialType.BlackIron:
						return FeatureUnlockSystemRes.MaterialsBlackIron;
					case MaterialType.DragonScale:
						return FeatureUnlockSystemRes.MaterialsDragonScale;
					case MaterialType.HardCurrency:
						return FeatureUnlockSystemRes.MaterialsGold;
					default:
						return null;
				}
			}
		}

		public override string displayName
		{
			get
			{
				switch (materialType)
				{
					case MaterialType.Titanite:
						return Strings.Shop.Shop_Materials_Titanite;
					case MaterialType.BlackIron:
						return Strings.Shop.Shop_Materials_BlackIron;
					case MaterialType.DragonScale:
						return Strings.Shop.Shop_Materials_Dragonscale;
					case MaterialType.HardCurrency:
						return Strings.UI.Reward_HC;
					case MaterialType.Experience:
						return Strings.UI.Reward_XP;
					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// Experience has no loot model, so it only flies to the XP bar.
		/// </summary>
		public override bool isCelebrated
		{
			get { return materialType != MaterialType.Experience; }
		}

		public override bool isShownInQuickLoot
		{
			get { return true; }
		}

		public override bool EqualsRewardType(Reward other)
		{
			MaterialReward reward = other as MaterialReward;
			return reward != null && reward.materialType == materialType;
		}

		public static MaterialReward Titanite(int amount)
		{
			return new MaterialReward(MaterialType.Titanite, amount);
		}

		public static MaterialReward BlackIron(int amount)
		{
			return new MaterialReward(MaterialType.BlackIron, amount);
		}

		public static MaterialReward DragonScale(int amount)
		{
			return new MaterialReward(MaterialType.DragonScale, amount);
		}

		public static MaterialReward HardCurrency(int amount)
		{
			return new MaterialReward(MaterialType.HardCurrency, amount);
		}

		public static MaterialReward Experience(int amount)
		{
			return new MaterialReward(MaterialType.Experience, amount);
		}

		public static RewardType MaterialToRewardType(MaterialType type)
		{
			switch (type)
			{
				case MaterialType.Titanite:
					return RewardType.Titanite;
				case MaterialType.BlackIron:
					return RewardType.BlackIron;
				case MaterialType.DragonScale:
					return RewardType.DragonScale;
				case MaterialType.HardCurrency:
					return RewardType.HardCurrency;
				case MaterialType.Experience:
					return RewardType.Experience;
				default:
					return RewardType.None;
			}
		}

		/// <summary>
		/// The profile key that holds the hero's count of the material.
		/// </summary>
		public static DataKey MaterialTypeToDataKey(MaterialType type)
		{
			switch (type)
			{
				case MaterialType.Titanite:
					return DataKey.Titanite;
				case MaterialType.BlackIron:
					return DataKey.BlackIron;
				case MaterialType.DragonScale:
					return DataKey.DragonScale;
				case MaterialType.HardCurrency:
					return DataKey.HardCurrency;
				case MaterialType.Experience:
					return DataKey.CurrentExp;
				default:
					return DataKey.NotSet;
			}
		}
	}
}
