/*
 * Holds one serialized keyframe of a cinematic track (a transform pose, animation settings, camera
 * and post-effect values, and an event or sound payload) together with the static routines that
 * apply frames to a track's target. ExecFrame_GameObject drives the target's animation. It has one
 * path for play mode and one that samples clips in edit mode. It also sets field of view, depth of
 * field, bloom and fog, either straight from k0 or blended toward k1 by mu. ExecFrame_DopeSheet
 * and ExecFrame_Effects run one-shot events only when CanFireEvent allows, and CanFireEvent arms
 * and disarms each frame through its non-serialized eventFiredAt field. Play-mode animation shares
 * track.currentRunningAnimationFrame, so a clip is started only when a new animation key becomes
 * active.
 */
using System;
using Seltalio.Common.Extensions;
using UnityEngine;
using ZoneSystem.Spawn;

namespace Cinematics
{
	// hold on to any changes, because they are serialized
	[Serializable]
	public class KeyFrame
	{
		/// <summary>
		/// Chooses what ExecFrame_DopeSheet does when the frame fires; NULL has no case there, so
		/// such a frame does nothing. Unity stores enum fields by number, so moving or inserting
		/// entries would change the meaning of saved frames.
		/// </summary>
		public enum FrameEventType
		{
			NULL = 0,
			GAME_INTERFACE,
			LOAD_LEVEL,
			TRIGGER2,

			SOUND,
			MUSIC,

			ACTION_SCRIPT,

			CAMERA_SHAKE,
			CAMERA_HORIZONTAL,
			CAMERA_VERTICAL,

			DIALOG_NEXT,
			TOWER_PICE,

			CAMERA_HORIZONTAL_SMALL,
			CAMERA_VERTICAL_SMALL,

			FEATURE_ID,
            FINISH_FADE,
		}

		public string name = string.Empty;
		/// <summary>
		/// Compared directly against cutscene time in CanFireEvent and CanPlaySound, so it is in
		/// the same units as currentTime.
		/// </summary>
		public float frameNumber;

		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
		/// <summary>
		/// When false, ExecFrame_GameObject stops every animation on the target and applies this
		/// frame's camera values without blending toward the next frame.
		/// </summary>
		public bool tween = true;
		public AnimationCurve tweenCurve;

		public string animation = string.Empty;
		public float animationOffset;
		public bool loopAnimation;
		public AnimationMode animationMode;
		public float crossfadeTime = .2f;

		public bool shouldDissolve;

		public bool usingFov;
		/// <summary>
		/// Only applied on its own when above zero, so the default of -1 leaves the camera's field
		/// of view alone.
		/// </summary>
		public float cameraFov = -1.0f;

		public bool usingFog;
		public float fogStart;
		public float fogEnd = 1000f;

		public bool usingDof;
		public float dofDistance;
		public float dofPower = 1;

		public bool usingBloom;
		public Vector4 bloomLevels = Vector4.zero;
		public Color bloomColor = Color.white;

		public FrameEventType type;
		public string textArg = string.Empty;
		public string textArg2 = string.Empty;

		public GameInterfaceOptions gameinterfaceOption;
		public SoundAction soundAction;
		public string soundName = string.Empty;
		public float soundVolume = 1.0f;
		public float soundPitch = 1;
		public float soundStereo = 0;
		public float soundFade = -1.0f;
		public bool playIfPlaying = true;
		public bool mustFire = false;

		[NonSerialized]
		public string serialAnimation = string.Empty;
		[NonSerialized]
		public float serialAnimationTime = 0;

		/// <summary>
		/// Negative means armed; CanFireEvent stores the firing time here and sets it back to -10
		/// once playback moves far enough from the frame.
		/// </summary>
		[NonSerialized]
		public float eventFiredAt = -10;
		/// <summary>
		/// Same arming scheme as eventFiredAt, used by CanPlaySound.
		/// </summary>
		[NonSerialized]
		public float soundPlayedAt = -10;
		[NonSerialized]
		public int dialogIdx = -1;
		[NonSerialized]
		public bool hasFired;

		/// <summary>
		/// Used for blank and deserialized frames; scale starts at one and tweenCurve at a straight
		/// line from 0 to 1.
		/// </summary>
		public KeyFrame()
		{
			position = new Vector3(0, 0, 0);
			rotation = new Quaternion(0, 0, 0, -1000);
			scale = new Vector3(1, 1, 1);
			tween = true;
			tweenCurve = AnimationCurve.Linear(0, 0, 1, 1);
		}

		/// <summary>
		/// Captures the object's world position, world rotation and local scale; a null object
		/// gives the origin, identity rotation and unit scale.
		/// </summary>
		public KeyFrame(float frameNumber, GameObject gameObject)
		{
			this.frameNumber = frameNumber;

			if (gameObject != null)
			{
				position = gameObject.transform.position;
				rotation = gameObject.transform.rotation;
				scale = gameObject.transform.localScale;
			}
			else
			{
				position = Vector3.zero;
				rotation = Quaternion.identity;
				scale = Vector3.one;
			}
			tween = true;
			tweenCurve = AnimationCurve.Linear(0, 0, 1, 1);

		}

		/// <summary>
		/// Copies the settings of src into a new frame; name, playIfPlaying, mustFire and the
		/// non-serialized runtime fields are not copied and keep their initial values.
		/// </summary>
		public KeyFrame(KeyFrame src)
		{
			frameNumber = src.frameNumber;
			position = src.position;
			rotation = src.rotation;
			scale = src.scale;
			tween = src.tween;
			// The keys are copied into a new curve, so editing one frame's curve does not change
			// the other; a curve with no keys is replaced by a straight line.
			if (src.tweenCurve.keys.Length > 0)
			{
				tweenCurve = new AnimationCurve(src.tweenCurve.keys);
			}
			else
			{
				tweenCurve = AnimationCurve.Linear(0, 0, 1, 1);
			}

			animation = src.animation;
			loopAnimation = src.loopAnimation;
			animationOffset = src.animationOffset;
			shouldDissolve = src.shouldDissolve;
			// A frame with a clip name but mode NONE becomes PLAY in the copy, so its clip still
			// plays; animation was already copied from src above.
			if (src.animationMode == AnimationMode.NONE && animation != string.Empty)
			{
				animationMode = AnimationMode.PLAY;
			}
			else
			{
				animationMode = src.animationMode;
			}
			crossfadeTime = src.crossfadeTime;

			usingFov = src.usingFov;
			cameraFov = src.cameraFov;

			usingDof = src.usingDof;
			dofDistance = src.dofDistance;
			dofPower = src.dofPower;

			usingBloom = src.usingBloom;
			bloomLevels = src.bloomLevels;
			bloomColor = src.bloomColor;

			usingFog = src.usingFog;
			fogStart = src.fogStart;
			fogEnd = src.fogEnd;

			type = src.type;
			textArg = src.textArg;
			textArg2 = src.textArg2;
			gameinterfaceOption = src.gameinterfaceOption;

			soundAction = src.soundAction;
			soundName = src.soundName;
			soundVolume = src.soundVolume;
			soundStereo = src.soundStereo;
			soundPitch = src.soundPitch;
			soundFade = src.soundFade;

		}

		/// <summary>
		/// For names containing "Nemesis", every skinned and every plain mesh renderer beneath the
		/// target gets a DisolvingScript, the plain meshes with the later start (1.3 against 0.7)
		/// and their objects deactivated. Any other target only has its first mesh renderer
		/// dissolved, starting at once.
		/// </summary>
		public static void Dissolve(GameObject target)
		{
			if (target.name.Contains("Nemesis"))
			{
				var skinnedRenderers = target.GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach (var skinnedRenderer in skinnedRenderers)
				{
                    var dissolver = skinnedRenderer.AddComponent<DisolvingScript>();
					dissolver._TimeUntilStartDisolving = .7f;
					dissolver._DisolveSpeed = .2f;
				}

				var meshRenderers = target.GetComponentsInChildren<MeshRenderer>();
				foreach (var meshRenderer in meshRenderers)
				{
                    var dissolver = meshRenderer.AddComponent<DisolvingScript>();
					dissolver._TimeUntilStartDisolving = 1.3f;
					dissolver._DisolveSpeed = .3f;
					meshRenderer.gameObject.SetActive(false);
				}
			}
			else
			{
                // Does nothing if the object has no MeshRenderer among its children.
                var meshRenderer = target.GetComponentInChildren<MeshRenderer>();
                if (meshRenderer == null)
                {
                    return;
                }
                var dissolver = meshRenderer.AddComponent<DisolvingScript>();
				dissolver._TimeUntilStartDisolving = 0;
				dissolver._DisolveSpeed = .35f;
			}

		}

		/// <summary>
		/// Applies k0 to the track's target at currentFrame. mu is the 0 to 1 blend toward k1 and
		/// is used only for camera values. k1 is null when there is no next frame to blend toward.
		/// </summary>
		public static void ExecFrame_GameObject(Track track, float currentFrame, float mu, KeyFrame k0, KeyFrame k1 = null)
		{
			// track.GetTargetObject can return null
			if (track.GetTargetObject() == null)
			{
				return;
			}
			// The flag is cleared after use so the dissolve starts once rather than on every tick;
			// it is only consumed in play mode.
			if (k0.shouldDissolve && Application.isPlaying)
			{
				Dissolve(track.GetTargetObject());
				k0.shouldDissolve = false;
			}
			if (k0.tween == true)
			{
				// The frame whose clip is used is looked up from the track at currentFrame rather
				// than taken from k0.
				KeyFrame animationFrame = track.GetRunningAnimationFrame(currentFrame);

				if (animationFrame != null)
				{
					KeyFrame animationFrame2 = null;

					if (animationFrame.animationMode == AnimationMode.CROSSFADE)
					{
						// The track is asked for the frame running 0.01 before the crossfade key;
						// its clip is passed as the one to fade from.
						animationFrame2 = track.GetRunningAnimationFrame(animationFrame.frameNumber - 0.01f);
					}

					if (Application.isPlaying)
					{
						// currentRunningAnimationFrame remembers which animation key was last
						// started, so in play mode a clip is started only when a new key becomes
						// active, not every tick.
						if (Mathf.Abs(animationFrame.frameNumber - track.currentRunningAnimationFrame) > .001f)
						{
							track.currentRunningAnimationFrame = animationFrame.frameNumber;

							// Time into the clip: currentFrame 12.5, key at 10 and offset 0.3 give
							// 2.8.
							var animationTime = currentFrame - animationFrame.frameNumber + animationFrame.animationOffset;

							switch (animationFrame.animationMode)
							{
								case AnimationMode.PLAY:
									GameWrapper.PlayAnimation(track.GetTargetObject(), animationFrame.animation,
										animationTime, animationFrame.loopAnimation);
									break;

								case AnimationMode.CROSSFADE:
									// Without an earlier animation frame to fade out of, the clip
									// is played directly.
									if (animationFrame2 == null)
									{
										GameWrapper.PlayAnimation(track.GetTargetObject(), animationFrame.animation,
											animationTime, animationFrame.loopAnimation);
										break;
									}
									GameWrapper.CrossFadeAnimation(track.GetTargetObject(), animationFrame.animation, animationFrame2.animation,
										animationTime, animationFrame.crossfadeTime, animationFrame.loopAnimation);
									break;
							}
						}
					}
					else
					{
						// Edit mode samples the clips at their own times on every call instead of
						// starting them once.
						if (animationFrame2 != null)
						{
							var animationTime = currentFrame - animationFrame.frameNumber + animationFrame.animationOffset;
							var animationTime2 = currentFrame - animationFrame2.frameNumber + animationFrame2.animationOffset;

							// The weight grows with time since the crossfade key. With
							// crossfadeTime 0.2, a point 0.1 after the key gives 0.5, and from 0.2
							// on the weight stays 1.
							var xFadeMu = Mathf.Clamp01((animationTime - animationFrame.animationOffset) / animationFrame.crossfadeTime);

							GameWrapper.PlayAnimationEditMode(track.GetTargetObject(), animationFrame.animation, animationTime,
								animationFrame2.animation, animationTime2, xFadeMu,
								animationFrame.loopAnimation, animationFrame2.loopAnimation);
						}
						else
						{
							var animationTime = currentFrame - animationFrame.frameNumber + animationFrame.animationOffset;
							GameWrapper.PlayAnimationEditMode(track.GetTargetObject(), animationFrame.animation, animationTime,
								string.Empty, -1, 0,
								animationFrame.loopAnimation, false);
						}

					}
				}
			}
			else
			{
				GameWrapper.StopAllAnimations(track.GetTargetObject());
			}


			// Camera values are applied only when the target has a Camera component.
			if (track.GetTargetObject().GetComponent<Camera>() != null)
			{
				// apply camera params immediately to avoid terrain popup
                if (k1 == null || k0.tween == false)
				{
                    if (k0.usingFov && k0.cameraFov > 0)
					{
                        track.GetTargetObject().GetComponent<Camera>().fieldOfView = k0.cameraFov;
					}
                    // Depth of field and bloom go through GameWrapper.PostFx and are skipped when
                    // it is null; fog goes through RenderSettingsGameProxy without that check.
                    if (k0.usingDof && GameWrapper.PostFx != null)
					{
						GameWrapper.PostFx.dofDistance = k0.dofDistance;
						GameWrapper.PostFx.dofPower = k0.dofPower;
					}
                    if (k0.usingBloom && GameWrapper.PostFx != null)
					{
						GameWrapper.PostFx.bloomLevels = k0.bloomLevels;
						GameWrapper.PostFx.bloomColor = k0.bloomColor;
					}
                    if (k0.usingFog)
					{
						RenderSettingsGameProxy.fogStartDistance = k0.fogStart;
						RenderSettingsGameProxy.fogEndDistance = k0.fogEnd;
					}
				}
				else
				{
                    // Each setting blends only when both frames enable it; otherwise it keeps
                    // whatever value it had. With mu 0.25, a field of view of 60 in k0 and 80 in
                    // k1 gives 65.
                    if (k0.usingFov && k1.usingFov)
					{
                        track.GetTargetObject().GetComponent<Camera>().fieldOfView = Mathf.Lerp(k0.cameraFov, k1.cameraFov, mu);
					}
                    if (k0.usingDof && k1.usingDof && GameWrapper.PostFx != null)
					{
                        GameWrapper.PostFx.dofDistance = Mathf.Lerp(k0.dofDistance, k1.dofDistance, mu);
                        GameWrapper.PostFx.dofPower = Mathf.Lerp(k0.dofPower, k1.dofPower, mu);
					}
                    if (k0.usingBloom && k1.usingBloom && GameWrapper.PostFx != null)
					{
                        GameWrapper.PostFx.bloomLevels = Vector4.Lerp(k0.bloomLevels, k1.bloomLevels, mu);
                        GameWrapper.PostFx.bloomColor = Color.Lerp(k0.bloomColor, k1.bloomColor, mu);
					}
                    if (k0.usingFog && k1.usingFog)
					{
						RenderSettingsGameProxy.fogStartDistance = Mathf.Lerp(k0.fogStart, k1.fogStart, mu);
						RenderSettingsGameProxy.fogEndDistance = Mathf.Lerp(k0.fogEnd, k1.fogEnd, mu);
					}
				}
			}
		}

		/// <summary>
		/// Runs k0's event once when currentTime reaches its frame, as decided by CanFireEvent; the
		/// switch on type selects the action.
		/// </summary>
		public static void ExecFrame_DopeSheet(Track track, KeyFrame k0, float currentTime, float timeStep)
		{
			if (CanFireEvent(track, k0, currentTime, timeStep))
			{
				switch (k0.type)
				{
					// This event only writes a log line.
					case FrameEventType.LOAD_LEVEL:
						{
							GameWrapper.Log("Cinematic: KeyFrame event: Load Level: " + k0.textArg);
						}
						break;
					case FrameEventType.GAME_INTERFACE:
						{
							switch (k0.gameinterfaceOption)
							{
								case GameInterfaceOptions.DIALOGUE_BEGIN:
									GameInterface.CutsceneDialogueBegin.SafeInvoke();
									break;
								case GameInterfaceOptions.DIALOGUE_ADVANCE:
									GameInterface.CutsceneDialogueAdvance.SafeInvoke();
									break;
								case GameInterfaceOptions.DIALOGUE_END:
									GameInterface.CutsceneDialogueEnd.SafeInvoke();
									break;
								case GameInterfaceOptions.END_CUTSCENE:
									GameInterface.CutsceneEnd.SafeInvoke();
									break;
								case GameInterfaceOptions.HERO_SWORD_HAND:
									GameWrapper.SetHeroSwordInHand(true);
									break;
								case GameInterfaceOptions.HERO_SWORD_BACK:
									GameWrapper.SetHeroSwordInHand(false);
									break;
							}
						}
						break;
					case FrameEventType.TRIGGER2:
						GameWrapper.TriggerGlobal(k0.textArg, string.Empty);
						break;
					case FrameEventType.SOUND:
						GameWrapper.PlaySound(k0.textArg);
						break;
					case FrameEventType.MUSIC:
						// MUSIC is played the same way as SOUND.
						GameWrapper.PlaySound(k0.textArg);
						break;
					case FrameEventType.ACTION_SCRIPT:
						{
							track.cutscene.asInterpreter.Exec(k0.textArg);
						}
						break;
					case FrameEventType.CAMERA_SHAKE:
						{
							// textArg and textArg2 are joined with a comma into one shake
							// parameter string.
							GameWrapper.Shake(k0.textArg + "," + k0.textArg2);
						}
						break;

					case FrameEventType.CAMERA_HORIZONTAL:
						{
							GameWrapper.ShakeHorizontal();
						}
						break;

					case FrameEventType.CAMERA_VERTICAL:
						{
							GameWrapper.ShakeVertical();
						}
						break;

					case FrameEventType.CAMERA_HORIZONTAL_SMALL:
						{
							GameWrapper.Shake("0.125,0.0,0.125,0.35");
						}
						break;

					case FrameEventType.CAMERA_VERTICAL_SMALL:
						{
							GameWrapper.Shake("0.0,0.125,0.0,0.35");
						}
						break;

					case FrameEventType.DIALOG_NEXT:
						{
							if (track.cutscene.onDialogAdvance != null)
							{
								track.cutscene.onDialogAdvance();
							}
						}
						break;
					case FrameEventType.TOWER_PICE:
						{
							if (OuterSanctumTowerToggler.instance != null)
							{
								OuterSanctumTowerToggler.instance.TogglePice(k0.textArg);
							}
						}
						break;
					case FrameEventType.FEATURE_ID:
						{
							// textArg must contain a '|', since the feature id is taken from the
							// part after the first one; the event is skipped when either argument
							// is empty.
							if (k0.textArg != string.Empty && k0.textArg2 != string.Empty)
							{
								var idSplit = k0.textArg.Split('|');
								// Nothing happens for a feature id the unlock system does not
								// report as existing.
								if (FeatureUnlockSystem.HasGameFeature(idSplit[1]))
								{
									// A textArg2 of "1" locks the feature; any other non-empty
									// value unlocks it.
									if (k0.textArg2 == "1")
									{
										FeatureUnlockSystem.LockFeature(idSplit[1]);
									}
									else
									{
										FeatureUnlockSystem.UnlockFeature(idSplit[1], true);
									}
								}
							}
							break;
						}
                    case FrameEventType.FINISH_FADE:
                        {
                            if (k0.textArg != string.Empty)
                            {
                                // textArg names an object in the cutscene's scene data; if it
                                // resolves and has an EnemyController, that controller's fade-in
                                // dissolve is finished.
                                var demon = track.cutscene.sceneData.GetGameObject(track.cutscene, track.cutscene.cutsceneObject, k0.textArg);
                                if (demon != null)
                                {
                                    var demonController = demon.GetComponent<EnemyController>();
                                    if (demonController != null)
                                    {
                                        demonController.FinishFadeInDissolve();
                                    }
                                }
                            }
                            break;
                        }
				}
			}
		}

		/// <summary>
		/// Plays the effect named by textArg at the frame's position and rotation, gated by the
		/// cutscene's own current time and step.
		/// </summary>
		public static void ExecFrame_Effects(Track track, KeyFrame k0)
		{
			if (!CanFireEvent(track, k0, track.cutscene.currentTime, track.cutscene.timeStep))
			{
				return;
			}
			GameWrapper.PlayEffect(k0.textArg, k0.position, k0.rotation);
		}

		public static void ExecFrame_Sound(Track track, KeyFrame k0)
		{
		}

		// NOTE: callers must have set "eventFiredAt = -10" when the cinematic first starts,
		// or when they want to be able to play again.
		public static bool CanFireEvent(Track track, KeyFrame k0, float currentTime, float timeStep)
		{
			// Fires at most once per arming, in a window from 0.1 before the frame to tolerance
			// plus timeStep after it. With frame 5 and timeStep 0.033, a tick at 4.95 fires and
			// stores 4.95, and a tick at 4.983 is refused. A tick at 5.2 is far enough away to
			// rearm.
			float tolerance = 0.1f;

			float timeDiff = Mathf.Abs(currentTime - k0.frameNumber);

			// Only when the distance exceeds both tolerance and one step is the frame rearmed, so
			// the event can fire again when playback next reaches it.
			if (timeDiff > tolerance && timeDiff > timeStep)
			{
				k0.eventFiredAt = -10;
				return false;
			}

			if (currentTime >= k0.frameNumber - tolerance
				&& currentTime - k0.frameNumber < tolerance + timeStep
				&& k0.eventFiredAt < 0)
			{
				k0.eventFiredAt = currentTime;
				return true;
			}
			return false;
		}

		// NOTE: callers must have set "soundPlayedAt = -10" when the cinematic first starts
		public static bool CanPlaySound(Track track, KeyFrame k0, float currentTime, float timeStep)
		{
			const float tolerance = .1f;

			// The small forward shift lets a tick just before the frame count as past it: at frame
			// 5, a time of 4.995 becomes 5.005 and plays.
			currentTime += 0.01f;
			float timeDiff = Mathf.Abs(currentTime - k0.frameNumber);

			if (timeDiff > tolerance && timeDiff > timeStep)
			{
				k0.soundPlayedAt = -10;
				return false;
			}
			// Unlike CanFireEvent, the window opens only once the shifted time is past the frame,
			// so a sound starts no more than 0.01 early.
			if (currentTime > k0.frameNumber)
			{
				if (currentTime - k0.frameNumber < tolerance || currentTime - k0.frameNumber < timeStep)
				{
					if (k0.soundPlayedAt < 0)
					{
						k0.soundPlayedAt = currentTime;
						return true;
					}
				}
			}

			return false;

		}

		/// <summary>
		/// Moves the frame and re-captures the pose as the two-argument constructor does, leaving
		/// every other setting unchanged.
		/// </summary>
		public void UpdateFrame(float frameNumber, GameObject gameObject)
		{
			this.frameNumber = frameNumber;
			if (gameObject != null)
			{
				position = gameObject.transform.position;
				rotation = gameObject.transform.rotation;
				scale = gameObject.transform.localScale;
			}
			else
			{
				position = Vector3.zero;
				rotation = Quaternion.identity;
				scale = Vector3.one;
			}
		}
	}
}
