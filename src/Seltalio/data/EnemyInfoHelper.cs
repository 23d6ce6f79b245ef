/*
 * Component that holds a per-enemy setup (level, type, unique identifier and daily demon flag) and
 * converts it to and from a semicolon-separated string.
 */
using System;
using System.Text;
using UnityEngine;

namespace Seltalio.data
{
    public class EnemyInfoHelper : MonoBehaviour
    {
        #region //// Variables

        public int level = 1;
        public EnemyData.EnemyType type;
        public EnemyData.UniqueEnemyIdentifier enemyIdentifier = EnemyData.UniqueEnemyIdentifier.NotSet;
        public bool dailyDemon = false;

        #endregion

        #region //// Public methods

        private void Start()
        {
            CheckData();
        }

        private void CheckData()
        {

        }

        /// <summary>
        /// Fields are read by position. A missing or empty field keeps its current value, so "7;;;"
        /// changes only the level. A malformed number, enum name or boolean makes the matching
        /// Parse call throw, and later fields are then left unchanged.
        /// </summary>
        public void LoadInformation(string dataString)
        {
            var dataArray = dataString.Split(new char[] { ';' });

            if (dataArray.Length > 0 && !string.IsNullOrEmpty(dataArray[0]))
            {
                level = int.Parse(dataArray[0]);
            }

            if (dataArray.Length > 1 && !string.IsNullOrEmpty(dataArray[1]))
            {
                type = (EnemyData.EnemyType)Enum.Parse(typeof(EnemyData.EnemyType), dataArray[1]);
            }

            if (dataArray.Length > 2 && !string.IsNullOrEmpty(dataArray[2]))
            {
                enemyIdentifier = (EnemyData.UniqueEnemyIdentifier)Enum.Parse(typeof(EnemyData.UniqueEnemyIdentifier), dataArray[2]);
            }

            if(dataArray.Length > 3 && !string.IsNullOrEmpty(dataArray[3]))
            {
                dailyDemon = bool.Parse(dataArray[3]);
            }

            CheckData();
        }

        /// <summary>
        /// Writes fields in the same order LoadInformation reads them, with enum names and
        /// "True"/"False". Example: "5;Blocker;NotSet;False".
        /// </summary>
        public string SaveInformation()
        {
            StringBuilder sBuilder = new StringBuilder();
            sBuilder.Append(level.ToString());
            sBuilder.Append(";");
            sBuilder.Append(type.ToString());
            sBuilder.Append(";");
            sBuilder.Append(enemyIdentifier.ToString());
            sBuilder.Append(";");
            sBuilder.Append(dailyDemon.ToString());

            return sBuilder.ToString();
        }

        #endregion
    }
}
