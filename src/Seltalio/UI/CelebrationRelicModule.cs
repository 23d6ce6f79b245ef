/*
 * Shows a relic chest that the player opens through its ChestTriggerUI. The chest's
 * thirdKeyInserted event fades the tap hint, and its relicRevealed event swaps the chest labels
 * for the relic labels and starts a bob on the revealed loot. Prepare stores the reward before
 * SetupModel, which builds the chest inactive at a tiny scale. Show activates it and grows it
 * during AnimateIntro. After the reveal, the first input that arrives once the relic labels are
 * fully visible starts AnimateEnd, which shrinks the loot, destroys the chest and signals next and
 * finish.
 */
using System.Collections;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
  [UsedImplicitly]
  public class CelebrationRelicModule : CelebrationItemModule
  {
    #region Inspector

    [SerializeField]
    private UIPanel _labels;

    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _info;

    [FormerlySerializedAs("_oreLabels")]
    [SerializeField]
    private UIPanel _chestLabels;

    [SerializeField]
    private UILabel _chestInfo;

    [SerializeField]
    private HorizontalLayout _infoLayout;

    [SerializeField]
    private UIWidget _tapToOpenLabel;

    [Header("Prefabs")]
    [SerializeField]
    private GameObject _relicChestPrefab;

    #endregion

    private ChestTriggerUI _chestController;
    private GameObject _model;
    private data.RelicReward _relicReward;

    /// <summary>
    /// The chest starts at, and shrinks back to, float.Epsilon on every axis rather than zero.
    /// </summary>
    private const float MODEL_START_SCALE = float.Epsilon;

    [Header("Animation parameters")]
    [SerializeField]
    private float _introDuration = 0.5f;

    [SerializeField]
    private float _endDuration = 0.5f;

    private readonly float _bounceSpeed = 1.5f;
    private readonly float _bounceHeight = 0.125f;
    private readonly float _idleRotation = 10;

    public static CelebrationRelicModule Prepare(GameObject parent, data.RelicReward relicReward)
    {
      var module = ModuleFactory.CreateModule<CelebrationRelicModule>(parent);
      module._relicReward = relicReward;
      module.SetupModel();
      return module;
    }

    #region UIModule Overrides

    public override void Init(object preparePayload = null)
    {
      base.Init(preparePayload);
      // Both label panels start hidden. ReceiveInput relies on _labels reaching full alpha only
      // after the reveal.
      _labels.alpha = 0f;
      _chestLabels.alpha = 0f;
    }

    public override void Show(object preparePayload = null)
    {
      base.Show(preparePayload);
      inputTrap.SetActive(true);
      StartCoroutine(AnimateIntro());
    }

    public override void Hide()
    {
      Object.Destroy(_model);
      inputTrap.SetActive(false);
      StopAllCoroutines();
      base.Hide();
    }

    #endregion

    #region Setup

    private void SetupModel()
    {
      _model = Object.Instantiate(_relicChestPrefab);

      // Change parent of new object
      var modelTransform = _model.transform;
      UIController.instance.ParentToPool(modelTransform);
      modelTransform.Reset();

      // Setup interactions and loot
      _chestController = _model.GetComponent<ChestTriggerUI>();
      _chestController.SetupLoot(_relicReward);
      // Subscriptions are made on a fresh instance, so each Prepare wires one handler per event.
      _chestController.InjectModule(this);
      _chestController.relicRevealed += RelicRevealedCallback;
      _chestController.thirdKeyInserted += HandleThirdKeyInserted;
      _chestController.scalingObject.transform.localScale = new Vector3(MODEL_START_SCALE, MODEL_START_SCALE, MODEL_START_SCALE);

      _model.SetLayerRecursively((int) SeltalioRoot.Layers.CelebrationItem);
      // The model is placed at x 500 and left inactive until AnimateIntro activates it.
      _model.transform.localPosition = new Vector3(500, 0, 0);
      _model.SetActive(false);
      _chestInfo.text = _relicReward.descriptionOverride;
      _infoLayout.Align();
    }

    #endregion

    #region Animations

    private IEnumerator AnimateIntro()
    {
      NotifyBegin();
      UIAudio.Play("UI_RelicChestShown");

      var fade = TweenAlpha.Begin(_chestLabels.gameObject, _introDuration, 1);
      fade.from = 0;

      _model.SetActive(true);
      var modelZoom = TweenScale.Begin(_chestController.scalingObject, _introDuration, Vector3.one);
      modelZoom.from = new Vector3(MODEL_START_SCALE, MODEL_START_SCALE, MODEL_START_SCALE);
      modelZoom.method = UITweener.Method.EaseOut;


      float introProgress = 0f;
      while(introProgress < _introDuration)
      {
        introProgress += UnityEngine.Time.deltaTime;
        yield return null;
      }

      // After _introDuration of scaled time, the chest is switched to its idle state, and the
      // module then reports idle.
      if (_chestController != null)
      {
        _chestController.SetIdle(true);
      }
      NotifyIdle();
      yield return null;
    }

    private void HandleThirdKeyInserted()
    {
      TweenAlpha.Begin(_tapToOpenLabel.gameObject, 0.25f, 0);
    }

    /// <summary>
    /// Fills the relic labels, fades them in over 1 second and fades the chest labels out. It then
    /// adds a bob with a small height of 0.125 to the revealed loot.
    /// </summary>
    private void RelicRevealedCallback()
    {
      _title.text = _relicReward.displayName;
      _info.text = _relicReward.contentOverride;
      _labels.alpha = 0f;
      TweenAlpha.Begin(_labels.gameObject, 1f, 1f);
      TweenAlpha.Begin(_chestLabels.gameObject, 1f, 0f);

      // Super idle animation
      var bob = _chestController.loot.AddComponent<WaterBob>();
      bob.animateAmount = _bounceHeight;
      bob.animateSpeed = _bounceSpeed;
      bob.directionAnimate = WaterBob.AnimateDirection.AnimatePositionY;
      bob.rotationSpeed = _bounceSpeed;
      bob.directionRotation = WaterBob.RotationDirection.AnimateRotationY;
      bob.rotationAmount = _idleRotation;
      UIAudio.PlayLoop("UI_ShardFloating");
    }

    /// <summary>
    /// Input is ignored until the relic labels finish fading to full alpha, about 1 second after
    /// the reveal. The object that received the tap is then deactivated so it cannot trigger
    /// AnimateEnd again.
    /// </summary>
    protected override void ReceiveInput(GameObject obj)
    {
      if (_labels.alpha >= 1f)
      {
        StartCoroutine(AnimateEnd());
        obj.SetActive(false);
      }
    }

    private IEnumerator AnimateEnd()
    {
      UIAudio.Stop("UI_ShardFloating");
      UIAudio.Play("UI_ShardZoomOut");
      _chestController.EndAnimation();

      // Only the revealed loot is shrunk here; the chest itself is destroyed after the wait.
      var modelZoom = TweenScale.Begin(_chestController.loot, _endDuration, new Vector3(MODEL_START_SCALE, MODEL_START_SCALE, MODEL_START_SCALE));
      modelZoom.method = UITweener.Method.EaseOut;

      float endProgress = 0f;
      while(endProgress < _endDuration)
      {
        endProgress += UnityEngine.Time.deltaTime;
        yield return null;
      }

      // One extra frame passes after the shrink before the chest is destroyed.
      yield return null;

      // has to be done in a frame where we dont do anything else at the same time.
      _chestController.gameObject.Destroy();

      NotifyShowNext();
      NotifyFinish();
    }

    #endregion

  }
}
