/*
 * Shows a partly transparent summary after a relic is collected, filling its labels from a Payload
 * and aiming the game camera at the throne of the skeleton whose id is on the hero's relic. Show
 * fades the screen in, pauses notifications and hides the hero model. Continue runs the finish
 * action, fades out and stops particles on the relic piece. After the fade it destroys that
 * piece's children, restores its materials and shows the hero again. The _fading flag makes
 * Continue do nothing while either fade is running.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Seltalio.Common.Timer;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;

namespace Seltalio.UI {

	/// <summary>
	/// Serializable so Unity stores these references with the scene; flashed is left out of
	/// serialization and keeps its default of false.
	/// </summary>
	[Serializable]
	public class CodexButtonReference {

		public Collider    collider;
		public ContentType contentType;
		[NonSerialized]
		public bool        flashed = false;
		public UIWidget    flashWidget;
		public UIWidget    maxLevelIcon;
		public UIWidget[]  highlightWidgets;
		public GameObject  lockedButton;
		public GameObject  unlockedButton;
	}

	public class RelicSummaryScreen : UIScreen {

		/// <summary>
		/// Show casts its argument to this type and reads every field of it without a null check.
		/// </summary>
		public class Payload {

			public string guardianName;
			public int collectedRelics;
			public int totalRelics;
			public Action finishAction;
		}

		const float FADE_DURATION = 0.5f;

		[SerializeField] UILabel nameLabel;
		[SerializeField] UILabel progressLabel;

		Action _finishAction;

		/// <summary>
		/// Set when a fade starts and cleared by that tween's finish callback.
		/// </summary>
		bool _fading;

		public override bool isFullyOpaque {
			get {
				return false;
			}
		}

		public override void Show(object preparePayload) {
			base.Show(preparePayload);

            //Find defeated skeleton
            //we wrote 'next level' and 'relic' in finish screen, but its not reset yet, so find guardian using id
            SkeletonThroneController defeatedSkeleton = null;
            // Finds the guardian for the relic's skeleton id, then scans the current zone for the
            // region with its room id. Break leaves only the throne loop, so the other regions are
            // still scanned.
            GuardianData.Guardian skeletonData = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
            foreach (Region region in GameController.world.currentZone.regions)
            {
                if (region.regionId == skeletonData.roomRegionId)
                {
                    SkeletonRoom skeletonRegion = region as SkeletonRoom;
                    if (skeletonRegion != null)
                    {
                        foreach (SkeletonThroneController throne in skeletonRegion.skeletonThroneControllers)
                        {
                            if (throne.skeletonId == Hero.inventory.relic.skeletonId)
                            {
                                defeatedSkeleton = throne;
                                break;
                            }
                        }
                    }
                }
            }

            // Puts the camera at the throne and offsets it in the throne's own frame. It then yaws
            // 180 degrees and pitches -16 to face back, and moves 9 units along the new forward.
            // If no throne matched, the camera is left where it was.
            if (defeatedSkeleton != null)
            {
                DorteVan.GameCamera.gameObject.transform.position = defeatedSkeleton.gameObject.transform.position;
                DorteVan.GameCamera.gameObject.transform.rotation = defeatedSkeleton.gameObject.transform.rotation;
                DorteVan.GameCamera.gameObject.transform.position += DorteVan.GameCamera.gameObject.transform.rotation * new Vector3(0f, -2.340994f, -5.36754f);
                Quaternion newRot = new Quaternion();
                newRot.eulerAngles = DorteVan.GameCamera.gameObject.transform.rotation.eulerAngles + new Vector3(-16, 180, 0);
				DorteVan.GameCamera.gameObject.transform.rotation = newRot;
                DorteVan.GameCamera.gameObject.transform.position += DorteVan.GameCamera.gameObject.transform.forward* 9;

            }
            Payload payload = preparePayload as Payload;
			StringDB.SetText(nameLabel, payload.guardianName);
			StringDB.SetText(progressLabel, Strings.UI.RelicSummary_CollectedRelics, payload.collectedRelics, payload.totalRelics);

			_finishAction = payload.finishAction;

			// Hide resumes notifications with 0.55, which is slightly longer than the 0.5 second
			// FADE_DURATION.
			UIController.instance.PauseAllNotifications(0f);

			// The delayed callback in Continue turns the model back on.
			Hero.ingameModel.SetActive(false);

			_fading = true;
			// Fades alpha from 0 to 1 over FADE_DURATION; Continue is ignored until the tween
			// finishes.
			var fade = TweenAlpha.Begin(gameObject, FADE_DURATION, 1f);
			fade.from = 0;
			fade.SetOnFinished(() => {
				_fading = false;
			});

			UIAudio.Play("UI_RelicCollected");
		}

		public override void Hide() {
			UIController.instance.ResumeAllNotifications(0.55f);

			base.Hide();
		}

		public void Continue() {
			if (_fading) {
				return;
			}

			_fading = true;

			// The finish action runs at once, before the fade-out has finished.
			_finishAction.SafeInvoke();

            var fade = TweenAlpha.Begin(gameObject, FADE_DURATION, 0f);
            fade.SetOnFinished(() => {
                _fading = false;
            });
            // The delayed callback captures these lists, so they must be filled before the timer
            // fires.
            List<GameObject> children = new List<GameObject>();
            List<MaterialSwapper> materialSwaps = new List<MaterialSwapper>();
            //Find defeated skeleton
            //we wrote 'next level' and 'relic' in finish screen, but its not reset yet, so find guardian using id
            GuardianData.Guardian skeletonData = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
            foreach (Region region in GameController.world.currentZone.regions)
            {
                if (region.regionId == skeletonData.roomRegionId)
                {
                    SkeletonRoom skeletonRegion = region as SkeletonRoom;
                    if (skeletonRegion != null)
                    {
                        foreach (SkeletonThroneController throne in skeletonRegion.skeletonThroneControllers)
                        {
                            if (throne.skeletonId == Hero.inventory.relic.skeletonId)
                            {
                                GameObject relicPiece = throne.skeletonController.GetRelicPieceGo(Hero.inventory.relic);
                                MaterialSwapper swapper =relicPiece.GetComponent<MaterialSwapper>();
                                if (swapper != null)
                                {
                                    materialSwaps.Add(swapper);
                                }
                                // Only direct children of the relic piece are collected, but
                                // particles are stopped throughout each child's hierarchy so
                                // nothing emits during the fade.
                                for (int i = 0; i < relicPiece.transform.childCount; i++)
                                {
                                    children.Add(relicPiece.transform.GetChild(i).gameObject);
                                }
                                for (int i = 0; i < children.Count; i++)
                                {
                                    foreach (ParticleSystem pa in children[i].GetComponentsInChildren<ParticleSystem>())
                                    {
                                        pa.Stop();
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            // Fires when the fade-out ends, after FADE_DURATION. It shows the hero and destroys
            // the collected children. It also calls SwapToOld(true) on each swapper. With no
            // matching throne both lists are empty, so only the hero is shown.
            Timer.ExecuteWithDelay(RelicSummaryScreen.FADE_DURATION, () =>
            {
                Hero.ingameModel.SetActive(true);
                for (int i = 0; i < children.Count; i++)
                {
                    GameObject.Destroy(children[i]);
                }
                for (int i = 0; i < materialSwaps.Count; i++)
                {
                    materialSwaps[i].SwapToOld(true);
                }
            });
		}
	}
}
