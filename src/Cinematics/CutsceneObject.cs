using System;
using System.Xml.Serialization;
using UnityEngine;
using DorteVan;

namespace Cinematics {
	public class CutsceneObject : MonoBehaviour {

		public static bool useAsyncLoading = false;

		public Cutscene cutscene;

		public SceneData sceneData;

		public bool keepMusic = true;

		[NonSerialized]
		private CutscenePlayer _player;

		[NonSerialized]
		public bool SmoothReturnTransition = false;


		public bool autoPlay = false;

		public bool placeCameraBehindHero = false;

		/// <summary>
		/// Created on first access. Returns null while no cutscene is set, so callers that
		/// dereference it throw in that case.
		/// </summary>
		private CutscenePlayer player {
			get {
				if (_player == null && cutscene != null) {
					_player = new CutscenePlayer (cutscene, cutscene.sceneData);
					// Ending the cutscene destroys this GameObject; see CutsceneEnded.
					_player.onCutsceneEnded += CutsceneEnded;
				}
				return _player;
			}
		}
		
		/// <summary>
		/// Reading or writing this creates the player if needed.
		/// </summary>
		public Action onCutsceneEnded {
			get { return player.onCutsceneEnded;}
			set { player.onCutsceneEnded = value;}
		}

		private GameObject _triggerGO = null;
		/// <summary>
		/// Created on demand. Once the player comes within distance, the trigger sends "Play" to
		/// this object once.
		/// </summary>
		public GameObject triggerGO {
			get {
				if (_triggerGO == null) {
					_triggerGO = new GameObject("cutscene trigger");
					_triggerGO.transform.parent = this.transform;
					_triggerGO.transform.localPosition = Vector3.zero;
					_triggerGO.transform.localRotation = Quaternion.identity;
					Trigger2 cTrigger = _triggerGO.AddComponent<Trigger2>();
					cTrigger.inputType = Trigger2.TriggerInputType.PLAYER_DISTANCE;
					cTrigger.targetType = Trigger2.TriggerTargetType.SEND_MESSAGE;
					cTrigger.targetGameObjects.Add (this.gameObject);
					cTrigger.showGizmos = true;
					cTrigger.repeatType = Trigger2.TriggerRepeat.ONCE;
					cTrigger.sendMessage = "Play";
				}
				return _triggerGO;
			}
		}

		/// <summary>
		/// Creates the cutscene object.
		/// </summary>
		/// <returns>The cutscene object.</returns>
		/// <param name="name">Name.</param>
		public static CutsceneObject CreateCutsceneObject (string name) {
			GameObject go = new GameObject(name);
			CutsceneObject cnsObj = go.AddComponent<CutsceneObject>();
			
			// This is required to create the reference
			cnsObj.sceneData = new SceneData();
			
			return cnsObj;
		}

		void OnDrawGizmos () {
			Gizmos.DrawIcon(this.transform.position, "../Scripts/DorteVan/CinematicTool/Editor/cinematicIcon.tga");
		}
		
		// Use this for initialization
		void Start () {
			if (autoPlay && cutscene != null) {
				player.Play(false, false, false);
			}
		}

		// Update is called once per frame
		void Update () {
			// Updates stop while the game is paused, so cutscene time does not advance.
			if (GameWrapper.IsPaused()) {
				// Do not continue animation when game is paused
				return;
			}
			if (_player != null) {
				_player.Update();
			}
		}
	
		private void CutsceneEnded ()
		{
			cutscene = null;
			sceneData = null;
			_player = null;
			this.enabled = false;
			Destroy(this.gameObject);
		}

		/// <summary>
		/// Creates a new player for the current cutscene and scene data.
		/// </summary>
		public void Init () {
			_player = new CutscenePlayer (cutscene, sceneData);
			_player.onCutsceneEnded += CutsceneEnded;
		}

		/// <summary>
		/// Play the cutscene
		/// </summary>
		/// <param name="stopPlayer">If set to <c>true</c> stop player.</param>
		public void Play(bool stopPlayer = true, bool useStartFadeIn = false) {
			player.cutscene.keepMusic = keepMusic;
			player.Play(stopPlayer, useStartFadeIn);
		}

		public void Play(Action callbackOnCutsceneEnd, bool stopPlayer = false, bool useStartFadeIn = false, bool fadeSoundDelayed = false) {
			player.Play (callbackOnCutsceneEnd, stopPlayer, useStartFadeIn, fadeSoundDelayed);
		}
		
		/// <summary>
		/// Loads animation clip references in order to ensure that during playback, the animations will be played smoothly.
		/// This needs to be called explicitly by code that needs the cutscene to 'get ready'.
		/// </summary>
		public void Load (bool overrideAsync = false) {
			// Loads only when async loading is enabled or requested.
			if (useAsyncLoading || overrideAsync) {
				player.Load (false);
			}
		}
		/// <summary>
		/// Pause playback
		/// </summary>
		public void Pause() {
			player.Pause();
		}

		/// <summary>
		/// Stop playback and reset time to 0.
		/// </summary>
		public void Stop() {
			player.Stop ();
		}

		public void GotoLabel (string label, bool play = true, bool allowSounds = true) {
			if (!this.player.cutscene.hasPreprocessedSerials) {
				ForcePreprocessing();
			}
			player.GotoLabel (label, play, allowSounds);
		}

		public void SetCutscene (Cutscene cutscene, SceneData sceneData) {
			if (_triggerGO) {
				UnityEngine.Object.Destroy(_triggerGO);
			}
			// Accessing player may create one just to shut it down.
			if (player != null) {
				this.player.Stop();
				this.player.Shutdown();
				_player = null;
			}

			this.cutscene  = cutscene;
			cutscene.cutsceneObject = this;
			this.sceneData = sceneData;
			cutscene.sceneData = sceneData;
			// This player has no end handler attached, unlike Init, so ending it does not destroy
			// this object.
			this._player   = new CutscenePlayer (cutscene, sceneData);
		}

		public void SaveCopyToOriginal () {
		}

		public void ForcePreprocessing () {
			this.player.cutscene.ForcePreprocessing();
		}

		public void SetDialogDelegates(Action onDialogAdvance)
		{
		    if (this.player == null || this.player.cutscene == null) {
				// If player is null then cutscene is null, so there is nothing to register on.
				if (cutscene != null) {
					cutscene.onDialogAdvance += onDialogAdvance;
				}
			} else {
				this.player.cutscene.onDialogAdvance += onDialogAdvance;
			}
		}

		public CutscenePlayer GetPlayer () {
			return this.player;
		}

		public void EndCutscene() {
			// Jumps to 0.14 s before the end time, which is 0.1 s before the last keyframe. The
			// end fade and track events then run as they would in normal playback.
			this.player.cutscene.SetTime(this.player.cutscene.FindLastFrameTime() - 0.1f);
			this.player.cutscene.isPlaying = true;
		}
		
		public void EndAndDestroyCutscene() {
			this.player.cutscene.SetPlayMode(false, true);
			this.player.cutscene.hasFinished = true;
			this.player.DestroyPlayer(true);
			Destroy (this.gameObject);
		}

		/**
		 * Unpause cutscene after pause. 
		 */
		public void Unpause () {
			this.GetPlayer().Unpause();
		}

		public void AddPauseCallBack(Action callback){
			if (this.GetPlayer().cutscene.PausedDelegate == null) {
				this.GetPlayer().cutscene.PausedDelegate = callback;
			} else {
				this.GetPlayer().cutscene.PausedDelegate += callback;
			}
		}
	}

}
