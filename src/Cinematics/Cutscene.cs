using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Seltalio.data;
using UnityEngine;
using Color = UnityEngine.Color;

namespace Cinematics {
	/// <summary>
	/// This should only hold serializble properties in order to duplicate the cutscene at runtime.
	/// </summary>
	public class Cutscene : ScriptableObject {
		
		/// <summary>
		/// FADE_ON_START fades at startup and restores volume on shutdown; FADE_ON_START_STAY fades
		/// at startup and only extends the fade on shutdown. FADE_ON_PLAY and FADE_NONE are handled
		/// by neither method.
		/// </summary>
		public enum SoundFadeType { FADE_ON_START = 0, FADE_ON_PLAY, FADE_NONE, FADE_ON_START_STAY }
		
		public string name = "Untitled";
		public List<Track> tracks = new List<Track>(0);
		public CutsceneType type = CutsceneType.ANIMATION;

		public static CutsceneObject lastCreatedCutscene;

		public SceneData sceneData;

		public bool useTrigger = true;
		public float triggerRadius = 1;
		public Vector3 triggerPosition = Vector3.zero;
		public string lastUsedAnchorName = string.Empty;

		public string belongsToScene = string.Empty;
		public string belongsToScenePath = string.Empty;

		[NonSerialized] public bool allowSound = true;
		[NonSerialized] public bool placeHeroWhenDone = true;
		[NonSerialized] public bool goToExploreWhenDone = true;
		[NonSerialized] public bool placeXariel = true;

		/// <summary>
		/// Disposables. Objects that should be cleaned up after cutscene played
		/// </summary>
		[NonSerialized] public DisposableCutsceneObjects disposables = new DisposableCutsceneObjects ();

		// cutscene play state
		[NonSerialized] public bool isPlaying;
		/// <summary>
		/// Playback position in seconds. It is compared against totalTime and keyframe frameNumber
		/// values, so those share the same unit.
		/// </summary>
		[NonSerialized] public float currentTime;
		[NonSerialized] public float timeStep;
		[NonSerialized] public string PausedGoToLabel = string.Empty;
		[NonSerialized] public float stepTime;
		/// <summary>
		/// Set by Init(Cutscene) to FindLastFrameTime(). Playback ends once currentTime passes it,
		/// so a cutscene built any other way ends on the first played frame unless this is set.
		/// </summary>
		[NonSerialized] public float totalTime;

		[NonSerialized] public bool hasPreprocessedAs;
		[NonSerialized] public bool hasPreprocessedSerials;
		[NonSerialized] public bool hasFinished;

		[NonSerialized] public CutsceneObject cutsceneObject;

		// Sound fading on cutscene start/end
		public SoundFadeType soundFadeType = SoundFadeType.FADE_NONE;

		public float musicFadeTo = 1f;
		public float soundFadeTo = 1f;
		public float musicFadeDuration = 1f;
		public float soundFadeDuration = 1f;

		public string dialogKey = string.Empty;
		public bool MatchTransformsOnExit = true;

		[NonSerialized] public Action PausedDelegate;
		[NonSerialized] public bool hasAddedEndFade = false;

        // Dialog specific
		public bool usingDialog = false;
		public int dialogOffset;
        public NpcDialogData.Category dialogCategory;
		[NonSerialized] public List<NpcDialog> dialogData = null;
        [NonSerialized] public string[] dialogTexts = null;
		[NonSerialized] public Action onDialogAdvance;
		[NonSerialized] public int dialogLine = -1;
		[NonSerialized] public bool keepMusic = true;

		public float endFadeDuration = 1f;
		
		public float nearPlaneValue = 0.3f;
		public bool modifyNearPlane = false;

		[NonSerialized]
		public List<GameObject> messageListeners = new List<GameObject>();


		/// <summary>
		/// Creates the cutscene player.
		/// </summary>
		/// <returns>The cutscene player.</returns>
		/// <param name="path">Path.</param>
		public static CutsceneObject CreateCutscenePlayer(string path) {
			// Passing the component type to the GameObject constructor attaches it at creation, so
			// GetComponent below finds it.
			GameObject go = new GameObject("Cutscene", new System.Type[] {typeof (CutsceneObject)});
			CutsceneObject cs = go.GetComponent<CutsceneObject>();

			// If the path does not load a Cutscene, the 'as' cast yields null and the next line
			// throws.
			cs.cutscene        = Resources.Load (path) as Cutscene;
			cs.cutscene.cutsceneObject = cs;

			cs.gameObject.name = "Cutscene: " + cs.cutscene.name;
			lastCreatedCutscene = cs;
			return cs;
		}


		public void Init (string name) {
			this.name = name;
			sceneData = new SceneData();
		}
		
		/// <summary>
		/// Copies an asset into a runtime instance. Tracks and SceneData are deep-copied so
		/// playback does not change the source, while delegates, listeners and dialog lists are
		/// shared by reference.
		/// </summary>
		public void Init(Cutscene src) {
			name = src.name;
			tracks.Clear();
			for (int i = 0; i < src.tracks.Count; i++) {
				tracks.Add (new Track (src.tracks[i]));
				tracks[i].cutscene = this;
			}
			type = src.type;
			sceneData = src.sceneData;	// (transforms are not touched, game objects are copied)
			// Runs after the tracks are copied, since the end time is derived from them.
			totalTime = FindLastFrameTime();
			useTrigger = src.useTrigger;
			triggerRadius = src.triggerRadius;
			triggerPosition = src.triggerPosition;
			lastUsedAnchorName = src.lastUsedAnchorName;
			belongsToScene = src.belongsToScene;
			belongsToScenePath = src.belongsToScenePath;
			
			// This is a deep copy operation (to preserve cutscene in editor)
			sceneData = new SceneData (src.sceneData);
			
			usingDialog = src.usingDialog;
			MatchTransformsOnExit = src.MatchTransformsOnExit;
			dialogOffset = src.dialogOffset;
			dialogCategory = src.dialogCategory;
			dialogKey = src.dialogKey;
			messageListeners = src.messageListeners;
			dialogTexts = src.dialogTexts;
			onDialogAdvance = src.onDialogAdvance;
			dialogLine = src.dialogLine;
            dialogData = src.dialogData;
            usingDialog = src.usingDialog;
			MatchTransformsOnExit = src.MatchTransformsOnExit;
			dialogOffset = src.dialogOffset;
			placeHeroWhenDone = src.placeHeroWhenDone;
			goToExploreWhenDone = src.goToExploreWhenDone;
            // Must follow the copy of dialogKey, dialogCategory and dialogOffset, which
            // ParseDialog reads from this instance; only usingDialog is read from src.
            ParseDialog(src);

            cutsceneObject = src.cutsceneObject;
			musicFadeTo = src.musicFadeTo;
			soundFadeTo = src.soundFadeTo;
			soundFadeType = src.soundFadeType;
			soundFadeDuration = src.soundFadeDuration;
			musicFadeDuration = src.musicFadeDuration;
			endFadeDuration = src.endFadeDuration;
			
            placeXariel = src.placeXariel;
            modifyNearPlane = src.modifyNearPlane;
            nearPlaneValue = src.nearPlaneValue;
        }

		/// <summary>
		/// Appends another cutscene after this one. Its keyframes and events are shifted by this
		/// cutscene's end time; for example, with an end of 5.04 s, a frame at 1.0 lands at 6.04.
		/// </summary>
		public void Append (Cutscene cutscene) {
			// Search current track with same target, if not found, create a new one
			float curEndFrameNumber = FindLastFrameTime();
			
			for (int i = 0; i < cutscene.tracks.Count; i++) {
				Track track = cutscene.tracks[i];
				Track targetTrack = null;
				for (int x = 0; x < this.tracks.Count; x++) {
					if (this.tracks[x].targetType != track.targetType) continue;
					// Scene-object tracks are matched by the scene object they reference; other
					// tracks are matched by name.
					if (track.targetType == TargetType.SCENE_OBJECT) {
						if (track.sceneDataRef == this.tracks[x].sceneDataRef) {
							targetTrack = this.tracks[x];
							break;
						}
					} else {
						if (track.name == this.tracks[x].name) {
							targetTrack = this.tracks[x];
							break;
						}
					}
				}
				
				// If not found, create one
				if (targetTrack == null) {
					// The new track takes the target type, name, scene reference and motion type of
					// the track being merged in.
					targetTrack = new Track(this);
					targetTrack.targetType = track.targetType;
					targetTrack.name = track.name;
					targetTrack.sceneDataRef = track.sceneDataRef;
					targetTrack.motionType = track.motionType;
					this.tracks.Add(targetTrack);
				}
				
				// Now, merge all frames
				for (int frame = 0; frame < track.frames.Count; frame++) {
					KeyFrame frameCopy = new KeyFrame(track.frames[frame]);
					frameCopy.frameNumber += curEndFrameNumber;
					targetTrack.frames.Add(frameCopy);
				}
				// again for events
				for (int frame = 0; frame < track.frameEvents.Count; frame++) {
					KeyFrame frameCopy = new KeyFrame(track.frameEvents[frame]);
					frameCopy.frameNumber += curEndFrameNumber;
					targetTrack.frameEvents.Add(frameCopy);
				}
				
				
			}
		}
		
		#region Playback functions

		/// <summary>
		/// Shutdown this instance.
		/// </summary>
		public void Shutdown() {
            for (int x = 0; x < tracks.Count; ++x) {
                tracks[x].Shutdown();
            }
			// Objects are disposed using the end fade duration.
			disposables.Dispose (endFadeDuration);

			// Fading on cutscene start/end (start fade is performed in skip, here it is used to restore the cutscene music/volume)
			if (Application.isPlaying) {
				if (soundFadeType == SoundFadeType.FADE_ON_START) {
					// Hook in (restore) music and sound volume
					SoundPlayer player = Singleton<SoundManager>.GetInstance.GetSoundPlayer();
					player.RemoveCutsceneFade();
				} else if (soundFadeType == SoundFadeType.FADE_ON_START_STAY) {
					// Keep music and sound faded (we could just as well remove the cutscene fade here, but this works better)
					SoundPlayer player = Singleton<SoundManager>.GetInstance.GetSoundPlayer();
					// Keeps music and sound faded for a further 5 instead of restoring them.
					player.ExtendCutsceneFade(5);
				}
			}
			
		}
		
		public void SetTime (float time) {
			// Seeking backwards re-arms fired events so they can fire again. Moving forward leaves
			// them fired.
			if (time < currentTime) {
				ResetFiredFrameEvents();
			}
			currentTime = time;
		}
		
		public void SetPlayMode (bool state, bool resetCamera = true) {
			isPlaying = state;
			if (state == true) {
				// Entering cutscene
				if (type == CutsceneType.ANIMATION) {
					// Only ANIMATION cutscenes change player status and game state; other types
					// play without them.
					PlayerStatus.GetInstance().SetStatus (StatusEnum.Cinematic);
					// end music track when cutscene opens (true = end track and play no new music) only do this if keepMusic is not used
					// keepMusic is used to allow music to continue between different cutscenes (and also for cutscenes where no new music is to be played)
					GameController.gameStateManager.TryCinematic (keepMusic);
					// Saves state on entry; leaving play mode restores it with RestoreStateParams.
					GameWrapper.SaveStateParams();
				}
			} else {
				if (type == CutsceneType.ANIMATION) {
					GameWrapper.RestoreStateParams(resetCamera);
				}
			}
        }
		

		public void StartupTracks() {
			
			// Fading out on start - requires a soundfade on the main mixer
			if (soundFadeType == SoundFadeType.FADE_ON_START || soundFadeType == SoundFadeType.FADE_ON_START_STAY) {
				SoundPlayer player = Singleton<SoundManager>.GetInstance.GetSoundPlayer();
				player.CutsceneFade (musicFadeTo, soundFadeTo, musicFadeDuration, soundFadeDuration);
			}
		
			for (int i=0; i< tracks.Count; i++) {
				if (tracks[i] != null) {
					tracks[i].StartupTrack();
				}
			}
		}
		
		/// <summary>
		/// Executes tracks at the current time in actual Unity game time (or custom editing game time)
		/// for the event that frame events are to be
		/// executed at their proper time whether there is a key frame belonging to
		/// another track on the current frame or not.
		/// </summary>
		public void ExecTracks(bool isEditMode = false) {
			Track track; 
			if (sceneData == null) {
				return;
			}

			// Script preprocessing runs once per instance and only at runtime; edit mode skips it.
			if (Application.isPlaying && !hasPreprocessedAs) {
				asInterpreter.Preprocess();
				hasPreprocessedAs = true;
			}
			
			
			// Preprocessing has to be done before any tracks are executed, because Serial numbers could conflitct otherwise
			if (!hasPreprocessedSerials) {
				for (int i = 0; i < tracks.Count; i++) {
					track = tracks[i];
					if (track.targetType != TargetType.SCENE_OBJECT) {
						continue;
					}
					// Called inside the loop, so the end time is recalculated for each track.
					// ForcePreprocessing computes it once.
					track.PreprocessSerials(this.FindLastFrameTime());
				}
				hasPreprocessedSerials = true;
			}

			for (int i = 0; i < tracks.Count; i++) {
                // Reassigns the owner on every tick, so tracks copied or appended elsewhere still
                // point at this cutscene.
                tracks[i].cutscene = this;
				tracks[i].ExecAtTime (currentTime, isEditMode, timeStep);
			}
			if (Application.isPlaying) {
				// Ending clears play mode (restoring state for ANIMATION cutscenes) and notifies
				// every track. This happens once, because isPlaying becomes false.
				if (currentTime > totalTime) {
					hasFinished = true;
					SetPlayMode (false);
					for (int i = 0; i < tracks.Count; i++) {
						tracks [i].TrackEnded ();
					}
				} else {
	                // Starts a single fade to black FadeOutDuration before the end;
	                // hasAddedEndFade keeps it from restarting on every tick.
	                if (!hasAddedEndFade && currentTime > totalTime - GameCutscenes.FadeOutDuration && type == CutsceneType.ANIMATION) {
	                    hasAddedEndFade = true;
	                    GameCutscenes.FadeFromCurrentColor(new Color(0f, 0f, 0f, 1f), GameCutscenes.FadeOutDuration);
					}
				}
			}
		}
		
		/// <summary>
		/// Finds the last frame time in the cutscene in seconds from beginning in seconds
		/// </summary>
		/// <returns>The last frame time.</returns>
		public float FindLastFrameTime () {
			Track track;
			float lastTime = 0;
			float curFrame = 0;
			for (int i = 0; i < tracks.Count; i++) {
				track = tracks[i];
				// Takes the last element of each track's frame list, so this is the maximum only
				// if the frames are sorted by time (KeyFrameSorter orders them).
				if (track.frames != null && track.frames.Count > 0) {
					curFrame = track.frames[track.frames.Count-1].frameNumber;
					if (curFrame > lastTime) {
						lastTime = curFrame;
					}
				}
				// Compare 
				if (track.frameEvents != null) {
					for (int e = 0; e < track.frameEvents.Count; e++) {
						curFrame = track.frameEvents[e].frameNumber;
						if (curFrame > lastTime) {
							lastTime = curFrame;
						}
					}
				}
			}
			
			// Adds 0.04 s past the last keyframe so the final frame is still executed before
			// playback ends. An empty cutscene returns 0.04.
			return lastTime + 0.04f;
		}


		public void ExecActionScript (ASTokens token, string value) {
			asInterpreter.ExecCmd (token, value);
		}
		
		/// <summary>
		/// Resets the fired sound and event frames.
		/// </summary>
		public void ResetFiredFrameEvents() {
			for (int i = 0; i < tracks.Count; i++) {
				Track track = tracks[i];
				track.ResetFiredEvents();
			}
		}
		
		[NonSerialized]
		CinematicActionScript _asInterpreter;
		public CinematicActionScript asInterpreter {
			get {
				// Create on demand
				if (_asInterpreter == null) {
					// Created lazily so editing-only instances never build an interpreter.
					_asInterpreter = new CinematicActionScript (this);
				}
				return _asInterpreter;
			}
		}

		#endregion


		/// <summary>
		/// Force preprocessing (instead of waiting for playback)
		/// </summary>
		public void ForcePreprocessing() {
			if (Application.isPlaying && !hasPreprocessedAs) {
				asInterpreter.Preprocess();
				hasPreprocessedAs = true;
			}
			if (!hasPreprocessedSerials) {
				float lastFrame = this.FindLastFrameTime();
				for (int i = 0; i < tracks.Count; i++) {
					Track track = tracks[i];
					if (track.targetType != TargetType.SCENE_OBJECT) {
						continue;
					}
					track.PreprocessSerials(lastFrame);
				}
				hasPreprocessedSerials = true;
			}

		}

		public void AddNewTrack (object data) {
			// data must box a TargetType, or the cast throws.
			TargetType type = (TargetType) data;
			Track track = new Track(this);
			track.targetType = type;
			tracks.Add(track);
		}

        public void ParseDialog(Cutscene src)
        {
            if (src.usingDialog)
            {
                usingDialog = true;
                // With a key, only that one entry is appended, and previous entries are kept.
                // Without a key, the whole category replaces the list.
                if (string.IsNullOrEmpty(dialogKey) == false)
                {
                    if (dialogData == null)
                    {
                        dialogData = new List<NpcDialog>();
                    }
                    dialogData.Add(NpcDialogData.datasource.Get(dialogCategory, dialogKey));
                }
                else
                {
                    dialogData = NpcDialogData.datasource.GetListForCategory(dialogCategory);
                }
                dialogLine = -1;
                // dialogOffset indexes into dialogData. If it is out of range, the result is a
                // single empty line.
                if (dialogOffset > -1 && dialogOffset < dialogData.Count)
                {
                    string dialogText = dialogData[dialogOffset].text;
                    // "<ns>" and "$" both split lines; for example, "A<ns>B$C" gives
                    // {"A","B","C"}.
                    dialogText = dialogText.Replace("<ns>", "$");
                    dialogTexts = dialogText.Split('$');
                }
                else
                {
                    dialogTexts = new string[] { string.Empty };
                }
            }
        }

        public string GetDialogId()
        {
            if (usingDialog == true)
            {
                NpcDialogData.Category category = dialogCategory;
                List<NpcDialog> categoryDialogs = NpcDialogData.datasource.GetListForCategory(category);
                // The OTHER category never yields an id; it returns an empty string.
                if (category != NpcDialogData.Category.OTHER &&
                    dialogOffset > -1 && dialogOffset < categoryDialogs.Count)
                {
                    NpcDialog dialog = categoryDialogs[dialogOffset];
                    return dialog.key;
                }
            }
            return string.Empty;
        }
	}

}
