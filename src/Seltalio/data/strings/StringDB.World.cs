/*
 * Supplies world, region, zone and waypoint name strings through the static nested class
 * Strings.World, each property returning Get called with its own name as the key. Properties are
 * grouped by area prefix, so adding an area means adding its region, waypoint and zone-name
 * properties by hand.
 */
using System;

namespace Seltalio.data.strings
{
    public static partial class Strings
    {
        public static class World
        {
            public static String Corrupted { get { return Get("Corrupted"); } }
            /// <summary>
            /// Each dungeon size has a singular key and a _plural key; the getters do not pick
            /// between them, so the caller chooses by count, for example DungeonSmall for 1 and
            /// DungeonSmall_plural for 3.
            /// </summary>
            public static String DungeonLarge { get { return Get("DungeonLarge"); } }
            public static String DungeonLarge_plural { get { return Get("DungeonLarge_plural"); } }
            public static String DungeonMedium { get { return Get("DungeonMedium"); } }
            public static String DungeonMedium_plural { get { return Get("DungeonMedium_plural"); } }
            public static String DungeonSmall { get { return Get("DungeonSmall"); } }
            public static String DungeonSmall_plural { get { return Get("DungeonSmall_plural"); } }
            /// <summary>
            /// Region names are numbered 1 to 3 for each of Forest, Mountain, OuterSanctum and
            /// Swamp; mapping a region index to a key means choosing among these properties, as
            /// there is no indexed lookup.
            /// </summary>
            public static String ForestRegion1_Name { get { return Get("ForestRegion1_Name"); } }
            public static String ForestRegion2_Name { get { return Get("ForestRegion2_Name"); } }
            public static String ForestRegion3_Name { get { return Get("ForestRegion3_Name"); } }
            /// <summary>
            /// Waypoint keys follow an area, place and Waypoint pattern, but the area part varies
            /// in form (ForestZone1 against MountainZone01 and SwampZone01, and OuterSanctum with
            /// no number), so a key built from parts would not match all of them.
            /// </summary>
            public static String ForestZone1_HighDamn_Waypoint { get { return Get("ForestZone1_HighDamn_Waypoint"); } }
            public static String ForestZone1_Overlook_Waypoint { get { return Get("ForestZone1_Overlook_Waypoint"); } }
            public static String ForestZone1_RedgroveNorth_Waypoint { get { return Get("ForestZone1_RedgroveNorth_Waypoint"); } }
            public static String ForestZone1_RedgroveSouth_Waypoint { get { return Get("ForestZone1_RedgroveSouth_Waypoint"); } }
            public static String MountainRegion1_Name { get { return Get("MountainRegion1_Name"); } }
            public static String MountainRegion2_Name { get { return Get("MountainRegion2_Name"); } }
            public static String MountainRegion3_Name { get { return Get("MountainRegion3_Name"); } }
            public static String MountainZone01_GreyTarn_Waypoint { get { return Get("MountainZone01_GreyTarn_Waypoint"); } }
            public static String MountainZone01_StonegateEast_Waypoint { get { return Get("MountainZone01_StonegateEast_Waypoint"); } }
            public static String MountainZone01_StonegateWest_Waypoint { get { return Get("MountainZone01_StonegateWest_Waypoint"); } }
            public static String MountainZone01_TheGorge_Waypoint { get { return Get("MountainZone01_TheGorge_Waypoint"); } }
            public static String OuterSanctum_OutskirtsNorth_Waypoint { get { return Get("OuterSanctum_OutskirtsNorth_Waypoint"); } }
            public static String OuterSanctum_OutskirtsSouth_Waypoint { get { return Get("OuterSanctum_OutskirtsSouth_Waypoint"); } }
            public static String OuterSanctum_TowerYard_Waypoint { get { return Get("OuterSanctum_TowerYard_Waypoint"); } }
            public static String OuterSanctumRegion1_Name { get { return Get("OuterSanctumRegion1_Name"); } }
            public static String OuterSanctumRegion2_Name { get { return Get("OuterSanctumRegion2_Name"); } }
            public static String OuterSanctumRegion3_Name { get { return Get("OuterSanctumRegion3_Name"); } }
            public static String SwampRegion1_Name { get { return Get("SwampRegion1_Name"); } }
            public static String SwampRegion2_Name { get { return Get("SwampRegion2_Name"); } }
            public static String SwampRegion3_Name { get { return Get("SwampRegion3_Name"); } }
            public static String SwampZone01_Bloodmire_Waypoint { get { return Get("SwampZone01_Bloodmire_Waypoint"); } }
            public static String SwampZone01_DreadwaterNorth_Waypoint { get { return Get("SwampZone01_DreadwaterNorth_Waypoint"); } }
            public static String SwampZone01_DreadwaterSouth_Waypoint { get { return Get("SwampZone01_DreadwaterSouth_Waypoint"); } }
            public static String SwampZone01_LostShrine_Waypoint { get { return Get("SwampZone01_LostShrine_Waypoint"); } }
            /// <summary>
            /// WorldName is a single top-level key with no area prefix.
            /// </summary>
            public static String WorldName { get { return Get("WorldName"); } }
            /// <summary>
            /// The ZONE_NAME_ keys are upper case, unlike the rest, and the key strings match the
            /// property names exactly, so their casing must be kept in both places. InnerSanctum
            /// appears here but has no region or waypoint properties in this class.
            /// </summary>
            public static String ZONE_NAME_FOREST { get { return Get("ZONE_NAME_FOREST"); } }
            public static String ZONE_NAME_INNERSANCTUM { get { return Get("ZONE_NAME_INNERSANCTUM"); } }
            public static String ZONE_NAME_MOUNTAIN { get { return Get("ZONE_NAME_MOUNTAIN"); } }
            public static String ZONE_NAME_OUTERSANCTUM { get { return Get("ZONE_NAME_OUTERSANCTUM"); } }
            public static String ZONE_NAME_SWAMP { get { return Get("ZONE_NAME_SWAMP"); } }
        }
    }
}
