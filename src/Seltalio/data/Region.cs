/*
 * Holds a region's map colour, resident tribe, difficulty, id and flags for dungeon entrances and
 * missions, all set once by the constructor. A static lookup gives the point-of-interest colour
 * for a region id.
 */
using System;
using UnityEngine;

namespace Seltalio.data
{
    [Serializable()]
    public class Region : Area
    {
        public readonly Color mapColor = Color.black;
        public readonly EnemyData.Tribe tribe;
        public readonly EnemyData.Difficulty difficulty = EnemyData.Difficulty.Easy;
        public readonly Zone.RegionId regionId = Zone.RegionId.Anywhere;
        public readonly bool containsDungeonEntrances;
        public readonly bool allowsMissions = true;

        public Region(string areaName, Color color, EnemyData.Tribe residentTribe, EnemyData.Difficulty regionDifficulty, Zone.RegionId regionId, bool hasDungeonEntrances, bool regionAllowsMissions) : base(areaName)
        {
            this.mapColor = color;
            this.tribe = residentTribe;
            this.difficulty = regionDifficulty;
            this.regionId = regionId;
            this.containsDungeonEntrances = hasDungeonEntrances;
            this.allowsMissions = regionAllowsMissions;
        }

        /// <summary>
        /// Leaves the field initializer defaults: a black colour, Easy difficulty, the Anywhere id
        /// and missions allowed.
        /// </summary>
        private Region(){}

        public override string ToString()
        {
            return regionId.ToString();
        }

        /// <summary>
        /// Groups one region from each of four zones into three shared colours, and any other id
        /// gets white. Literals such as 090 are plain decimal in C#, which has no octal form.
        /// </summary>
        static public Color GetMapPoiColor(Zone.RegionId regionId)
        {
            switch (regionId)
            {
                case Zone.RegionId.Mountain1TheGorge:
                case Zone.RegionId.Swamp1Dreadwater:
                case Zone.RegionId.Forest1Overlook:
                case Zone.RegionId.OuterSanctumOutskirts:
                    return new Color32(090, 105, 050, 255);

                case Zone.RegionId.Mountain1GreyTarn:
                case Zone.RegionId.Swamp1Bloodmire:
                case Zone.RegionId.Forest1Redgrove:
                case Zone.RegionId.OuterSanctumTowerYard:
                    return new Color32(090, 090, 110, 255);

                case Zone.RegionId.Mountain1Stonegate:
                case Zone.RegionId.Swamp1LostShrine:
                case Zone.RegionId.Forest1HighDam:
                case Zone.RegionId.OuterSanctumTheFall:
                    return new Color32(160, 070, 055, 255);

                default: return Color.white;
            }
        }
    }
}
