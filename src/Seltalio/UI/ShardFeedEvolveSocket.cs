using DG.Tweening;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// One of the three feed sockets of the shard evolver. It shows a model of the shard placed in
	/// it and empties itself once that shard leaves the feed sockets (its evolve socket is cleared).
	/// An empty socket shows a ghost shard, and a lock while the evolver cannot take feed shards.
	/// </summary>
	public class ShardFeedEvolveSocket : ShardSocket
	{
		[SerializeField]
		private GameObject _shardHolder;

		[SerializeField]
		private UIWidget _modelTrackerWidget;

		[SerializeField]
		private UISprite _ghostSprite;

		[SerializeField]
		private UISprite _ghostSpriteFlash;

		[SerializeField]
		private UISprite _shardShadow;

		[SerializeField]
		private GameObject _lock;

		private ShardModel _shardModel;
		// Set only once asked for, so a new model otherwise keeps its material's own values.
		private float? _alpha;
		private float? _dissolve;

		public UIWidget tutorialMessageTarget
		{
			get { return _modelTrackerWidget; }
		}

		protected override void Start()
		{
			base.Start();
			ShowGhostShard(!isFilled);
		}

		public override void InsertShard(Shard shardParam, bool animate = false)
		{
			if (shard != null && shard != shardParam)
			{
				shard.stateChanged -= Refresh;
			}

			base.InsertShard(shardParam, animate);

			shard.stateChanged -= Refresh;
			shard.stateChanged += Refresh;

			Refresh();
		}

		public void ShowLock(bool locked)
		{
			_lock.SetActive(locked);
		}

		/// <summary>
		/// Fades the socket's model and sprites; the value is kept for a model built later.
		/// </summary>
		public void SetAlpha(float alpha)
		{
			_alpha = alpha;

			if (_shardModel != null)
			{
				_shardModel.SetAlpha(alpha);
			}
			_ghostSprite.alpha = alpha;
			_shardShadow.alpha = alpha;
		}

		/// <summary>
		/// Drives the model's dissolve shader value while the evolver consumes the feed shards.
		/// </summary>
		public void SetDissolve(float dissolve)
		{
			_dissolve = dissolve;

			if (_shardModel != null)
			{
				_shardModel.SetDissolve(dissolve);
			}
		}

		/// <summary>
		/// Pulses the ghost shard of an empty socket after the offset in seconds.
		/// </summary>
		public void AnimateGhostShard(float offset)
		{
			var sequence = DOTween.Sequence();
			sequence.PrependInterval(offset);
			sequence.Append(_ghostSprite.transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 1, 1f).SetEase(Ease.InQuart));
			sequence.Insert(0.1f + offset, DOTween.Punch(() => Vector3.one * _ghostSpriteFlash.alpha, a => _ghostSpriteFlash.alpha = a.x, Vector3.one, 0.2f, 1, 1f));
		}

		protected override void Refresh()
		{
			if (shard == null || suspendUpdates)
			{
				return;
			}

			// Feed shards never move between sockets: a shard whose evolve socket is no longer a
			// feed socket has been released.
			if (shard.evolveSocket == Shard.EvolveSocket.None || shard.evolveSocket == Shard.EvolveSocket.Master)
			{
				shard.stateChanged -= Refresh;
				RemoveShard();
			}
			else
			{
				SetupModel();
			}
		}

		protected override void RemoveShard()
		{
			if (_shardModel != null)
			{
				Destroy(_shardModel.gameObject);
				_shardModel = null;
			}

			ShowGhostShard(true);
			ShowShadow(false);

			base.RemoveShard();
		}

		protected override void ShowShadow(bool show)
		{
			if (show && shard != null)
			{
				Sprites.SelectSprite(_shardShadow, shadows[Mathf.Clamp(shard.tier, 0, shadows.Length - 1)]);
				_shardShadow.MakePixelPerfect();
			}
			_shardShadow.gameObject.SetActive(show && shard != null);
		}

		private void SetupModel()
		{
			if (_shardModel == null)
			{
				_shardModel = ShardModel.CreateShardModel(_shardHolder.transform, shard);
			}

			_shardModel.SetupModel(shard, ShardModel.EVOLVE_SOCKET_SIZE);
			if (_alpha.HasValue)
			{
				_shardModel.SetAlpha(_alpha.Value);
			}
			if (_dissolve.HasValue)
			{
				_shardModel.SetDissolve(_dissolve.Value);
			}

			if (_modelTrackerWidget != null)
			{
				_shardModel.SetTrackerWidget(_modelTrackerWidget);
			}

			ShowGhostShard(false);
			ShowShadow(true);
		}

		private void ShowGhostShard(bool show)
		{
			_ghostSprite.gameObject.SetActive(show);
		}
	}
}
