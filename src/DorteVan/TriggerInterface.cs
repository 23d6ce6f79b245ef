/*
 * Lets a scene object run one game or UI action chosen by two fields, type and function, through a
 * single Execute call. Execute picks one of two switches by type. Each switch matches function
 * against its own set of names and calls the matching GameInterface or UIInterface method. A name
 * not listed in the chosen switch does nothing.
 */
using Seltalio.data;
using System;
using UnityEngine;

namespace DorteVan
{
    public class TriggerInterface : MonoBehaviour
    {
        public enum InterfaceType
        {
            GAME_INTERFACE,
            UI_INTERFACE,
        }

        public InterfaceType type = InterfaceType.GAME_INTERFACE;
        /// <summary>
        /// Must match a case label exactly, letter case included, in the switch that type selects.
        /// </summary>
        public string function = string.Empty;

        /// <summary>
        /// It is not serialized, so code must assign it before a UI_INTERFACE call to StartLoading
        /// passes it on.
        /// </summary>
        [NonSerialized]
        public DungeonEntrance dungeonEntrance;

        public void Execute()
        {
            switch (type)
            {
                case InterfaceType.GAME_INTERFACE:
                    GameInterfaceCall();
                    break;

                case InterfaceType.UI_INTERFACE:
                    UiInterfaceCall();
                    break;
            }
        }

        private void GameInterfaceCall()
        {
            switch (function)
            {
                case "StopHero":
                    GameInterface.StopHero();
                    break;

                case "EnableSounds":
                    GameInterface.EnableSounds(true);
                    break;

                case "LoadTriggerScene":
                    GameInterface.LoadTriggerScene();
                    break;

                case "EnterCinematicMode":
                    GameInterface.EnterCinematicMode();
                    break;

                case "ExitCinematicMode":
                    GameInterface.ExitCinematicMode();
                    break;

                case "PlayOpenChestAnimation":
                    GameInterface.PlayOpenChestAnimation(gameObject);
                    break;

                case "PlayDestroyUrnAnimation":
                    // The urn animation plays only when CanHitUrn accepts this object's transform;
                    // otherwise RunningToObject on the LiMov2 instance is cleared.
                    if (LiMov2.GetInstance().CanHitUrn(gameObject.transform))
                    {
                        GameInterface.PlayDestroyUrnAnimation();
                    }
                    else
                    {
                        LiMov2.GetInstance().RunningToObject = null;
                    }
                    break;
                case "PlayDestroyUrnAnimationStandingStill":
                        GameInterface.PlayDestroyUrnAnimationStandingStill();
                    break;

                case "PlayDungeonBossCutScene":
                    // This exists only to fill the ref parameter; its value after the call is
                    // never read.
                    string temp = string.Empty;
                    // The cutscene starts inside the callback passed to FadeBeforeCutscene. The
                    // camera flag is set only when a cutscene object comes back.
                    GameCutscenes.FadeBeforeCutscene(() =>
                    {
                        Cinematics.CutsceneObject cutscene = GameCutscenes.PlayDungeonBossCutScene(ref temp, Seltalio.data.NpcDialogData.Category.Any, null, string.Empty, true);
                        if (cutscene != null)
                            cutscene.placeCameraBehindHero = true;
                    }, true, true);
                    break;
            }
        }

        private void UiInterfaceCall()
        {
            switch (function)
            {
                case "DisplayNPCMenu":
                    UIInterface.DisplayNPCMenu();
                    break;

                case "StartLoading":
                    UIInterface.StartLoading(dungeonEntrance);
                    break;
            }
        }
    }
}
