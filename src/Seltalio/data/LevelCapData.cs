using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
    [System.Serializable]
    public class GearCap
    {
        public List<int> caps;
        public int maxLevel;
    }

    public class LevelCapData : ScriptableObject
    {
        public GearCap player;
        public GearCap sword;
        public GearCap helmet;
        public GearCap armor;
        public GearCap shards;

        private static LevelCapData _dataSource;
        public static LevelCapData dataSource
        {
            get
            {
                if (_dataSource == null)
                {
                    _dataSource = Resources.Load<LevelCapData>(Resource.GetResourcePath("LevelCapData", Resource.Type.Data));
                }

                return _dataSource;
            }
        }

        public void Save()
        {
#if UNITY_EDITOR
            UnityEditor.EditorUtility.SetDirty(this);
            Log.Debug("Saving new LevelData");
#endif
        }
    }
}
