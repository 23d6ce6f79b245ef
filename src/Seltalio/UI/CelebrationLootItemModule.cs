/*
 * Builds and animates the celebration card for a single loot reward: a title, a description with
 * an optional checkmark, a content line with an optional icon, and a 3D model or a potion bottle.
 * Prepare stores the loot and calls SetupLoot, which fills the labels and builds the model for the
 * reward's type. Init must run before Show, because it collects the hover particle systems that
 * Show and AnimateEnd use. Show runs AnimateIntro, which hands off to AnimateHover, which waits
 * for the inherited skip flag and then hands off to AnimateEnd. AnimateEnd signals the next card
 * and finish.
 */
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
  public class CelebrationLootItemModule : CelebrationItemModule
  {
    #region Inspector

    [Header("Reward Labels")]
    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private HorizontalLayout _descriptionLayout;

    [SerializeField]
    private UILabel _description;

    [SerializeField]
    private UISprite _descriptionCheckmark;

    [SerializeField]
    private HorizontalLayout _contentLayout;

    [SerializeField]
    private UILabel _contentLabel;

    [SerializeField]
    private UISprite _contentIcon;

    [SerializeField]
    [Header("Model Anchors")]
    private GameObject _model2DAnchor;

    [SerializeField]
    private GameObject _model3DAnchor;

    [SerializeField]
    private GameObject _model3DScale;

    [SerializeField]
    private GameObject _model3DRotation;

    [SerializeField]
    private Transform _modelParent;

    [Header("Linked prefabs")]
    [SerializeField]
    private GameObject _potionPrefab;

    #endregion

    /// <summary>
    /// Model scale for relic keys, multiplied by the screen-height compensation; for example, a
    /// compensation of 1.2 gives 300.
    /// </summary>
    private const float RELIC_KEY_SCALE = 250f;
    private const float SCALE_REFERENCE_SCREEN_HEIGHT = 640;

    [System.NonSerialized]
    public Vector2 destination = Vector2.zero;

    private GameObject _zoomingObjects;
    private GameObject _hoverParticles;
    private GameObject _endParticles;

    [Header("Intro")]
    [SerializeField]
    private float _introDuration = 0.5f;

    [SerializeField]
    private float _modelScale = 700f;

    [Header("Ending")]

    [SerializeField]
    private float _endDuration = 0.5f;

    /// <summary>
    /// Passed to the WaterBob in AnimateHover, both as the bob speed and as the rotation speed.
    /// </summary>
    private float _bounceSpeed = 1.5f;
    private float _bounceHeight = 20f;

    private Seltalio.data.Loot _loot;

    private GameObject _lootGameObject;

    private System.Collections.Generic.List<ParticleSystem> _hoverParticleSystems;

    /// <summary>
    /// Rotation amount for the hover bob. SetupLoot sets it to 10 for material, relic key, relic
    /// and shard rewards, and leaves it unchanged for potions.
    /// </summary>
    private float _idleRotation;

    /// <summary>
    /// The loot must be assigned before SetupLoot runs, because every branch of SetupLoot reads
    /// _loot.reward.
    /// </summary>
    public static CelebrationLootItemModule Prepare(data.Loot loot, GameObject parent, Vector2 dest)
    {
      var module = ModuleFactory.CreateModule<CelebrationLootItemModule>(parent);
      module._loot = loot;
      module.destination = dest;
      module.SetupLoot();
      return module;
    }

    #region UIModule Overrides

    public override UIController.LightType lightType
    {
      get { return UIController.LightType.Loot; }
    }

    /// <summary>
    /// Creates the shared effect module under this object and caches its zoom, hover and end
    /// particle roots. Only direct children of the hover root that have a ParticleSystem are
    /// collected; deeper descendants are not.
    /// </summary>
    public override void Init(object preparePayload = null)
    {
      base.Init(preparePayload);
      var module = ModuleFactory.CreateModule<CelebrationEffectModule>(gameObject);
      _zoomingObjects = module.zoomingObjects;
      _hoverParticles = module.hoverParticles;
      _endParticles = module.endParticles;
      _hoverParticleSystems = new System.Collections.Generic.List<ParticleSystem>();
      for (int i = 0; i < _hoverParticles.transform.childCount; i++)
      {
        var child = _hoverParticles.transform.GetChild(i);
        var ps = child.GetComponent<ParticleSystem>();
        if (ps != null)
        {
          _hoverParticleSystems.Add(ps);
        }
      }
    }

    public override void Show(object preparePayload = null)
    {
      base.Show(preparePayload);
      // Without loot, the intro never starts, so NotifyBegin and the later notifications are never
      // sent for this show.
      if (_loot == null)
      {
        Log.Error("No loot has been set");
        return;
      }

      // Emission is switched back on here because AnimateEnd turns it off on the same systems.
      _hoverParticleSystems.ForEach(ps =>
      {
        var emission = ps.emission;
        emission.enabled = true;
      });

      _hoverParticles.SetActive(true);
      _endParticles.SetActive(false);
      inputTrap.SetActive(true);

      UIController.instance.SetMenuLights(UIController.LightType.Loot);

      StartCoroutine(AnimateIntro());
    }

    /// <summary>
    /// Stopping the coroutines also ends AnimateHover while it is waiting on the skip flag, so a
    /// hidden card never reaches AnimateEnd.
    /// </summary>
    public override void Hide()
    {
      _loot = null;
      Object.Destroy(_lootGameObject);
      inputTrap.SetActive(false);
      StopAllCoroutines();
      base.Hide();
    }

    #endregion

    /// <summary>
    /// Builds the card for the reward type. Potions get a prefab under _model3DScale; every other
    /// reward gets an instance of the loot prefab under _modelParent, scaled to _modelScale times
    /// the compensation. For example, 700 × 1.5 gives 1050.
    /// </summary>
    private void SetupLoot()
    {
      float sizeCompensation = UIRootScaler.GetScreenHeightCompensation(SCALE_REFERENCE_SCREEN_HEIGHT);
      if (_loot.reward is Seltalio.data.PotionBottleReward)
      {
        _lootGameObject = null;
        _title.text = _loot.reward.displayName;
        _contentLabel.text = string.Empty;
        _contentIcon.enabled = false;
        _description.text = Seltalio.data.strings.Strings.UI.Celebration_Info_Potion;
        _descriptionCheckmark.enabled = false;
        _descriptionLayout.Align();

        // The potion returns before AdjustModel and leaves _lootGameObject null, so Update never
        // moves the 3D anchor. Zeroing its local position here is the only placement it gets.
        _model3DAnchor.transform.localPosition = Vector3.zero;

        var potionHolder = _model3DScale;
        potionHolder.layer = (int) SeltalioRoot.Layers.LootUI;

        // The potion is wrapped in its own UIPanel child of the scaling holder, so the intro and
        // end scale tweens on _model3DScale also scale the potion.
        var holder = NGUITools.AddChild<UIPanel>(potionHolder);
        var potion = NGUITools.AddChild(holder.gameObject, _potionPrefab).GetComponent<PotionController>();
        // Divides by the UI root's x scale relative to 0.003125. When the root's x scale equals
        // 0.003125, scaleFactor is 1 and the potion scale is 1.4; when the root is twice that, the
        // potion scale is 0.7.
        float scaleFactor = UIController.instance.uiRoot.transform.localScale.x / 0.003125f;
        potion.transform.localScale = 1.4f * Vector3.one / scaleFactor;
        potion.SetFluidLevel(1f, true);

        potion.gameObject.SetLayerRecursively((int)SeltalioRoot.Layers.LootUI);
        return;
      }
      else
      {
        _lootGameObject = Object.Instantiate(data.LootManager.GetPrefabForLoot(_loot));
        _lootGameObject.transform.parent = _modelParent;
        _lootGameObject.transform.Reset();
        _lootGameObject.transform.localScale = new Vector3(_modelScale, _modelScale, _modelScale) * sizeCompensation;

        data.MaterialReward materialReward = _loot.reward as data.MaterialReward;
        if (materialReward != null)
        {
          // A non-empty override always wins. Otherwise the title is the formatted material title
          // with the loot's display name, and hard currency replaces that with the gold title.
          var title = materialReward.titleOverride;
          if (string.IsNullOrEmpty(title))
          {
            title = string.Format(Seltalio.data.strings.Strings.UI.Celebration_Title_Material, _loot.displayName);
            if (materialReward.materialType == data.MaterialReward.MaterialType.HardCurrency)
            {
              title = Seltalio.data.strings.Strings.UI.Celebration_Title_Gold;
            }
          }
          data.strings.StringDB.SetText(_title, title);

          var description = materialReward.descriptionOverride;
          // Material types without a case here keep the empty or null override as their
          // description.
          if (string.IsNullOrEmpty(description))
          {
            switch (materialReward.materialType)
            {
              case data.MaterialReward.MaterialType.Titanite:
                description = Seltalio.data.strings.Strings.UI.Celebration_Info_Titanite;
                break;
              case data.MaterialReward.MaterialType.BlackIron:
                description = Seltalio.data.strings.Strings.UI.Celebration_Info_BlackIron;
                break;
              case data.MaterialReward.MaterialType.DragonScale:
                description = Seltalio.data.strings.Strings.UI.Celebration_Info_Dragonscale;
                break;
              case data.MaterialReward.MaterialType.HardCurrency:
                description = Seltalio.data.strings.Strings.UI.Celebration_Info_HardCurrency;
                break;
            }
          }
          data.strings.StringDB.SetText(_description, description);

          _descriptionCheckmark.enabled = materialReward.showCheckMark;
          _descriptionLayout.Align();

          data.strings.StringDB.SetText(_contentLabel, materialReward.amount.ToString());
          _contentIcon.enabled = true;
          Sprites.SelectSprite(_contentIcon, materialReward.celebrationIcon);
          _contentLayout.Align();

          _idleRotation = 10;
        }
        else if (_loot.reward is data.RelicKeyReward)
        {
          _title.text = _loot.reward.titleOverride;
          _description.text = _loot.reward.descriptionOverride;
          _descriptionCheckmark.enabled = true;
          _descriptionLayout.Align();

          data.strings.StringDB.SetText(_contentLabel, _loot.reward.contentOverride);
          _contentIcon.enabled = false;
          _contentLayout.Align();

          _idleRotation = 10;
          // Overwrites the general scale set above with the relic-key scale, which also changes
          // _modelScale for the rest of this instance.
          _modelScale = RELIC_KEY_SCALE * sizeCompensation;
          _lootGameObject.transform.localScale = new Vector3(_modelScale, _modelScale, _modelScale);
          _model3DRotation.transform.Reset();
        }
        else if (_loot.reward is data.RelicReward)
        {
          var reward = _loot.reward as data.RelicReward;
          _title.text = Seltalio.data.strings.Strings.UI.Celebration_Title_RelicKey;
          _contentLabel.text = reward.displayName;
          _description.text = reward.descriptionOverride;
          _contentIcon.enabled = false;
          _model3DRotation.transform.Reset();
          _idleRotation = 10;
        }
        else if (_loot.reward is data.ShardReward)
        {
          var shardReward = _loot.reward as data.ShardReward;
          var shard = new data.Shard(shardReward.shardKind, shardReward.shardLevel);
          var model = _lootGameObject.GetComponent<ShardModel>();
          // The shard model is sized by SetupModel using LOOT_SIZE times the compensation, not by
          // the general _modelScale scale applied above.
          model.SetupModel(shard, ShardModel.LOOT_SIZE * sizeCompensation);

          _modelScale = (ShardModel.LOOT_SIZE.x) * sizeCompensation;
          _title.text = shard.longName;
          _description.text = shard.shortDescription;
          // For example, level 3 with effect "5%" and short name "ATK" gives
          // "[size=0.8]LEVEL[/size] 3 (+5% [size=0.8]ATK[/size])".
          _contentLabel.text = "[size=0.8]LEVEL[/size] " +
                               shard.level + " (+" + shard.effectValueDisplay + " [size=0.8]" + shard.GetStatEffectShortName() + "[/size])";
          _contentIcon.enabled = false;
          _descriptionCheckmark.enabled = false;
          _model3DRotation.transform.Reset();
          _idleRotation = 10;
        }

        NGUITools.SetLayer(_lootGameObject, (int)SeltalioRoot.Layers.CelebrationItem);

      }

      AdjustModel();
    }

    /// <summary>
    /// Projects the 2D anchor through the 2D back camera to screen space. It then sets the depth to
    /// the z distance between the anchor and the loot camera and unprojects through the loot
    /// camera, so the 3D anchor appears over the 2D anchor.
    /// </summary>
    private void AdjustModel()
    {
      Vector3 screenPos = UIController.instance.camera2DBack.WorldToScreenPoint(_model2DAnchor.transform.position);
      screenPos.z = _model2DAnchor.transform.position.z - UIController.instance.GetLootCamera().transform.position.z;

      _model3DAnchor.transform.position = UIController.instance.GetLootCamera().ScreenToWorldPoint(screenPos);
    }

    // Next frame has already position of 2D model modified by UIAnchor
    [UsedImplicitly]
    private void Update()
    {
      // Keeps the 3D model following the 2D anchor while the anchor is bobbed by the WaterBob and
      // moved by the end tween.
      if (_lootGameObject)
      {
        AdjustModel();
      }
    }

    #region Animations

    /// <summary>
    /// Fades every label in from 0 to 1. The icon and checkmark are faded only if SetupLoot enabled
    /// them. The zoom objects and the model holder grow from zero, and the coroutine waits
    /// _introDuration in scaled time before starting the hover.
    /// </summary>
    private System.Collections.IEnumerator AnimateIntro()
    {
      NotifyBegin();
      UIAudio.Play("UI_BigLootShown");
      var rewardNameFade = TweenAlpha.Begin(_title.gameObject, _introDuration, 1f);
      rewardNameFade.from = 0;

      var rewardAmountFade = TweenAlpha.Begin(_contentLabel.gameObject, _introDuration, 1f);
      rewardAmountFade.from = 0;

      if (_contentIcon.enabled)
      {
        var rewardAmountIconFade = TweenAlpha.Begin(_contentIcon.gameObject, _introDuration, 1f);
        rewardAmountIconFade.from = 0;
      }

      var descLabelFade = TweenAlpha.Begin(_description.gameObject, _introDuration, 1f);
      descLabelFade.from = 0;

      if (_descriptionCheckmark.enabled)
      {
        var descCheckmarkFade = TweenAlpha.Begin(_descriptionCheckmark.gameObject, _introDuration, 1f);
        descCheckmarkFade.from = 0;
      }


      var zoom = TweenScale.Begin(_zoomingObjects, _introDuration, Vector3.one);
      zoom.from = Vector3.zero;
      zoom.method = UITweener.Method.EaseOut;

      var modelZoom = TweenScale.Begin(_model3DScale, _introDuration, Vector3.one);
      modelZoom.from = Vector3.zero;
      modelZoom.method = UITweener.Method.EaseOut;

      float introProgress = 0f;
      while (introProgress < _introDuration)
      {
        introProgress += UnityEngine.Time.deltaTime;
        yield return null;
      }

      StartCoroutine(AnimateHover());
    }

    private System.Collections.IEnumerator AnimateHover()
    {
      NotifyIdle();
      UIAudio.PlayLoop("UI_ShardFloating");
      // The bob is added to the 2D anchor, not to the model, and AdjustModel carries the motion
      // over to the 3D model each frame.
      WaterBob bob = _model2DAnchor.AddComponent<WaterBob>();
      bob.animateAmount = _bounceHeight;
      bob.animateSpeed = _bounceSpeed;
      bob.directionAnimate = WaterBob.AnimateDirection.AnimatePositionY;
      bob.rotationSpeed = _bounceSpeed;
      bob.directionRotation = WaterBob.RotationDirection.AnimateRotationY;
      bob.rotationAmount = _idleRotation;

      // The coroutine waits here until the inherited skip flag is set, which is the only way to
      // reach AnimateEnd.
      while (!_skip)
      {
        yield return null;
      }

      bob.enabled = false;

      StartCoroutine(AnimateEnd());
    }

    private System.Collections.IEnumerator AnimateEnd()
    {
      UIAudio.Stop("UI_ShardFloating");
      UIAudio.Play("UI_ShardZoomOut");
      // Unlike the intro, every label is faded out, including the icon and checkmark even when
      // they are disabled.
      TweenAlpha.Begin(_title.gameObject, _endDuration, 0);
      TweenAlpha.Begin(_contentLabel.gameObject, _endDuration, 0);
      TweenAlpha.Begin(_contentIcon.gameObject, _endDuration, 0);
      TweenAlpha.Begin(_description.gameObject, _endDuration, 0);
      TweenAlpha.Begin(_descriptionCheckmark.gameObject, _endDuration, 0);

      var zoom = TweenScale.Begin(_zoomingObjects, _endDuration, Vector3.zero);
      zoom.from = Vector3.one;
      zoom.method = UITweener.Method.EaseOut;

      var modelZoom = TweenScale.Begin(_model3DScale, _endDuration, Vector3.zero);
      modelZoom.from = Vector3.one;
      modelZoom.method = UITweener.Method.EaseOut;

      // Moves the 2D anchor, and through AdjustModel the 3D model, toward the local origin while
      // the card shrinks.
      var modelMove = TweenPosition.Begin(_model2DAnchor, _endDuration, Vector2.zero);
      modelMove.method = UITweener.Method.EaseOut;

      // Stops new emission and caps each live particle's lifetime at 80% of the end duration. With
      // 0.5 seconds, particles last at most 0.4 seconds, so they are gone before the wait below
      // ends.
      _hoverParticleSystems.ForEach(ps =>
      {
        var emission = ps.emission;
        emission.enabled = false;
        var particles = new ParticleSystem.Particle[ps.particleCount];
        var count = ps.GetParticles(particles);
        for (int i = 0; i < count; i++)
        {
          particles[i].lifetime = Mathf.Clamp(particles[i].lifetime, 0, _endDuration * 0.8f);
        }
        ps.SetParticles(particles, count);
      });

      yield return new WaitForSeconds(_endDuration);

      // The next card is requested before this one reports that it has finished.
      NotifyShowNext();
      NotifyFinish();
    }

    #endregion

  }
}
