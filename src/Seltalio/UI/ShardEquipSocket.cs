using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// One of the hero's three equipment sockets on the player screen. It shows a model of the shard
	/// equipped in it and empties itself when that shard is unequipped.
	/// </summary>
	public class ShardEquipSocket : ShardSocket
	{
		[SerializeField]
		private GameObject _shardHolder;

		[SerializeField]
		private UISprite _shardShadow;

		[SerializeField]
		private GameObject _emptySocket;

		/// <summary>
		/// Hint shown on the socket until the player has tapped it.
		/// </summary>
		[SerializeField]
		private GameObject _tutorialHint;

		private ShardModel _shardModel;
		private bool _animateOnNextInsert;

		public override void InsertShard(Shard shardParam, bool animate = false)
		{
			if (shard != null && shard != shardParam)
			{
				shard.stateChanged -= Refresh;
			}

			base.InsertShard(shardParam, animate);

			// Removed again in Refresh once the shard is unequipped; -= first keeps a reinserted
			// shard from subscribing twice.
			shard.stateChanged -= Refresh;
			shard.stateChanged += Refresh;

			_animateOnNextInsert = animate;
			Refresh();
		}

		public void ClearTutorialMessage()
		{
			if (_tutorialHint != null)
			{
				_tutorialHint.SetActive(false);
			}
		}

		protected override void Refresh()
		{
			if (shard == null || suspendUpdates)
			{
				return;
			}

			if (!shard.equippedInSocket)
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

			ShowShadow(false);
			ShowEmpty(true);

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

			_shardModel.SetupModel(shard, ShardModel.SOCKET_SIZE);

			// A newly equipped shard drops into the socket from 1.5 times its size.
			if (_animateOnNextInsert)
			{
				_animateOnNextInsert = false;
				TweenScale drop = TweenScale.Begin(_shardModel.gameObject, 0.3f, ShardModel.SOCKET_SIZE);
				drop.from = ShardModel.SOCKET_SIZE * 1.5f;
				drop.method = UITweener.Method.EaseIn;
			}

			ShowShadow(true);
			ShowEmpty(false);
		}

		private void ShowEmpty(bool show)
		{
			_emptySocket.SetActive(show);
		}
	}
}
