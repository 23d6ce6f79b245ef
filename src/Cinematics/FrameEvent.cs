/*
 * Describes one timed cutscene event, with a frame number, a type and up to two text arguments,
 * and runs it at most once. Exec dispatches on the type to a log line, a game-interface callback,
 * a global trigger, sound playback or the cutscene's action-script interpreter, then marks the
 * event fired so later calls return at once.
 */
using System;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Cinematics {
	
	[Serializable]
	public class FrameEvent {
		
		public float frameNumber;
		
		public KeyFrame.FrameEventType type; // sounds too!
		public string textArg = string.Empty; //Sound name
		public string textArg2 = string.Empty; // Secondary string argument, e.g. location on some operations
        public GameInterfaceOptions gameinterfaceOption = GameInterfaceOptions.NONE;
		/// <summary>
		/// Not serialized, so a loaded or newly constructed event starts unfired.
		/// </summary>
		[NonSerialized] public bool hasFired;


		public FrameEvent () {
			
		}
		
		public FrameEvent (float frameNumber) {
			this.frameNumber = frameNumber;
			this.type = KeyFrame.FrameEventType.NULL;
			this.textArg = string.Empty;
            this.textArg2 = string.Empty;
            this.gameinterfaceOption = GameInterfaceOptions.NONE;
		}
		
		/// <summary>
		/// hasFired is not copied, so the copy starts unfired even if src has already run.
		/// </summary>
		public FrameEvent (FrameEvent src) {
			this.frameNumber = src.frameNumber; 
			this.type = src.type;
			this.textArg = src.textArg;
            this.textArg2 = src.textArg2;
            this.gameinterfaceOption = src.gameinterfaceOption;
		}


		public void Exec (Cutscene cutscene) {
			if (hasFired) {
				return;
			}


			// Types without a case fall to default and are still marked fired below.
			switch (type) {

                case KeyFrame.FrameEventType.LOAD_LEVEL:
                    GameWrapper.Log("Cinematic: KeyFrame event: Load Level: " + textArg);
                    break;

            // NONE and any other unlisted option do nothing here but still mark the event fired.
            case KeyFrame.FrameEventType.GAME_INTERFACE:
                switch (gameinterfaceOption)
                {
                    case GameInterfaceOptions.DIALOGUE_BEGIN:
                        MiscExtensions.SafeInvoke(GameInterface.CutsceneDialogueBegin);
                        break;
                    case GameInterfaceOptions.DIALOGUE_ADVANCE:
                        MiscExtensions.SafeInvoke(GameInterface.CutsceneDialogueAdvance);
                        break;
                    case GameInterfaceOptions.DIALOGUE_END:
                        MiscExtensions.SafeInvoke(GameInterface.CutsceneDialogueEnd);
                        break;
                    case GameInterfaceOptions.END_CUTSCENE:
                        MiscExtensions.SafeInvoke(GameInterface.CutsceneEnd);
                        break;
                    default:
                        break;
                }
                break;

			case KeyFrame.FrameEventType.TRIGGER2:
				GameWrapper.TriggerGlobal(textArg, string.Empty);
				break;

			case KeyFrame.FrameEventType.SOUND:
				GameWrapper.PlaySound(textArg);
				break;

			// MUSIC is played the same way as SOUND, by the name in textArg.
			case KeyFrame.FrameEventType.MUSIC:
				GameWrapper.PlaySound(textArg);
				break;

			// textArg holds the script text; the cutscene creates its interpreter on first access.
			case KeyFrame.FrameEventType.ACTION_SCRIPT:
				// Action Script
				cutscene.asInterpreter.Exec (textArg);
				break;

			default:
				break;
			}
			// Reached after every handled or unhandled type, so a second Exec on this event is a
			// no-op.
			hasFired = true;
			
			
		}
	}
}
