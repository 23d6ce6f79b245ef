using Seltalio.Common.Extensions;
using Seltalio.UI;
using UnityEngine;
using MaterialType = Seltalio.data.MaterialReward.MaterialType;

namespace Seltalio.data
{
    public class LootData : ScriptableObject
    {
        /// <summary>
        /// Point is a term to refer to similar amounts of different materials
        /// 1 Titanite point == 1 Black Iron point == A Dragon Scale = 1 Gold
        /// So 1 crap pack of black iron will give us the same 'points' as a healthkit
        /// </summary>
        public float titanitePointValue;
        public float blackIronPointValue;
        public float dragonScalePointValue;
        public float shardPointValue;
        public float goldPointValue;
        public float shopScaleFactor;

        public float globalScale;

        public float easyLootModifier;
        public float mediumLootModifier;
        public float hardLootModifier;
        public float epicLootModifier;
        public float namedLootModifier;

        public float healerPercentage;
        public float healingFromDestructiblePercentage;
        public float xpRewardPercentage;

        public float variance;

        public LootTypeData destructible;
        public LootTypeData corpse;

        public LootTypeData chestSmall;
        public LootTypeData chestMedium;
        public LootTypeData chestLarge;

        public LootTypeData furyWanderer;
        public LootTypeData furyBlocker;
        public LootTypeData furyKeeper;

        public LootTypeData skulkWanderer;
        public LootTypeData skulkBlocker;
        public LootTypeData skulkKeeper;

        public LootTypeData reaverWanderer;
        public LootTypeData reaverBlocker;

        public LootTypeData rift;

        public LootTypeData daily1;
        public LootTypeData daily2;
        public LootTypeData daily3;
        public LootTypeData daily4;
        public LootTypeData daily5;

        [System.Serializable]
        public class LootTypeData
        {
            public float dropChanceWorld;
            public float dropChanceDungeon;

            public float basePointValue;

            public int titaniteWeight;
            public int blackIronWeight;
            public int dragonScaleWeight;
            public int shardWeight;
            public int goldWeight;
            public int healthDropWeight;
            public int xpWeight;

            public int totalWeight
            {
                get
                {
                    return titaniteWeight + blackIronWeight + dragonScaleWeight + shardWeight + goldWeight + healthDropWeight + xpWeight;
                }
            }
        }

        private static LootData _dataSource;
        public static LootData dataSource
        {
            get
            {
                if (!_dataSource)
                {
                    _dataSource = Resources.Load<LootData>(Resource.GetResourcePath("LootData", Resource.Type.Data));
                }

                return _dataSource;
            }
        }

        private static float GetMaterialPerGold(MaterialType mat)
        {
            LootData data = dataSource;
            switch (mat)
            {
                case MaterialType.Titanite:
                    return ((data.goldPointValue / data.titanitePointValue) * data.shopScaleFactor);
                case MaterialType.BlackIron:
                    return ((data.goldPointValue / data.blackIronPointValue) * data.shopScaleFactor);
                case MaterialType.DragonScale:
                    return ((data.goldPointValue / data.dragonScalePointValue) * data.shopScaleFactor);
                default:
                    return 1.0f;

            }
        }

        public static int GetPackageTotalAmountToBuy(int neededAmount, MaterialType mat)
        {
            if (neededAmount < 0)
                return 0;

            float pointsPerMaterial = GetMaterialPerGold(mat); // how much points is each material worth
            float numOfMat = 0.0f;

            while (numOfMat < neededAmount)
            {
                numOfMat += pointsPerMaterial;
            }
            return numOfMat.FloorToInt();
        }

        public static int CalculateRequiredHardCurrency(int neededAmount, MaterialType mat)
        {
            if (neededAmount < 0)
                return 0;

            float pointsPerMaterial = GetMaterialPerGold(mat); // how much points is each material worth
            int hardCurrency = 0;
            float numOfMat = 0.0f;

            while (numOfMat < neededAmount)
            {
                numOfMat += pointsPerMaterial;
                hardCurrency++;
            }
            return hardCurrency;
        }

        public static float GetDifficultyModifier(EnemyData.Difficulty difficulty)
        {
            LootData data = dataSource;

            float lootModifier = 0.0f;
            switch (difficulty)
            {
                case EnemyData.Difficulty.Easy:
                    lootModifier = data.easyLootModifier;
                    break;
                case EnemyData.Difficulty.Normal:
                    lootModifier = data.mediumLootModifier;
                    break;
                case EnemyData.Difficulty.Hard:
                    lootModifier = data.hardLootModifier;
                    break;
                case EnemyData.Difficulty.Epic:
                    lootModifier = data.epicLootModifier;
                    break;
            }

            return lootModifier;
        }

        public void Save()
        {
#if UNITY_EDITOR
            UnityEditor.EditorUtility.SetDirty(this);
            Log.Debug("Saving new LootData");
#endif
        }
    }
}
