/*
 * Plays one scripted tutorial cutscene, chosen by cutsceneId, when StartCutscene is called while
 * tutorials are on and the profile's tutorial is not over. Each story case enters the cinematic
 * state, unlocks a feature and plays a GameCutscenes sequence. Its completion callback then
 * advances the tutorial, writes the hero's placement (and in one case the nemesis's) into the
 * profile, pushes the next tutorial message and returns to explore. The earthquake and arena cases
 * require the Running tutorial and lead to DailyDemon. The tower case leads from DailyDemon or
 * RunToTheTower to EnterInnerSanctumPortal. MoveHero only moves the hero to the position field.
 */
using System;
using System.Linq;
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using Seltalio.data.strings;
using DorteVan;
using UnityEngine;
using ZoneSystem.Spawn;
using Statistics = Seltalio.data.StatisticsDataPoints.Statistics;

public class TutorialCutsceneController : MonoBehaviour
{
    public enum CutsceneId
    {
        TutorialEarthquake,
        XarielRunsIntoTheTower,
        TutorialArena,
        MoveHero
    }

    [SerializeField]
    public CutsceneId cutsceneId;

    /// <summary>
    /// Scene objects passed only to the earthquake cutscene.
    /// </summary>
    public GameObject additionalInfo;
    public GameObject additionalInfo2;

    /// <summary>
    /// Read only by the MoveHero case.
    /// </summary>
    public Vector3 position;
    
    public void StartCutscene()
    {
        // Every case, MoveHero included, does nothing once tutorials are off or the tutorial is
        // over.
        if (TutorialManager.tutorialsOn && !Hero.playerProfile.isTutorialOver)
        {
            switch (cutsceneId)
            {
                case CutsceneId.TutorialEarthquake:
                    if (!Hero.playerProfile.isTutorialOver && TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.Running)
                    {
                        UIController.instance.ClearTutorialMessage();
                        
                        // DailyDemon starts here, before the cutscene; the arena case starts it
                        // only when its cutscene finishes.
                        TutorialManager.StartTutorial(TutorialManager.TutorialId.DailyDemon);

                        var enemySpawnPointManager = GameController.world.currentZone.enemySpawnManager;
                        var enemySpawnPoints = enemySpawnPointManager.GetSpawnPoints();
                        // The first in-use daily spawn point is found before the cutscene and
                        // captured by the callback. Only whether one exists matters here; its
                        // enemy is not touched.
                        EnemySpawnPoint dailySpawnPoint = null;
                        foreach (var enemySpawnPoint in enemySpawnPoints)
                        {
                            if (enemySpawnPoint.inUse && enemySpawnPoint.isDailySpawnPoint)
                            {
                                dailySpawnPoint = enemySpawnPoint;
                                break;
                            }
                        }

                        // Entered before the unlock and the cutscene; each completion path ends
                        // with TryExplore(false) to leave it.
                        GameController.gameStateManager.TryCinematic();
                        FeatureUnlockSystem.UnlockFeature("49921ffa-88ea-45a5-b8e0-80054f568f11");

                        GameCutscenes.PlayEarthquake(additionalInfo, additionalInfo2, () =>
                        {
                            FeatureUnlockSystem.UnlockFeature("1e875a0c-178d-434c-939e-b91c839a3370");
                            
                            if (dailySpawnPoint != null)
                            {
                                //Scenario: Player is at demon. They get hit, die and then dish out their revive.
                                //Results: Player should NOT be respawning at the arena, NEITHER should he be respawning in the middle of the cutscene.
                                Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.DailyDemon;
                                // The hero and nemesis placements are fixed coordinates in the
                                // outer sanctum written into the profile; Hero.UpdateProfile is
                                // called after both writes.
                                Hero.playerProfile.SetHeroPlacement(new Vector3(160.9432f, 4.012243f, 172.5956f), Quaternion.Euler(0f, -106.3026f, 0f), Zone.ZoneId.OuterSanctum);
                                NemesisData.SetNemesisPosition(Zone.ZoneId.OuterSanctum, new Vector3(96.22f, 3.997f, 165.12f), Quaternion.Euler(0f, -79.61169f, 0f));

                                UIController.instance.ClearTutorialMessage(false);
                                UIController.instance.PushTutorialMessage(StringDB.Translate(StringKeys.Tutorial.DefeatDemonTutorialTitle), StringDB.Translate(StringKeys.Tutorial.DefeatDemonTutorialSubtitle), false);
                                
                                Hero.UpdateProfile();
                            }
                            // Runs whether or not a daily spawn point was found.
                            GameController.gameStateManager.TryExplore(false);
                        });
                    }
                    break;

                case CutsceneId.XarielRunsIntoTheTower:
                    // The cutscene plays only when the profile is at DailyDemon or RunToTheTower.
                    // Without an inner sanctum portal in the scene nothing plays and the game
                    // returns to explore.
                    if (TutorialManager.currentTutorial != null && !Hero.playerProfile.isTutorialOver)
                    {
                        if (Hero.playerProfile.currentTutorialId == TutorialManager.TutorialId.DailyDemon ||
                            Hero.playerProfile.currentTutorialId == TutorialManager.TutorialId.RunToTheTower)
                        {
                            GameController.gameStateManager.TryCinematic();
                            FeatureUnlockSystem.UnlockFeature("49921ffa-88ea-45a5-b8e0-80054f568f11");

                            ZonePortal innerSanctumPortal = null;
                            // Takes the first ZonePortal in the scene whose zone is InnerSanctum;
                            // FindObjectsOfType returns only active objects.
                            var portalObjs = FindObjectsOfType<ZonePortal>().ToList();
                            foreach (var portalObj in portalObjs)
                            {
                                if (portalObj.zone == Zone.ZoneId.InnerSanctum)
                                {
                                    innerSanctumPortal = portalObj;
                                    break;
                                }
                            }

                            if (innerSanctumPortal != null)
                            {
                                GameCutscenes.PlayXarielEntersTowerPortal(innerSanctumPortal.gameObject, () =>
                                {
                                    // The profile's tutorial id is set before StartTutorial, so
                                    // both point to EnterInnerSanctumPortal.
                                    Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.EnterInnerSanctumPortal;
                                    TutorialManager.StartTutorial(TutorialManager.TutorialId.EnterInnerSanctumPortal);

                                    UIController.instance.PushTutorialMessage(StringDB.Translate(StringKeys.Tutorial.EnterTowerTitle), StringDB.Translate(StringKeys.Tutorial.EnterTowerSubtitle), false);

                                    TutorialManager.StageHeroCameraPos(TutorialManager.TutorialId.EnterInnerSanctumPortal);

                                    GameController.gameStateManager.TryExplore(false);
                                });

                            }
                            else
                            {
                                GameController.gameStateManager.TryExplore(false);
                            }
                        }
                    }
                    break;

                case CutsceneId.TutorialArena:
                    if (TutorialManager.currentTutorial != null)
                    {
                        if (!Hero.playerProfile.isTutorialOver && TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.Running)
                        {
                            UIController.instance.ClearTutorialMessage();

                            // Captured before the cutscene and saved as the placement afterwards,
                            // so the revive point is wherever the hero stood when the cutscene
                            // began.
                            var heroPos = Hero.ingameModel.transform.position;
                            var heroRot = Hero.ingameModel.transform.rotation;

                            GameController.gameStateManager.TryCinematic();
                            FeatureUnlockSystem.UnlockFeature("49921ffa-88ea-45a5-b8e0-80054f568f11");

                            //Grab Nemesis Controller
                            var nemesis = NemesisData.GetNemesis(true);
                            var nemesisController = nemesis.GetComponent<NemesisController>();

                            //override the cutscene turn off so we don't get confusing camera cuts.
                            nemesisController.overRideCutsceneTurnOff = true;

                            // The first lambda runs on completion. The lambda after the dialog
                            // arguments destroys the arena's jumper demon when an ArenaController
                            // instance exists, at whatever moment PlayGenericCutscene calls it.
                            GameCutscenes.PlayGenericCutscene(GameCutscenes.DailyDemonArena, null, null, () =>
                            {
                                //turn it back on!
                                nemesisController.overRideCutsceneTurnOff = false;
                                
                                TutorialManager.StartTutorial(TutorialManager.TutorialId.DailyDemon);

                                //REVIVE SPAWNPOINT

                                var enemySpawnPointManager = GameController.world.currentZone.enemySpawnManager;
                                // Unlike the earthquake case, the spawn point is looked up after
                                // the cutscene.
                                var enemySpawnPoints = enemySpawnPointManager.GetSpawnPoints();
                                EnemySpawnPoint dailySpawnPoint = null;
                                foreach (var enemySpawnPoint in enemySpawnPoints)
                                {
                                    if (enemySpawnPoint.inUse && enemySpawnPoint.isDailySpawnPoint)
                                    {
                                        dailySpawnPoint = enemySpawnPoint;
                                        break;
                                    }
                                }

                                if (dailySpawnPoint != null)
                                {
                                    // The demon at the point may not be spawned yet, so its
                                    // controller is used only when it exists.
                                    if (dailySpawnPoint.enemy != null)
                                    {
                                        dailySpawnPoint.enemy.enemyController.RemoveDissolve();
                                    }

                                    Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.DailyDemon;

                                    Hero.playerProfile.SetHeroPlacement(heroPos, heroRot, Zone.ZoneId.OuterSanctum);
                                    
                                    UIController.instance.ClearTutorialMessage(false);
                                    UIController.instance.PushTutorialMessage(StringDB.Translate(StringKeys.Tutorial.DefeatDemonTutorialTitle), StringDB.Translate(StringKeys.Tutorial.DefeatDemonTutorialSubtitle), false);

                                    TutorialManager.StageHeroCameraPos(TutorialManager.TutorialId.DailyDemon);
                                    
                                    Hero.UpdateProfile();
                                }
                                // Runs whether or not a daily spawn point was found.
                                GameController.gameStateManager.TryExplore(false);
                            }, 
                            NpcDialogData.Category.Any, null, string.Empty, true, null,
                                () =>
                                {
                                    if (ArenaController.ourInstance != null)
                                    {
                                        ArenaController.ourInstance.DestroyJumperDemon();
                                    }
                                },
                                false, false, true);
                        }
                    }
                    break;
                case CutsceneId.MoveHero:
                    // Sets the transform directly, with no cinematic state, message or profile
                    // update.
                    Hero.ingameModel.transform.position = position;
                    break;
                default:
                    // Reached only for a value outside the enum, such as an integer cast to
                    // CutsceneId.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
