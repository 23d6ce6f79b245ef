/*
 * Runs a relic chest reveal. SetupLoot places hidden loot under an anchor, InjectModule stores the
 * game object used for the celebration effects, and SetIdle(true) lets Update react to mouse
 * releases. Each of the first three releases plays one key's animation, fades a pair of eyes and
 * starts the key's trail; when the animation ends, the key is attached to the chest with a punch
 * rotation. The third release also schedules the camera move, chest opening and chest fall by
 * timer, and raises thirdKeyInserted. The fall shows and scales the loot, starts the background
 * effects and raises relicRevealed, and EndAnimation winds the particles down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using Seltalio.data;
using PigeonCoopToolkit.Effects.Trails;

public class ChestTriggerUI : MonoBehaviour
{
	public ParticleSystem openExplosion;
	public ParticleSystem particleLooping;
	public GameObject scalingObject;

	[SerializeField]
	private GameObject[] _blueEyes;
	[SerializeField]
	private GameObject[] _redEyes;
	[SerializeField]
	private GameObject[] _greenEyes;
	[SerializeField]
	private GameObject[] _keys;

	[SerializeField]
	[FormerlySerializedAs("cam")]
	private Camera _cam;
	private Animation _camAnim;

	[SerializeField]
	[FormerlySerializedAs("chest")]
	private GameObject _chest;
	[SerializeField]
	private Transform _lootAnchor;
	private GameObject _loot;
	[SerializeField]
	private Animation _chestOpenAnimation;
	private Animation _chestAnim;

	private int _clickCounter;

	public Transform chestMainTransform;

	private GameObject _zoomingObjects;
	private GameObject _hoverParticles;
	private GameObject _endParticles;
	private List<ParticleSystem> _hoverParticleSystems;
	private ParticleSystem _randomHoverParticles;
	private CelebrationEffectModule _effects;
	private bool _idle;
	private Seltalio.data.Relic.Piece _relicPiece;
	private GameObject _moduleGameObject;

	/// <summary>
	/// These arrays hold three entries, which Awake fills in the order of _keys; Update and the
	/// Shake methods address them as 0, 1 and 2.
	/// </summary>
	private Animation[] _animations = new Animation[3];
	private WaterBob[] _waterBobs = new WaterBob[3];
	private TweenRotation[] _keyRotationTweens = new TweenRotation[3];

	/// <summary>
	/// These delays are seconds after the third click: with the defaults the camera moves at 0.6,
	/// the chest opens at 2.4 and it falls at 3.1.
	/// </summary>
	public float moveCamTimer = 0.6f;
	public float openChestTimer = 2.4f;
	public float fallingChestTimer = 3.1f;

	public event Action chestFallAnimationCompleted;
	public event Action relicRevealed;
	public event Action thirdKeyInserted;

	public GameObject loot
	{
		get { return _loot; }
	}

	/// <summary>
	/// The loot is reset to the anchor's local origin and stays hidden until FallingChest shows it;
	/// the relic piece is kept so the loot can be sized then.
	/// </summary>
	public void SetupLoot(RelicReward relicReward)
	{
		_loot = Instantiate<GameObject>(LootManager.GetPrefabForRelic(relicReward));
		_loot.transform.parent = _lootAnchor;
		TransformExtensions.Reset(_loot.transform);
		_loot.SetActive(false);
		_relicPiece = relicReward.relicPiece;
	}

	public void SetIdle(bool idle)
	{
		_idle = idle;
	}

	/// <summary>
	/// Every key must carry Animation, WaterBob and TweenRotation components, and the chest and
	/// camera must each carry an Animation.
	/// </summary>
	private void Awake()
	{
		for (int i = 0; i < _keys.Length; i++)
		{
			GameObject key = _keys[i];
			_animations[i] = key.GetComponent<Animation>();
			_waterBobs[i] = key.GetComponent<WaterBob>();
			_waterBobs[i].RandomizeTimes();
			_keyRotationTweens[i] = key.GetComponent<TweenRotation>();
		}

		_chestAnim = _chest.GetComponent<Animation>();
		_camAnim = _cam.GetComponent<Animation>();
	}

	/// <summary>
	/// This must run after InjectModule, because the module is created from the stored game object;
	/// it also builds the list that EndAnimation walks.
	/// </summary>
	private void LoadBackgroundEffects()
	{
		_effects = ModuleFactory.CreateModule<CelebrationEffectModule>(_moduleGameObject, string.Empty);
		_zoomingObjects = _effects.zoomingObjects;
		_hoverParticles = _effects.hoverParticles;
		_endParticles = _effects.endParticles;
		_randomHoverParticles = _effects.randomParticles;

		_hoverParticleSystems = new List<ParticleSystem>();
		for (int i = 0; i < _hoverParticles.transform.childCount; i++)
		{
			ParticleSystem particleSystem = _hoverParticles.transform.GetChild(i).GetComponent<ParticleSystem>();
			if (particleSystem != null)
				_hoverParticleSystems.Add(particleSystem);
		}

		_hoverParticleSystems.ForEach(ps => ps.enableEmission = true);
		_randomHoverParticles.enableEmission = false;
		_hoverParticles.SetActive(true);
		_endParticles.SetActive(false);
	}

	private void Update()
	{
		if (!_idle)
			return;

		if (Input.GetMouseButtonUp(0))
		{
			// The counter keeps rising past 3, so fourth and later releases match no branch and do
			// nothing.
			_clickCounter++;

			if (_clickCounter == 1)
			{
				_waterBobs[0].enabled = false;
				PlaySequence(_blueEyes);
				ExtensionMethods.PlayWithFinishAction(_animations[0], Shake0, string.Empty);
				StartCoroutine(StartTrail(0));
				UIAudio.Play("UI_RelicChestKeys");
			}

			if (_clickCounter == 2)
			{
				_waterBobs[1].enabled = false;
				PlaySequence(_redEyes);
				ExtensionMethods.PlayWithFinishAction(_animations[1], Shake1, string.Empty);
				StartCoroutine(StartTrail(1));
				UIAudio.Play("UI_RelicChestKeys");
			}

			if (_clickCounter == 3)
			{
				_waterBobs[2].enabled = false;
				PlaySequence(_greenEyes);
				ExtensionMethods.PlayWithFinishAction(_animations[2], Shake2, string.Empty);
				StartCoroutine(StartTrail(2));
				UIAudio.Play("UI_RelicChestKeys");
				// Invoke finds these methods by their name strings, so renaming a method means
				// changing its string here as well.
				Invoke("MoveCam", moveCamTimer);
				Invoke("OpenChest", openChestTimer);
				Invoke("FallingChest", fallingChestTimer);
				MiscExtensions.SafeInvoke(thirdKeyInserted);
			}
		}
	}

	private IEnumerator StartTrail(int index)
	{
		// This waits at least 0.2 seconds of scaled frame time, one frame at a time, before the
		// trail starts emitting.
		float elapsed = 0f;
		while (elapsed < 0.2f)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		_keys[index].GetComponentInChildren<SmoothTrail>().Emit = true;
	}

	private void StopTrail(int index)
	{
		_keys[index].GetComponentInChildren<SmoothTrail>().Emit = false;
	}

	private void PlaySequence(GameObject[] eyes)
	{
		Sequence sequence = DOTween.Sequence();
		// Only eyes[0] and eyes[1] are animated: after a 0.7 second pause, both fade together over
		// 0.3 seconds to the first eye's tint at full alpha.
		Color tint = eyes[0].GetComponent<MeshRenderer>().material.GetColor("_TintColor");
		tint.a = 1f;

		sequence.AppendInterval(0.7f);
		sequence.Append(eyes[0].GetComponent<MeshRenderer>().material.DOColor(tint, "_TintColor", 0.3f));
		sequence.Join(eyes[1].GetComponent<MeshRenderer>().material.DOColor(tint, "_TintColor", 0.3f));
		sequence.Play();
	}

	private void Shake0()
	{
		SetShake(0);
		_keyRotationTweens[0].enabled = true;
		StopTrail(0);
	}

	private void Shake1()
	{
		SetShake(1);
		_keyRotationTweens[1].enabled = true;
		StopTrail(1);
	}

	private void Shake2()
	{
		SetShake(2);
		_keyRotationTweens[2].enabled = true;
		StopTrail(2);
	}

	private void SetShake(int index)
	{
		_keys[index].transform.parent = chestMainTransform;
		_animations[index].enabled = false;
		// Each key gives the chest a 1 second punch of -10 degrees about x, with 4 vibrations and
		// 0.9 elasticity.
		chestMainTransform.DOPunchRotation(new Vector3(-10f, 0f, 0f), 1f, 4, 0.9f);
	}

	private void OpenChest()
	{
		_chestOpenAnimation.Play("animation01");
		particleLooping.Play();
		openExplosion.Play();
		UIAudio.Play("UI_RelicChestOpens");
	}

	private void FallingChest()
	{
		_chestAnim.Play();
		_loot.SetActive(true);

		// The loot size is divided by the UI root's x scale relative to 0.003125. For example, a
		// root scale of 0.00625 gives uiScale 2, so a loot size of 1 grows from zero to 0.5 over 1
		// second.
		float uiScale = UIController.instance.uiRoot.transform.localScale.x / 0.003125f;
		TweenScale lootScale = TweenScale.Begin(_loot, 1f, Vector3.one * LootManager.GetLootSizeForRelicPiece(_relicPiece) / uiScale);
		lootScale.from = Vector3.zero;
		lootScale.method = UITweener.Method.EaseOut;

		LoadBackgroundEffects();
		_randomHoverParticles.enableEmission = true;

		TweenScale zoomScale = TweenScale.Begin(_zoomingObjects, 0.5f, Vector3.one);
		zoomScale.from = Vector3.zero;
		zoomScale.method = UITweener.Method.EaseOut;

		MiscExtensions.SafeInvoke(relicRevealed);
	}

	/// <summary>
	/// FallingChest must have run first, since the hover list and random particles are set up
	/// there. Emission stops and live particles are clamped to 0.1 seconds of lifetime.
	/// </summary>
	public void EndAnimation()
	{
		_hoverParticleSystems.ForEach(ps =>
		{
			if (ps != null)
			{
				ps.enableEmission = false;
				FxExtensions.ClampParticleLifeTime(ps, 0.1f);
			}
		});

		_randomHoverParticles.enableEmission = false;
		FxExtensions.ClampParticleLifeTime(_randomHoverParticles, 0.1f);
	}

	private void OnDestroy()
	{
		if (_effects != null)
			ExtensionMethods.Destroy(_effects.gameObject);
	}

	private void MoveCam()
	{
		_camAnim.Play();
	}

	/// <summary>
	/// This stores only the game object, which LoadBackgroundEffects uses when the chest falls.
	/// </summary>
	public void InjectModule(CelebrationRelicModule mod)
	{
		_moduleGameObject = mod.gameObject;
	}

} //ChestTriggerUI
