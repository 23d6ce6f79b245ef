/*
 * Shows the master evolve socket: a 3D shard model and shadow while a shard is inserted, and a
 * ghost sprite while it is empty. InsertShard subscribes Refresh to the shard's stateChanged.
 * Refresh then rebuilds the model through SetupModel, or, once the shard reports another evolve
 * socket, unsubscribes and removes it. The _animateOnNextInsert flag carries the insert's animate
 * request to the next SetupModel, which plays a one-off drop-in tween. Overdrive and shake
 * requests go to the model and are ignored while no model exists.
 */
#define DEBUG_LEVEL_1
using JetBrains.Annotations;
using DG.Tweening;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
    public class ShardMasterEvolveSocket :
        ShardSocket
    {
        /// <summary>
        /// Refresh keeps a shard in this socket only while the shard's evolveSocket equals this
        /// value.
        /// </summary>
        private const Shard.EvolveSocket SOCKET = Shard.EvolveSocket.Master;
        [SerializeField]
        [FormerlySerializedAs("shardModelPrefab")]
        private GameObject _shardModelPrefab;

        private ShardModel _shardModel;
        [SerializeField]
        [FormerlySerializedAs("shardHolder")]
        private GameObject _shardHolder;
        [SerializeField]
        private UIWidget _modelTrackerWidget;
        [UsedImplicitly]
        [SerializeField]
        [FormerlySerializedAs("trackShardToWidget")]
        private bool _trackShardToWidget;

        [SerializeField]
        private UISprite _ghostSprite;
        [SerializeField]
        private UISprite _ghostSpriteFlash;

        [SerializeField]
        private UISprite _shardShadow;

        [SerializeField]
        private ParticleSystem _explosionParticles;

        /// <summary>
        /// SetupModel reads and clears this flag, so only the refresh right after an animated
        /// insert plays the drop-in; later stateChanged refreshes do not.
        /// </summary>
        private bool _animateOnNextInsert;

        public UIWidget tutorialMessageTarget
        {
            get { return _modelTrackerWidget; }
        }

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
            // The ghost outline marks an empty socket, so it is shown at start only when isFilled
            // is false.
            ShowGhostShard(!isFilled);
        }

        public override void InsertShard(Shard shardParam,bool animate = false)
        {
            base.InsertShard(shardParam,animate);

            // This subscription lets Refresh notice when the shard moves to another socket;
            // Refresh unsubscribes before removing, so the handler does not stay attached.
            shard.stateChanged += Refresh;

            // Set before Refresh because Refresh calls SetupModel, which reads and clears it.
            _animateOnNextInsert = animate;
            Refresh();

            ShowGhostShard(false);
            ShowShadow(true);
        }

        protected override void RemoveShard()
        {
            // The model is destroyed and the field cleared before the base removal, so SetupModel
            // builds a fresh model on the next insert.
            _shardModel.gameObject.Destroy();
            _shardModel = null;

            ShowGhostShard(true);
            ShowShadow(false);

            base.RemoveShard();
        }

        public void SetOverdrive(float overdriveValue)
        {
            if (_shardModel != null)
            {
                _shardModel.SetOverdrive(overdriveValue);
            }
        }

        public void ShakeShard(float time = 0f, float amount = 0f)
        {
            if (_shardModel != null)
            {
                _shardModel.Shake(time, amount);
            }
        }

        public void StopShakeShard()
        {
            if (_shardModel != null)
            {
                _shardModel.StopShake();
            }
        }

        protected override void Refresh()
        {
            // With no shard there is nothing to show or remove, and while suspendUpdates is set
            // refreshes are skipped entirely.
            if (shard == null || suspendUpdates)
                return;
            if (shard.evolveSocket != SOCKET)
            {
                shard.stateChanged -= Refresh;
                RemoveShard();
            }
            else
            {
                SetupModel();
            }
        }
        private void SetupModel()
        {
            if (shard == null)
                return;
            if (_shardModel == null)
            {
                // The model is created once per inserted shard; later refreshes only re-run
                // SetupModel on the existing one.
                GameObject model = NGUITools.AddChild(_shardHolder, _shardModelPrefab);
                _shardModel = model.GetComponent<ShardModel>();
                
                // The layer is copied from the holder so the model is drawn on the same layer as
                // the socket.
                model.SetLayerRecursively(_shardHolder.layer);
            }

            _shardModel.SetupModel(shard, ShardModel.BIGSOCKET_SIZE);

            if (_animateOnNextInsert)
            {
                _animateOnNextInsert = false;

                Sequence seq = DOTween.Sequence();

                // Drop-in example: the model starts at 1.8 times the socket size and shrinks to it
                // in 0.3 s with InCirc. Then 75 particles burst, and the tracker widget shakes for
                // 0.4 s with strength 8, vibrato 20 and randomness 90.
                Tweener tweener = _shardModel.transform.DOScale(ShardModel.BIGSOCKET_SIZE, 0.3f)
                                             .ChangeStartValue(ShardModel.BIGSOCKET_SIZE * 1.8f);

                tweener.SetEase(Ease.InCirc);

                seq.Append(tweener);

                seq.AppendCallback(()=> _explosionParticles.Emit(75));

                seq.Append(_modelTrackerWidget.transform.DOShakePosition(0.4f,8f,20,90,false));
                
                seq.Play();
            }

            // The model follows the tracker widget only when the inspector flag is on and a widget
            // is assigned.
            if (_trackShardToWidget && _modelTrackerWidget != null)
            {
                _shardModel.SetTrackerWidget(_modelTrackerWidget);
            }
        }

        protected override void ShowShadow(bool show)
        {
            base.ShowShadow(show);

            if (show)
            {
                // The tier indexes the inherited shadows table; shard is read only when showing,
                // so hiding works without a shard.
                var tier = shard.tier;
                _shardShadow.SelectSprite(shadows[tier]);
                _shardShadow.MakePixelPerfect();
            }
            _shardShadow.gameObject.SetActive(show);
        }

        private void ShowGhostShard(bool activate)
        {
            _ghostSprite.gameObject.SetActive(activate);
        }

        public void AnimateGhostShard(float offset)
        {
            // Example: with offset 0.5 the sequence waits 0.5 s, then punches the ghost's scale by
            // 0.1 over 0.5 s. The flash alpha punch is inserted at 0.6 s and lasts 0.2 s.
            var seq = DOTween.Sequence();
            seq.PrependInterval(offset);
            seq.Append(_ghostSprite.transform.DOPunchScale(Vector3.one*0.1f,0.5f,1,1f).SetEase(Ease.InQuart));
            seq.Insert(0.1f + offset,DOTween.Punch(()=>Vector3.one * _ghostSpriteFlash.alpha, a => _ghostSpriteFlash.alpha = a.x, Vector3.one, 0.2f,
                                    1, 1f));


        }
    }
}
