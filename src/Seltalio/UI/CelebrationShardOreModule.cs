/*
 * Presents a shard-ore reward as a celebration step. Prepare picks the ore model for the reward's
 * package type, and Show plays an intro that zooms the model and effect objects in and fades the
 * ore title up. When the ore controller raises onShardRevealed, the ore labels give way to the
 * shard's name, description and stats, and the random hover particles start. Once those labels
 * have fully faded in, a tap runs the end animation, which shrinks everything, trims particle
 * lifetimes and destroys the ore.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.data;
using System;


namespace Seltalio.UI
{
	[UsedImplicitly]
	public class CelebrationShardOreModule : CelebrationItemModule
	{
		private const float SCALE_REFERENCE_SCREEN_HEIGHT = 768.0f;
		/// <summary>
		/// Near-zero scale used both as the model's hidden starting size and as the target of its
		/// final shrink.
		/// </summary>
		private const float MODEL_START_SCALE = 1e-45f;

		[SerializeField] private UIPanel _labels;
		[SerializeField] private UILabel _title;
		[FormerlySerializedAs("_amount")]
		[SerializeField] private UILabel _stats;
		[SerializeField] private UILabel _info;

		[SerializeField] private UIPanel _oreLabels;
		[SerializeField] private UILabel _oreTitle;

		[SerializeField] [Header("Animation parameters")] private float _introDuration = 0.5f;
		[SerializeField] private float _endDuration = 0.5f;
		[SerializeField] [Header("Prefabs")] private GameObject _shardStonePrefab;
		[SerializeField] private GameObject _superiorShardStonePrefab;

		private ShardOreController _oreController;
		private GameObject _model;
		private List<ParticleSystem> _hoverParticleSystems;
		private ShardOreReward _reward;

		private GameObject _zoomingObjects;
		private GameObject _hoverParticles;
		private ParticleSystem _randomHoverParticles;
		private GameObject _endParticles;

		/// <summary>
		/// _reward must be assigned before SetupModel runs, because SetupModel picks the prefab
		/// from it. Show later relies on _model having been created here, or left null.
		/// </summary>
		public static CelebrationShardOreModule Prepare (GameObject parent, ShardOreReward reward)
		{
			CelebrationShardOreModule module = ModuleFactory.CreateModule<CelebrationShardOreModule> (parent, string.Empty);
			module._reward = reward;
			module.SetupModel ();
			return module;
		}

		public override UIController.LightType lightType
		{
			get { return UIController.LightType.ShardOre; }
		}

		public override void Init (object preparePayload = null)
		{
			base.Init (preparePayload);

			// The effect module supplies the shared zooming and particle objects. The hover
			// systems are gathered from the hover object's children, leaving out the random one so
			// it can be switched on separately at reveal.
			CelebrationEffectModule effectModule = ModuleFactory.CreateModule<CelebrationEffectModule> (this.gameObject, string.Empty);
			_zoomingObjects = effectModule.zoomingObjects;
			_hoverParticles = effectModule.hoverParticles;
			_endParticles = effectModule.endParticles;
			_randomHoverParticles = effectModule.randomParticles;
			_hoverParticleSystems = new List<ParticleSystem> ();
			for (int i = 0; i < _hoverParticles.transform.childCount; i++) {
				ParticleSystem ps = _hoverParticles.transform.GetChild(i).GetComponent<ParticleSystem> ();
				if (ps != null && ps != _randomHoverParticles) {
					_hoverParticleSystems.Add (ps);
				}
			}

			_labels.alpha = 0.0f;
			_oreLabels.alpha = 0.0f;
		}

		public override void Show (object preparePayload = null)
		{
			base.Show (preparePayload);

			_hoverParticleSystems.ForEach ((ParticleSystem ps) => {
				var emission = ps.emission;
				emission.enabled = true;
			});

			var randomEmission = _randomHoverParticles.emission;
			randomEmission.enabled = false;
			_hoverParticles.SetActive (true);
			_endParticles.SetActive (false);

			inputTrap.SetActive (true);
			UIController.instance.SetMenuLights (UIController.LightType.ShardOre);

			StartCoroutine (AnimateIntro ());
		}

		public override void Hide ()
		{
			// Hiding destroys the model and stops any running intro or end coroutine, so hiding
			// early skips the remaining Notify calls.
			Destroy (_model);
			inputTrap.SetActive (false);
			StopAllCoroutines ();
			base.Hide ();
		}

		void SetupModel ()
		{
			// Only Small and Medium packages have a model. Any other type leaves _model null, so
			// the method returns early and AnimateIntro skips straight to show-next and finish.
			if (_reward.packageType == ShardOre.Type.Small) {
				_model = Instantiate (_shardStonePrefab);
			} else if (_reward.packageType == ShardOre.Type.Medium) {
				_model = Instantiate (_superiorShardStonePrefab);
			} 
			if (_model == null) {
				return;
			}
			_oreController = _model.GetComponent<ShardOreController> ();
			_oreController.MakeShard (_reward.shard);
			_oreController.onShardRevealed += ShardRevealedCallback;

			UIController.instance.ParentToPool (_model);
			// The model starts at near-zero scale and inactive, so nothing shows until
			// AnimateIntro activates and grows it.
			_model.transform.localScale = new Vector3 (MODEL_START_SCALE, MODEL_START_SCALE, MODEL_START_SCALE);

			_model.SetLayerRecursively (30);
			_model.transform.CenterOnTransform (transform, UIController.instance.GetLootCamera ());
			_model.SetActive (false);

			_oreTitle.text = _reward.displayName;
		}

		IEnumerator AnimateIntro ()
		{
			NotifyBegin ();
			if (_model == null) {
				NotifyShowNext ();
				NotifyFinish ();
				yield break;
			}
			UIAudio.Play ("UI_ShardOreShown");

			TweenAlpha oreFade = TweenAlpha.Begin (_oreLabels.gameObject, _introDuration, 1.0f);
			oreFade.from = 0.0f;

			_zoomingObjects.GetComponent<UIPanel> ().alpha = 0.0f;
			TweenScale zoom = TweenScale.Begin (_zoomingObjects, _introDuration, Vector3.one);
			zoom.from = Vector3.zero;
			zoom.method = UITweener.Method.EaseOut;
			_model.SetActive (true);
			float screenHeightCompensation = UIRootScaler.GetScreenHeightCompensation (SCALE_REFERENCE_SCREEN_HEIGHT);
			TweenScale modelZoom = TweenScale.Begin (_model, _introDuration, Vector3.one * screenHeightCompensation);
			modelZoom.from = new Vector3 (MODEL_START_SCALE, MODEL_START_SCALE, MODEL_START_SCALE);
			modelZoom.method = UITweener.Method.EaseOut;

			// Waits by summing frame deltas, so the loop ends on the first frame whose total
			// reaches _introDuration (0.5 s with the default).
			float introProgress = 0.0f;
			while (introProgress < _introDuration) {
				introProgress += Time.deltaTime;
				yield return null;
			}
			if (_oreController != null) {
				_oreController.ShardOreIdle ();
			}
			NotifyIdle ();

			yield return null;
		}

		void ShardRevealedCallback ()
		{
			TweenAlpha.Begin (_zoomingObjects, 1.0f, 1.0f);
			var randomEmission = _randomHoverParticles.emission;
			randomEmission.enabled = true;
			_title.text = _reward.shard.longName;
			_info.text = _reward.shard.shortDescription;

            // With level 3, effectValueDisplay 5 and short name X, the label reads
            // "[size=0.8]LEVEL[/size] 3 (+5 [size=0.8]X[/size])".
            _stats.text = "[size=0.8]LEVEL[/size] " + _reward.shard.level + " (+" + _reward.shard.effectValueDisplay +
                          " [size=0.8]" + _reward.shard.GetStatEffectShortName() + "[/size])";

			// Resetting alpha to 0 before the one-second fade matters because ReceiveInput only
			// accepts a tap once this alpha reaches 1.
			_labels.alpha = 0.0f;
			TweenAlpha.Begin (_labels.gameObject, 1.0f, 1.0f);
            TweenAlpha.Begin (_oreLabels.gameObject, 1.0f, 0.0f);
			_oreController.shardOreClickable = false;
			UIAudio.PlayLoop ("UI_ShardFloating");
		}

		protected override void ReceiveInput (GameObject obj)
		{
			// Taps before the reveal, or during the one-second label fade, are ignored. The tapped
			// object is then deactivated so a second tap cannot start AnimateEnd again.
			if (_labels.alpha >= 1.0f) {
				StartCoroutine (AnimateEnd ());
				obj.SetActive (false);
			}
		}

		IEnumerator AnimateEnd ()
		{
			UIAudio.Stop ("UI_ShardFloating");
			UIAudio.Play ("UI_ShardZoomOut");

			// Emission stops and live particles are cut short so they die out within the zoom-out
			// instead of lingering after the module finishes.
			_hoverParticleSystems.ForEach ((ParticleSystem ps) => {
				var emission = ps.emission;
				emission.enabled = false;
				ClampParticleLifeTime(ps);
			});

			_endParticles.SetActive (true);

			var randomEmission = _randomHoverParticles.emission;
			randomEmission.enabled = false;
			ClampParticleLifeTime (_randomHoverParticles);

			TweenScale zoom = TweenScale.Begin (_zoomingObjects, _endDuration, Vector3.zero);
			zoom.from = Vector3.one;
			zoom.method = UITweener.Method.EaseOut;
			float screenHeightCompensation = UIRootScaler.GetScreenHeightCompensation (SCALE_REFERENCE_SCREEN_HEIGHT);
			// The model's shrink runs over _introDuration while the wait below uses _endDuration;
			// with the defaults both are 0.5 s.
			TweenScale modelZoom = TweenScale.Begin (_model, _introDuration, new Vector3 (MODEL_START_SCALE, MODEL_START_SCALE, MODEL_START_SCALE));
			modelZoom.from = Vector3.one * screenHeightCompensation;
			modelZoom.method = UITweener.Method.EaseOut;

			float endProgress = 0.0f;
			while (endProgress < _endDuration) {
				endProgress += Time.deltaTime;
				yield return null;
			}

			// Destroying the ore controller's object removes the model before show-next and finish
			// are signalled.
			_oreController.gameObject.Destroy ();
			NotifyShowNext ();
			NotifyFinish ();
		}

		/// <summary>
		/// Reads every live particle into a buffer sized by particleCount and caps each lifetime at
		/// 80% of _endDuration (0.4 s for 0.5). It then writes back only the count GetParticles
		/// actually returned.
		/// </summary>
		void ClampParticleLifeTime (ParticleSystem ps)
		{
			var emission = ps.emission;
			emission.enabled = false;
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
			int count = ps.GetParticles (particles);
			for (int i = 0; i < count; i++) {
				particles [i].lifetime = Mathf.Clamp (particles [i].lifetime, 0.0f, _endDuration * 0.8f);
			}
			ps.SetParticles (particles, count);
		}
	}
}
