/*
 * Marks scene positions where the hero can be placed, each with a PointType and a zone. Static
 * helpers scan every active PlayerStartPoint in the loaded scenes, filter the points by type or
 * zone, and pick one at random or the nearest one. SetPlayerHere then restarts the zone sounds,
 * writes the Hero respawn position and rotation, and moves the LiMov2 instance to the point. On
 * Start, after a short delay, a point places the hero itself when it is a dungeon spawn point or
 * is flagged for automatic placement. The OuterSanctum helpers only set Hero.levelStartPlacement
 * and load that scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerStartPoint : MonoBehaviour
{
    /// <summary>
    /// Category that the type-based lookups below match on.
    /// </summary>
    public enum PointType
    {
        NPC_CAMP,
        WAYPOINT,
        DEFAULT_ZONE_CONNECTOR,
        SECONDARY_ZONE_CONNECTOR,
        TERTIARY_ZONE_CONNECTOR,
        FOURTH_ZONE_CONNECTOR,
        FIFTH_ZONE_CONNECTOR,
        SIXPACK_ZONE_CONNECTOR
    }

    /// <summary>
    /// When true, Start places the hero here whatever levelStartPlacement is, and SetPlayerHere
    /// first turns this point to face away from the EntranceExitPortal object.
    /// </summary>
    public bool IsDungeonSpawnPoint;
    /// <summary>
    /// Start honors this only while Hero.levelStartPlacement is AUTO.
    /// </summary>
    public bool spawnHereOnStart;
    /// <summary>
    /// Key that GetStartPointsForZone compares against.
    /// </summary>
    public Zone.ZoneId zone;

    public PointType type = PointType.DEFAULT_ZONE_CONNECTOR;

    /// <summary>
    /// Returns each point whose type equals any of the given types, in FindObjectsOfType order. The
    /// list is empty when nothing matches or no types are passed. A type passed twice adds each
    /// matching point twice, which doubles that point's chance in the random pickers.
    /// </summary>
    public static List<PlayerStartPoint> GetStartPointsOfType(params PointType[] types)
    {
        PlayerStartPoint[] allStartPoints = GameObject.FindObjectsOfType(typeof (PlayerStartPoint)) as PlayerStartPoint[];
        List<PlayerStartPoint> result = new List<PlayerStartPoint>(0);
        if (allStartPoints != null
            && allStartPoints.Length > 0)
        {
            for (int i = 0; i < allStartPoints.Length; i++)
            {
                for (int ii = 0; ii < types.Length; ii++)
                {
                    if (allStartPoints[i].type == types[ii])
                    {
                        result.Add(allStartPoints[i]);
                    }
                }

            }
        }
        return result;
    }

    /// <summary>
    /// Same scan, filtered by zone instead, so each point appears at most once.
    /// </summary>
    public static List<PlayerStartPoint> GetStartPointsForZone(Zone.ZoneId zone)
    {
        PlayerStartPoint[] allStartPoints = GameObject.FindObjectsOfType(typeof(PlayerStartPoint)) as PlayerStartPoint[];
        List<PlayerStartPoint> result = new List<PlayerStartPoint>(0);
        if (allStartPoints != null &&
            allStartPoints.Length > 0)
        {
            for (int i = 0; i < allStartPoints.Length; i++)
            {
                if (allStartPoints[i].zone == zone)
                {
                    result.Add(allStartPoints[i]);
                }
            }            
        }
        return result;
    }
    
    /// <summary>
    /// Reports the transform of a random matching point without moving anything. With no match it
    /// gives Vector3.zero and identity and no other signal; the zone variant returns a bool for
    /// that case.
    /// </summary>
    public static void SetPositionRotationToRndPointOfType(out Vector3 position, out Quaternion rotation, params PointType[] types)
    {
        List<PlayerStartPoint> startPoints = GetStartPointsOfType(types);
        if (startPoints == null || startPoints.Count == 0)
        {
            position = Vector3.zero;
            rotation = Quaternion.identity;
            return;
        }

        // Integer Random.Range excludes its upper bound, so with 3 points rnd is 0, 1 or 2.
        int rnd = UnityEngine.Random.Range(0, startPoints.Count);
        PlayerStartPoint startPoint = startPoints[rnd];
        position = startPoint.transform.position;
        rotation = startPoint.transform.rotation;
    }

    /// <summary>
    /// Like the type variant, but returns false when this zone has no points in the scene.
    /// </summary>
    public static bool SetPositionRotationToRndPointOfZone(out Vector3 position, out Quaternion rotation, Zone.ZoneId zone)
    {
        List<PlayerStartPoint> startPoints = GetStartPointsForZone(zone);
        if (startPoints == null || startPoints.Count == 0)
        {
            position = Vector3.zero;
            rotation = Quaternion.identity;
            return false;
        }

        int rnd = UnityEngine.Random.Range(0, startPoints.Count);
        PlayerStartPoint startPoint = startPoints[rnd];
        position = startPoint.transform.position;
        rotation = startPoint.transform.rotation;
        return true;
    }

    /// <summary>
    /// Moves the hero to a random point of the given types, and does nothing when none exist.
    /// </summary>
    public static void MovePlayerToRndPointOfType(params PointType[] types)
    {
        List<PlayerStartPoint> startPoints = GetStartPointsOfType(types);
        if (startPoints == null || startPoints.Count == 0)
        {
            return;
        }

        int rnd = UnityEngine.Random.Range(0, startPoints.Count);
        PlayerStartPoint startPoint = startPoints[rnd];
        startPoint.SetPlayerHere();
    }

    /// <summary>
    /// Returns false for ZoneId.None or for a zone with no points here; otherwise it moves the hero
    /// and returns true.
    /// </summary>
    public static bool MovePlayerToRndPointOfZone(Zone.ZoneId zone)
    {
        if (zone == Zone.ZoneId.None)
        {
            return false;
        }

        List<PlayerStartPoint> startPoints = GetStartPointsForZone(zone);
        if (startPoints == null || startPoints.Count == 0)
        {
            return false;
        }

        //Since we don't want the effect to trigger andthen spawn at seondary waypoints, I trigger this ere.
        if (SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.InnerSanctum))
        {
            // Any waypoint serves only to reach its parent. The siblings are then searched for a
            // name containing MainHall, and the first such child gets the teleport effect. The
            // loop stops at that child even if it has no WayPointController.
            WayPointController wayPoint = GameObject.FindObjectOfType<WayPointController>();
            if (wayPoint != null && wayPoint.transform.parent != null)
            {
                for (int ii = 0; ii < wayPoint.transform.parent.childCount; ii++)
                {
                    if (wayPoint.transform.parent.GetChild(ii).name.Contains("MainHall"))
                    {
                        wayPoint = wayPoint.transform.parent.GetChild(ii).GetComponent<WayPointController>();
                        if (wayPoint != null)
                        {
                            wayPoint.TriggerTeleportEffect(true);
                            wayPoint.RemoveInnersanctumEffect(1);
                        }
                        break;
                    }
                }
            }
        }
        
        int rnd = UnityEngine.Random.Range(0, startPoints.Count);
        PlayerStartPoint startPoint = startPoints[rnd];
        startPoint.SetPlayerHere();

        return true;
    }

    /// <summary>
    /// Sorts the matching points by distance to vec and moves the hero to the closest one; with no
    /// match nothing happens.
    /// </summary>
    public static void MovePlayerToNearestPointOfType(Vector3 vec, params PointType[] types)
    {
        List<PlayerStartPoint> startPoints = GetStartPointsOfType(types);
        if (startPoints == null || startPoints.Count == 0)
        {
            return;
        }
        
        startPoints.Sort(delegate(PlayerStartPoint a, PlayerStartPoint b) {
            // Distances are cut to whole units before the comparison, so points 2.3 and 2.9 away
            // compare equal. Because List.Sort is not stable, either of them may end up first.
            int distA = (int)Vector3.Distance(vec, a.transform.position); 
            int distB = (int)Vector3.Distance(vec, b.transform.position);
            return distA - distB;
        });

        startPoints[0].SetPlayerHere(); 
    }


    /// <summary>
    /// Waits 0.4 seconds, then places the hero when this is a dungeon spawn point, or when
    /// placement is AUTO and spawnHereOnStart is set. If several points qualify, each one moves the
    /// hero, and the one that runs last decides.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.4f);

        if ((Hero.levelStartPlacement == Hero.LevelStartPlacement.AUTO &&
            spawnHereOnStart == true)
            || IsDungeonSpawnPoint == true)
        {
            SetPlayerHere();
        }
        yield return null;
    }
    
    /// <summary>
    /// Records this point as the respawn location without changing levelStartPlacement.
    /// </summary>
    void Set()
    {
        Hero.respawnPosition = transform.position;
        Hero.respawnRotation = Hero.ToUprightRotation(transform.rotation);
    }
    
    /// <summary>
    /// Same as Set, but it also switches placement to RESPAWN_POSITION.
    /// </summary>
    void SetAsRespawn()
    {
        Hero.levelStartPlacement = Hero.LevelStartPlacement.RESPAWN_POSITION;
        Hero.respawnPosition = transform.position;
        Hero.respawnRotation = Hero.ToUprightRotation(transform.rotation);
    }
    
    /// <summary>
    /// Restores AUTO, so points flagged spawnHereOnStart place the hero again on their next Start.
    /// </summary>
    void SetRespawnToAuto()
    {
        Hero.levelStartPlacement = Hero.LevelStartPlacement.AUTO;
    }

    /// <summary>
    /// Stop runs first because it fades out every zone track, including the one StartAmbientSound
    /// is about to fade in.
    /// </summary>
    public void SetPlayerHere()
    {
        StopAmbientSound();
        StartAmbientSound();
        // The position is stored before a dungeon point may rotate and the rotation is stored
        // after, so respawnRotation includes the turn toward or away from the portal.
        Hero.respawnPosition = transform.position;
        if (IsDungeonSpawnPoint == true)
        {
            GameObject dungeonExit = GameObject.Find("EntranceExitPortal");
            if (dungeonExit != null)
            {
                Vector3 dirToExit = transform.position - dungeonExit.transform.position;
                dirToExit = dirToExit.normalized;
                Quaternion lookRotation = Quaternion.LookRotation(dirToExit, Vector3.up);

                // This changes the point's own rotation, and later reads of it see the new value.
                // If the portal sits exactly on this point, the direction normalizes to zero and
                // LookRotation yields identity.
                transform.rotation = lookRotation;
            }
        }
        Hero.respawnRotation = Hero.ToUprightRotation(transform.rotation);

        // The hero gets the raw rotation, while respawnRotation holds the upright version of it.
        LiMov2.GetInstance().SetPositionRotation(transform.position, transform.rotation, true, true, true);
        LiMov2.GetInstance().PlaceOnGound();
    }

    /// <summary>
    /// Picks one ambient track and one music track to fade in. An active dungeon decides by its
    /// theme; otherwise the zone id decides, and any other zone gets only the exploration ambient.
    /// Nothing plays in the Startup scene, although the fade duration is read before that check.
    /// </summary>
    void StartAmbientSound()
    {

        float duration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Scene_Change_Fade_In_Duration);

        if (SceneManager.GetActiveScene().name != "Startup")
        {
            if (GameController.world.currentZone.currentDungeon != null)
            {
                if (GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Lava)
                {
                    Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_DUNGEON_LAVA_0, duration);
                    Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_DUNGEON_LAVA_0, duration);
                }
                else if (GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Ruin)
                {
                    Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_DUNGEON_RUIN_0, duration);
                    Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_DUNGEON_RUIN_0, duration);
                }
                else
                {
                    // Themes other than Lava and Ruin fade nothing in; they only log a warning.
                    Debug.LogWarning("Cant find dungeon theme to play right music/ambient");
                }
            }
            else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Forest1)
            {
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_FOREST_0, duration);
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_FOREST_0, duration);
            }
            else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Mountain1)
            {
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_WINTER_0, duration);
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_WINTER_0, duration);
            }
            else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Swamp1)
            {
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_SWAMP_0, duration);
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_SWAMP_0, duration);
        }
            else if (GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum)
            {
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_INNERSANCTUM_0, duration);
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_INNERSANCTUM_0, duration);
            }
            else if (GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum)
            {
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_OUTERSANCTUM_0, duration);
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_OUTERSANCTUM_0, duration);
            }
            else//Exploration
            {
                Singleton<SoundManager>.GetInstance.FadeIn(SoundType.EXPLORATION_AMBIENT, duration);
            }
        }
    }

    /// <summary>
    /// Fades out every zone, dungeon and exploration track in the music category without checking
    /// which one is playing, and does nothing in the Startup scene.
    /// </summary>
    void StopAmbientSound()
    {
        if (SceneManager.GetActiveScene().name != "Startup")
        {
            float duration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Scene_Change_Fade_Out_Duration);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_FOREST_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_FOREST_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_WINTER_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_WINTER_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_SWAMP_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_SWAMP_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_INNERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_INNERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_OUTERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_OUTERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_DUNGEON_LAVA_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_DUNGEON_LAVA_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_DUNGEON_RUIN_0, duration, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_DUNGEON_RUIN_0, duration, SoundCategory.CATEGORY_MUSIC);

            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.EXPLORATION_AMBIENT, duration, SoundCategory.CATEGORY_MUSIC);
        }
    }

    /// <summary>
    /// These four helpers differ only in the placement value they set before loading OuterSanctum
    /// with LOAD_EMPTY_FIRST.
    /// </summary>
    public static void SpawnHeroAtOuterSanctumTutorialCrater()
    {
        Hero.levelStartPlacement = Hero.LevelStartPlacement.SECONDARY_ZONE_CONNECTOR;
        SceneLoader.LoadScene("OuterSanctum", SceneLoadMode.LOAD_EMPTY_FIRST);
    }

    public static void SpawnHeroAtOuterSanctumTutorialUrnTap()
    {
        Hero.levelStartPlacement = Hero.LevelStartPlacement.FIFTH_ZONE_CONNECTOR;
        SceneLoader.LoadScene("OuterSanctum", SceneLoadMode.LOAD_EMPTY_FIRST);
    }

    public static void SpawnHeroAtOuterSanctumTutorialSecondDeamon()
    {
        Hero.levelStartPlacement = Hero.LevelStartPlacement.SIXPACK_ZONE_CONNECTOR;
        SceneLoader.LoadScene("OuterSanctum", SceneLoadMode.LOAD_EMPTY_FIRST);
    }

    public static void SpawnHeroAtOuterSanctumGate()
    {
        Hero.levelStartPlacement = Hero.LevelStartPlacement.TERTIARY_ZONE_CONNECTOR;
        SceneLoader.LoadScene("OuterSanctum", SceneLoadMode.LOAD_EMPTY_FIRST);
    }
}
