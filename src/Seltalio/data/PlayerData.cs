/*
 * Stores the level-curve tuning for the player in a ScriptableObject asset, loaded lazily through
 * dataSource. GetHP and GetXP compute per-level values from these fields.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.data
{

    public class PlayerData : ScriptableObject, ISavable
    {
        #region VARIABLES
        public int numberOfLevels = 50;
        public float hpStart = 35;
        public float hpExponent = 1.4f;
        public float hpIncrease = 15;
        public float xpStart = 39;
        public float xpExponent = 3;
        public float xpIncrease = 1.1f;
        public float xpRounding = 1;
        public float fullParryReturnDamageMultiplier = 0.1f;
        #endregion

        #region ZZ_METHODS
        #endregion

        #region MONOBEHAVIOUR
        #endregion

        #region ISAVABLE_IMPLEMENTATION
        public void Save()
        {
        }
        #endregion

        #region FUNCTIONS
        #endregion

        // Datasources
        static PlayerData _dataSource;
        public static PlayerData dataSource
        {
            get
            {
                if (_dataSource == null)
                {
                    _dataSource = Resources.Load<PlayerData>(Seltalio.UI.Resource.GetResourcePath("PlayerData", Seltalio.UI.Resource.Type.Data));
                }
                return _dataSource;
            }
        }

        public float GetHP(int level)
        {
            // hpStart plus (level × hpIncrease) to the power hpExponent, rounded: level 0 gives
            // 35, and level 1 gives 35 + 15^1.4 ≈ 79.3, which rounds to 79.
            return (hpStart + (level * hpIncrease).Pow(hpExponent)).Round();
        }

        public int GetXP(int level)
        {
            // With the defaults, level 2 gives 39 + 2.2³ = 49.648 before MRound with xpRounding
            // and the conversion to int.
            return (xpStart + (level * xpIncrease).Pow(xpExponent)).MRound(xpRounding).RoundToInt();
        }
    }
}
