/*
 * Controls a door whose state follows one game feature. Start reads whether the feature is
 * unlocked and used, then poses the door closed, open, or ready with a glow; the unlock event can
 * later make it ready. While ready, Update opens it when the hero comes within openDistance during
 * free exploration, and RunToOpen opens it too. OpenDoor marks the feature used, plays the opening
 * pose, and runs either a tutorial cutscene chain or a camera cutscene. canBeUnlocked is the
 * shared gate: it is set only while the feature is unlocked but unused, and it is cleared as soon
 * as the door opens.
 */
using Cinematics;
using UnityEngine;
using Seltalio.data;

namespace DorteVan
{	
	public class InnersanctumDoor : MonoBehaviour
	{
		public float openDistance = 30f;
		public CutsceneObject cutsceneObject;
		public CutsceneTrigger cutscenePlayer;
		public CutsceneTrigger cutsceneCameraPlayer;
		public CutsceneObject cameraMotion;
		public GameObject glowObject;
		public RunToObject runTo;
		[FeatureIdAttribute]
		public string featureTypeId = "2f0cc2e3-7a89-4797-a3e8-773cae37e6a3";

		private bool _open;
		/// <summary>
		/// Seconds to wait before proximity checks resume; a negative value means check now. Update
		/// sets it to 1 whenever the player is busy or not exploring.
		/// </summary>
		private float dissableDuration = -1f;
		private bool canBeUnlocked;
		private bool keepMusic = true;


		// Use this for initialization
		private void Start()
		{
			// Three start states: a feature not yet unlocked poses "Closed", an unlocked but
			// unused one lights the glow and arms the door, and an unlocked and used one poses
			// "Open".
			_open = FeatureUnlockSystem.IsGameFeatureUnlocked(featureTypeId);
			if(_open)
			{
				if(!FeatureUnlockSystem.IsGameFeatureUsed(featureTypeId))
				{
					canBeUnlocked = true;
					if(glowObject != null)
					{
						glowObject.SetActive(true);
					}
				}
				else
				{
					if(cutscenePlayer != null)
					{
						cutscenePlayer.GoTo("Open", false);
					}
					if(glowObject != null)
					{
						glowObject.SetActive(false);
					}
				}
			}
			else
			{
				if(cutscenePlayer != null)
				{
					cutscenePlayer.GoTo("Closed", false);
				}
				if(glowObject != null)
				{
					glowObject.SetActive(false);
				}
			}
			// Subscribed here and removed in OnDestroy, so a door whose feature unlocks while this
			// scene runs becomes ready without a reload.
			FeatureUnlockSystem.onFeatureUnlock += Unlock;
		}

		private void Update()
		{
			if(canBeUnlocked)
			{
				// While the player is in combat, in a cinematic, or in any game state but Explore,
				// the timer is reset to 1. The door then waits about one second of free
				// exploration, for example right after a cinematic ends, before it can open
				// itself.
				if(PlayerStatus.GetInstance().Status != StatusEnum.Combat && PlayerStatus.GetInstance().Status != StatusEnum.Cinematic && GameController.gameStateManager.currentState == GameState.Explore)
				{
					if(dissableDuration < 0)
					{
						float sqrDist = (Hero.ingameModel.transform.position - transform.position).sqrMagnitude;
						// Compares squared lengths; with openDistance 30 the hero must be closer
						// than 900 squared units.
						if(sqrDist < openDistance*openDistance)
						{
							OpenDoor();
						}
					}
					else
					{
						dissableDuration -= Time.deltaTime;
					}
				}
				else
				{
					dissableDuration = 1f;
				}
			}
		}

		private void OnDestroy()
		{
			FeatureUnlockSystem.onFeatureUnlock -= Unlock;
		}

		private void Unlock(string gameFeatureTypeId)
		{
			// Events for other features are ignored, and so are events for a door already open, so
			// a repeated unlock event does not relight the glow.
			if(gameFeatureTypeId == featureTypeId && !_open)
			{
				if(glowObject != null)
				{
					glowObject.SetActive(true);
				}
				canBeUnlocked = true;
			}
		}

		private void TapDoor()
		{
			if(canBeUnlocked)
			{
				runTo.RunToThisObject();
			}
		}

		public void RunToOpen()
		{
			if(canBeUnlocked)
			{
				OpenDoor();
			}
		}

		public void OpenDoor()
		{
			// canBeUnlocked is cleared before anything else, so the body runs once even if Update
			// calls this every frame or RunToOpen calls it later.
			if(!canBeUnlocked)
				return;

			canBeUnlocked	= false;
			_open			= true;
			runTo.StopRunTo();
			LiMov2.GetInstance().RunningToObject = null;
			FeatureUnlockSystem.UseFeature(featureTypeId, true);

			// Set when the tutorial branch takes over; that branch then owns the glow, and the
			// camera cutscene is skipped.
			bool xarielCalamity = false;
			if( TutorialManager.currentTutorial != null ) {
				// Only this door's default feature id, during the EnterThroneRoom or DailyDemon
				// tutorial, starts the tutorial cutscene chain.
				if( ( TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.EnterThroneRoom ||
					 TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.DailyDemon ) &&
					featureTypeId == "2f0cc2e3-7a89-4797-a3e8-773cae37e6a3" ) {
					GameController.gameStateManager.TryCinematic(true);
					xarielCalamity = true;
					
					UIController.instance.ClearTutorialMessage(true);
					FeatureUnlockSystem.UnlockFeature("3a7ad82e-57cd-4c37-8919-3405bc481902", true);
					// The first callback poses the door open, moves the tutorial to FindTheKeys
					// and starts the NPC dialog; the last callback hides the glow.
					GameCutscenes.PlayXarielCalamity( 
						() => 
						{ 
							if(cutscenePlayer != null) {
								cutscenePlayer.GoTo("Open", false, true);
							}
							var npc = NPCData.GetNpc();
							Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.FindTheKeys;
							Hero.UpdateProfile();
							TutorialManager.StartTutorial(TutorialManager.TutorialId.FindTheKeys);
							var controller = npc.GetComponent<NpcController>();
							if( controller != null) {
								// When the dialog's callback runs, the NPC walks off, seven
								// features are locked again, the camera is staged for FindTheKeys,
								// and exploration resumes.
								controller.PlayDialogType1(
									() => 
									{ 
										Hero.UpdateProfile();
										var controller2 = npc.GetComponent<NpcController>();
										if( controller2 != null) {
											controller2.WalkTo("e764255f-f077-4720-970d-3f0ae98e7b0f");
										}

										FeatureUnlockSystem.LockFeature("0b4d8945-a36c-4d33-8eb1-237fe8e7e62e");
										FeatureUnlockSystem.LockFeature("1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e");
										FeatureUnlockSystem.LockFeature("32ffe5d9-017e-4d16-bab0-d61ca524ec19");
										FeatureUnlockSystem.LockFeature("076273c2-ffcf-4ebc-93f0-5a13697fc0b7");
										FeatureUnlockSystem.LockFeature("7a22aff7-d438-4f45-b187-e12182170e53");
										FeatureUnlockSystem.LockFeature("ac970cd8-82f0-44c0-905e-7a036e7477b0");
										FeatureUnlockSystem.LockFeature("c4a80fbb-545c-4124-98ac-893939593e96"); 

										TutorialManager.StageHeroCameraPos(TutorialManager.TutorialId.FindTheKeys);
										GameController.gameStateManager.TryExplore(false);
									}, false, string.Empty, NpcDialogData.Category.Generic, true, true );
							}
						}, null, 
						() => 
						{
							if(glowObject != null) {
								glowObject.SetActive(false);
							}
						} 
					);
				}
			}

			if(glowObject != null && xarielCalamity == false) {
				glowObject.SetActive(false);
			}

			if(cutscenePlayer != null) {
				// Plays in both branches, after the tutorial cutscene has been started.
				cutscenePlayer.GoTo("Opening", true, true);
			}

			if(cutsceneCameraPlayer != null && xarielCalamity == false) {
				cutsceneCameraPlayer.Execute(
					() => 
					{ 
						if(featureTypeId == "c4a80fbb-545c-4124-98ac-893939593e96" && cutsceneCameraPlayer != null && cutsceneCameraPlayer.cutsceneObject != null) {
							cutsceneCameraPlayer.cutsceneObject.onCutsceneEnded = delegate ()
								{
									GameObject nemObj = NemesisData.GetNemesis(false);
									if(nemObj != null) {
										NemesisController nemController = nemObj.GetComponent<NemesisController>();
										if(nemController != null) {
											nemController.overRideCutsceneTurnOff = false;
										}
									}
								};
						}
					} 
				);
			}

			// Sets the camera cutscene's end handler right away; the Execute callback above sets
			// the same handler again. At the cutscene's end, the handler clears the nemesis's
			// overRideCutsceneTurnOff if a nemesis with a controller exists.
			if(featureTypeId == "c4a80fbb-545c-4124-98ac-893939593e96" && cutsceneCameraPlayer != null && cutsceneCameraPlayer.cutsceneObject != null) {

				cutsceneCameraPlayer.cutsceneObject.onCutsceneEnded = delegate ()
					{
						GameObject nemObj = NemesisData.GetNemesis(false);
						if(nemObj != null) {
							NemesisController nemController = nemObj.GetComponent<NemesisController>();
							if(nemController != null) {
								nemController.overRideCutsceneTurnOff = false;
							}
						}
					};
			}
		}
	}
}
