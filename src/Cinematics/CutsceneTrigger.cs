/*
 * Starts scene cutscenes behind a fade to black. Execute fades from the current color to black,
 * and the fade's completion action sets every CutsceneReference, plays the assigned
 * CutsceneObject, then starts the cutscene chosen by cutsceneToPlay, using the anchor and the two
 * objects as scene inputs. Only five enum values have a case in Execute; any other value starts
 * nothing beyond cutsceneObject. GoTo skips the fade and jumps the same targets to a label.
 */
using UnityEngine;
using System;
using Seltalio.data;

namespace Cinematics
{
    public class CutsceneTrigger : MonoBehaviour
    {
        public CutsceneReference[] cutsceneReferences;
        public CutsceneFunctionName cutsceneToPlay = CutsceneFunctionName.NONE;

        public CutsceneObject cutsceneObject;

        public Transform anchor;
        public GameObject object1;
        public GameObject object2;

        /// <summary>
        /// NONE is -1, so the remaining values count up from 0; only the values tested in Execute
        /// and GoTo have any effect in this class.
        /// </summary>
        public enum CutsceneFunctionName
        {
            NONE = -1,
            PlayFirstCombatWithXariel,
            PlayYouLoseYourFirstCombatToXariel,
            PlayIntroToLastTimeFaceXariel,
            PlayXarielDies,
            PlayNPCTutorialMeetingAros,
            PlayNPCTutorialSavedAros,
            PlayTutorialFirstQuest,
            PlayRelicIntro,
            PlayTowerTutorialTowerIntro,
            PlayTutorialReachingTheTower,
            PlayTutorial,
            PlayRiftIntro,
            PlayRiftInbetween,
            PlayDungeonBossCutScene,
            PlayXarielCorruptedArmor,
            PlayXarielBigCorruptedArm,
            PlayXarielFlameWings,
            PlayXarielDissapearsAfterLosing,
            PlayXarielCombatIntro,
            PlayTowerCompleted,
            PlayDialogType1,
            PlayRelicPlacementThrone,
            PlayRelicCompleteRoom,
            PlayRelicPlacementNpcTalk,
            PlayEarthlordWingCompleted,
            LootCorpseCutscene,
            OpenChestCutscene,
            InnersanctumDoor,
            InnersanctumDoorCamera,
        }


        /// <summary>
        /// Same as Execute with no callback.
        /// </summary>
        public void Execute()
        {
            Execute(null);
        }

        public void Execute(Action afterInitFadeCallback)
        {
            // Everything inside runs only when the fade to black completes; oneShot is set on the
            // delegate before the fade starts.
            EventDelegate fadeDoneAction = new EventDelegate(() => 
            {
                for (int i = 0; i < cutsceneReferences.Length; ++i)
                {
                    
                    cutsceneReferences[i].SetReference();
                }

                if (cutsceneObject != null)
                {
                    cutsceneObject.Play(true, false);
                }
                

                if (cutsceneToPlay != CutsceneFunctionName.NONE)
                {
                    // Each case asks the state manager for the Cinematic state and plays even if
                    // it refuses, only logging an error.
                    if (cutsceneToPlay == CutsceneFunctionName.PlayIntroToLastTimeFaceXariel)
                    {
                        bool cinematic = GameController.gameStateManager.TryCinematic(true);
                        if (!cinematic)
                        {
                            Debug.LogError("Cinematic was not ready to play. playing anyways", gameObject);
                        }

                        CutsceneObject cutscene = null;
                        cutscene = GameCutscenes.PlayIntroToLastTimeFaceXariel(null, null, NpcDialogData.Category.Any, null, string.Empty, true);

                        Action npcAction = () =>
                        {
                        };

                        UIController.instance.StartNpcDialog(NpcDialogData.Category.Unique,
                            npcAction, cutscene, "IntroToLastTimeFaceXariel",
                            true, null, true);
                    }
                    else if (cutsceneToPlay == CutsceneFunctionName.LootCorpseCutscene)
                    {
                        bool cinematic = GameController.gameStateManager.TryCinematic(true);
                        if (!cinematic)
                        {
                            Debug.LogError("Cinematic was not ready to play. playing anyways", gameObject);
                        }

                        GameCutscenes.PlayLootCorpseCutscene(anchor, null, NpcDialogData.Category.Any, null, string.Empty, true);
                    }
                    else if (cutsceneToPlay == CutsceneFunctionName.OpenChestCutscene)
                    {
                        bool cinematic = GameController.gameStateManager.TryCinematic(true);
                        if (!cinematic)
                        {
                            Debug.LogError("Cinematic was not ready to play. playing anyways", gameObject);
                        }

                        // The callback passed to PlayOpenChestCutscene puts the chest model in its
                        // opened pose and tells the ChestController above this trigger that the
                        // chest is open.
                        GameCutscenes.PlayOpenChestCutscene(anchor, object1,
                            () =>
                            {
                                // Sample the last frame of the animation.
                                Animation anim = object1.GetComponent<Animation>();
                                if (anim == null)
                                    anim = object1.GetComponentInChildren<Animation>();

                                if (anim != null)
                                {
                                    // Only a clip named "Take 001" is handled; its time is set to
                                    // the clip length before Sample, so the pose is evaluated at
                                    // the clip's end.
                                    if (anim["Take 001"] != null)
                                    {
                                        anim["Take 001"].time = anim["Take 001"].length;
                                        anim.Sample();
                                    }
                                    else
                                    {
                                        Debug.LogError("You need to add the new chest animation to the trigger so it can be skipped", object1);
                                    }
                                }

                                // GetComponentInParent checks this trigger's own GameObject before
                                // its parents.
                                ChestController chest = GetComponentInParent<ChestController>();
                                if (chest != null)
                                {
                                    chest.ChestOpen();
                                }
                                else
                                {
                                    Debug.LogError("Unable to find chest controller");
                                }
                            }, NpcDialogData.Category.Any, null, string.Empty, true);
                    }
                    else if (cutsceneToPlay == CutsceneFunctionName.InnersanctumDoor)
                    {
                        bool cinematic = GameController.gameStateManager.TryCinematic(true);
                        if (!cinematic)
                        {
                            Debug.LogError("Cinematic was not ready to play. playing anyways", gameObject);
                        }

                        // The returned object replaces cutsceneObject, so a later Execute also
                        // plays it and GoTo jumps it to labels.
                        cutsceneObject = GameCutscenes.PlayInnersanctumDoor(anchor, object1, object2, null, NpcDialogData.Category.Any, null, string.Empty, true);
                    }
                    else if (cutsceneToPlay == CutsceneFunctionName.InnersanctumDoorCamera)
                    {
                        bool cinematic = GameController.gameStateManager.TryCinematic(true);
                        if (!cinematic)
                        {
                            Debug.LogError("Cinematic was not ready to play. playing anyways", gameObject);
                        }

                        cutsceneObject = GameCutscenes.PlayInnersanctumDoorCamera(anchor, null, NpcDialogData.Category.Any, null, string.Empty, true);
                    }
                }

                // Runs after all the cutscene calls above, still inside the fade completion.
                if (afterInitFadeCallback != null)
                {
                    afterInitFadeCallback();
                }
            });

            fadeDoneAction.oneShot = true;

            GameCutscenes.FadeFromCurrentColor(Color.black, GameCutscenes.FadeDuration, true, fadeDoneAction);
        }

        /// <summary>
        /// Applies a label jump without the fade. References are set, the assigned cutsceneObject
        /// jumps to the label, and for InnersanctumDoor a new player is built, played and jumped
        /// too. If Execute already stored an InnersanctumDoor object in cutsceneObject, both it and
        /// the new player receive the jump.
        /// </summary>
        public void GoTo(string lable, bool play = true, bool allowSounds = true)
        {
            for (int i = 0; i < cutsceneReferences.Length; ++i)
            {
                cutsceneReferences[i].SetReference();
            }

            if (cutsceneObject != null)
            {
                cutsceneObject.GotoLabel(lable, play, allowSounds);
            }


            if (cutsceneToPlay != CutsceneFunctionName.NONE)
            {
                if (cutsceneToPlay == CutsceneFunctionName.InnersanctumDoor)
                {
                    // The fresh player gets its own SceneData with the two doors under DoorLeft
                    // and DoorRight plus the anchor, and is initialised before Play and GotoLabel.
                    CutsceneObject cutsceneController = Cutscene.CreateCutscenePlayer("Cutscenes/InnersanctumDoor");
                    cutsceneController.sceneData = new SceneData();
                    cutsceneController.sceneData.SetGameObject("DoorLeft", object1);
                    cutsceneController.sceneData.SetGameObject("DoorRight", object2);
                    cutsceneController.sceneData.anchor = anchor;

                    cutsceneController.Init();

                    cutsceneController.Play(true, false);

                    cutsceneController.GotoLabel(lable, play, allowSounds);
                }
            }
        }
    }

}
