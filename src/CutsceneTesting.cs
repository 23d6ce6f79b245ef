/*
 * Debug helpers for triggering cutscenes in the current zone. They take the current dungeon's
 * enemy or rift spawn manager, falling back to the zone's, find a suitable spawn point and start
 * the matching cutscene through GameCutscenes. PlayDungeonOpeningCutscene also unlocks and uses
 * three features and either leaves the OuterSanctum zone or opens dungeon entrances and plays a
 * door cutscene on the one of the requested size. GreateEnemy spawns a test enemy when no enemy of
 * the requested kind is found first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Seltalio.data;
using ZoneSystem.Spawn;

public class CutsceneTesting : MonoBehaviour
{
    public bool showUI = false;

    private string search = string.Empty;
    private Vector2 scroll = Vector2.zero;
    public GameObject gameObject1;
    public GameObject gameObject2;

    public int relicPice = 1;

    public int throneNumber = 0;

    /// <summary>
    /// From the OuterSanctum scene, it only closes popups and loads the Mountain1 zone with the
    /// hero placed at the nearest waypoint; no cutscene plays in that case.
    /// </summary>
    void PlayDungeonOpeningCutscene(bool big, DungeonData.DungeonSize size)
    {
        FeatureUnlockSystem.UnlockFeature("4c26392c-b680-4c7f-ba80-4ddee8c520c1", true);
        FeatureUnlockSystem.UnlockFeature("455bec5f-c02e-4216-bb12-b82e6cff6aba", true);
        FeatureUnlockSystem.UnlockFeature("be02badd-5ba1-4351-866c-3f56aa7a6b52", true);

        FeatureUnlockSystem.UseFeature("4c26392c-b680-4c7f-ba80-4ddee8c520c1", true);
        FeatureUnlockSystem.UseFeature("455bec5f-c02e-4216-bb12-b82e6cff6aba", true);
        FeatureUnlockSystem.UseFeature("be02badd-5ba1-4351-866c-3f56aa7a6b52", true);


        string zoneMountainInternal = Zone.GetZoneInternalName(Zone.ZoneId.Mountain1);
        if (SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.OuterSanctum))
        {
            UIController.instance.CloseAllPopups();
            Hero.spawnWaypointFxOnTeleport = true;
            Hero.levelStartPlacement = Hero.LevelStartPlacement.NEAREST_WAYPOINT;
            SceneLoader.LoadScene(zoneMountainInternal, SceneLoadMode.LOAD_EMPTY_FIRST);
        }
        else
        {
            // Entrances are visited in FindObjectsOfType order and each visited one is opened with
            // the requested size. The first whose size matches gets corruption and the door
            // cutscene and ends the loop, earlier non-matching ones are closed again, and
            // entrances after the match are left untouched.
            DungeonEntranceController[] entrances = FindObjectsOfType<DungeonEntranceController>();
            for (int i = 0; i < entrances.Length; ++i)
            {
                if (entrances.Length > 0)
                {
                    entrances[i].entrance.OpenEntrance(1, size);
                }

                if (entrances[i].entrance.GetDungeonSize() == size)
                {
                    entrances[i].EnableCorruption();
                    GameCutscenes.PlayGenericDungeonDoor(big, entrances[i].entrance.dungeonEntranceGo, null, null, NpcDialogData.Category.Any, null, string.Empty, true);
                    break;
                }
                else
                {
                    entrances[i].CloseDungeon();
                }
            }
        }
    }

    /// <summary>
    /// Despawns every in-use spawn point whose enemy has the given type.
    /// </summary>
    void RemoveEnemysOfType(EnemyData.EnemyType type)
    {
        EnemySpawnManager manager = null;
        if (GameController.world != null)
        {
            // A current dungeon's manager takes precedence over the zone's.
            manager = GameController.world.currentZone.enemySpawnManager;
            if (GameController.world.currentZone.currentDungeon != null)
            {
                manager = GameController.world.currentZone.currentDungeon.enemySpawnManager;
            }
            if (manager != null)
            {
                for (int i = 0; i < manager.GetSpawnPoints().Count; ++i)
                {
                    EnemySpawnPoint point = manager.GetSpawnPoints()[i];
                    if (point.inUse && point.enemy.type == type)
                    {
                        point.Despawn();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first in-use point already holding an enemy of this tribe and type as soon as
    /// the scan reaches it. Otherwise it spawns a new enemy on the last free, non-gatekeeper point
    /// of the tribe. Returns null without a world, manager or free point. Example: with points
    /// [free Fury, in-use Fury Wanderer] and a Fury Wanderer request, the second point is returned
    /// and nothing spawns.
    /// </summary>
    EnemySpawnPoint GreateEnemy(EnemyData.Tribe tribe, EnemyData.EnemyType type)
    {
        bool availible = false;
        EnemySpawnManager manager = null;
        EnemySpawnPoint point = null;
        if (GameController.world != null)
        {
            manager = GameController.world.currentZone.enemySpawnManager;
            if (GameController.world.currentZone.currentDungeon != null)
            {
                manager = GameController.world.currentZone.currentDungeon.enemySpawnManager;
            }
            if (manager != null)
            {
                for (int i = 0; i < manager.GetSpawnPoints().Count; ++i)
                {
                    EnemySpawnPoint candidatePoint = manager.GetSpawnPoints()[i];
                    // A later free point overwrites point, so the last one found is used.
                    if (!candidatePoint.isGateKeeper && !candidatePoint.inUse &&  candidatePoint.tribe == tribe)
                    {
                        availible = true;
                        point = candidatePoint;
                    }
                    else
                    {
                        if (candidatePoint.inUse && candidatePoint.enemy.tribe == tribe && candidatePoint.enemy.type == type)
                        {
                            return candidatePoint;
                        }
                    }
                }
            }
        }

        if(availible)
        {
            // The test enemy is hard, at corruptionState 2, and flagged as debug and as a
            // gatekeeper.
            Enemy enemy = new Enemy();
            enemy.corruptionState = 2;
            enemy.areaType = Zone.AreaType.Zone;
            enemy.debug = true;
            enemy.difficulty = EnemyData.Difficulty.Hard;
            enemy.displayNameKey = "Test Cutscene Unit";
            enemy.isDaily = false;
            enemy.isGateKeeper = true;
            enemy.isRelicBoss = false;
            enemy.nonlootable = false;
            enemy.riftEnemy = false;
            enemy.sequential = true;
            enemy.tribe = tribe;
            enemy.type = type;

            
            point.Spawn(enemy);
            return point;
        }

        return null;
    }

    /// <summary>
    /// Plays the rift intro on the first in-use rift of tribe Fury or Any after creating its
    /// visual; returns false when none is found.
    /// </summary>
    bool PlayRiftCutscene()
    {
        if (GameController.world != null)
        {
            RiftSpawnManager manager = GameController.world.currentZone.riftSpawnManager;
            if (GameController.world.currentZone.currentDungeon != null)
            {
                manager = GameController.world.currentZone.currentDungeon.riftSpawnManager;
            }
            if (manager != null)
            {
                for (int i = 0; i < manager.GetSpawnPoints().Count; ++i)
                {
                    RiftSpawnPoint point = manager.GetSpawnPoints()[i];
                    if (point.inUse)
                    {
                        if(point.rift.tribe == EnemyData.Tribe.Fury || point.rift.tribe == EnemyData.Tribe.Any)
                        {
                            point.CreateVisual();
                            GameCutscenes.PlayRiftIntro(point.rift.riftGameObject, NpcDialogData.Category.Any, null, string.Empty, true);
                            
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Plays the rotated demon intro on the first spawn point that is neither daily nor gatekeeper
    /// and holds a Fury Wanderer; returns whether one was found.
    /// </summary>
    bool PlayGenericDemonIntro()
    {
        if (GameController.world != null)
        {
            EnemySpawnManager manager = GameController.world.currentZone.enemySpawnManager;
            if (GameController.world.currentZone.currentDungeon != null)
            {
                manager = GameController.world.currentZone.currentDungeon.enemySpawnManager;
            }
            if (manager != null)
            {
                for (int i = 0; i < manager.GetSpawnPoints().Count; ++i)
                {
                    EnemySpawnPoint point = manager.GetSpawnPoints()[i];
                    if (!point.isDailySpawnPoint && !point.isGateKeeper)
                    {
                        if (manager.GetSpawnPoints()[i].enemy.tribe == EnemyData.Tribe.Fury &&
                            manager.GetSpawnPoints()[i].enemy.type == EnemyData.EnemyType.Wanderer)
                        {
                            GameCutscenes.PlayDailyDemonIntroRotatedToPlayer(manager.GetSpawnPoints()[i].enemy.enemyGo, null, null, NpcDialogData.Category.Any, null, string.Empty, true);
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    void Pong()
    {
        Debug.Log("dialog next");
    }
    
}
