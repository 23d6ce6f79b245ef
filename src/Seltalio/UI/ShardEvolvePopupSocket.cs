using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A socket of the evolve confirmation popup. It only shows the shard it was given: the model
	/// is built when the popup comes to the front, hidden while the popup is covered and destroyed
	/// when it closes. During the XP animation the model can show a level other than the shard's.
	/// </summary>
	public class ShardEvolvePopupSocket : ShardSocket
	{
		[SerializeField]
		private GameObject _shardHolder;

		/// <summary>
		/// The main shard's socket shows a bigger model than the three feed sockets.
		/// </summary>
		[SerializeField]
		private bool _isMasterSocket;

		private ShardModel _shardModel;

		private Vector3 modelSize
		{
			get { return _isMasterSocket ? ShardModel.BIGSOCKET_SIZE : ShardModel.EVOLVE_SOCKET_SIZE; }
		}

		/// <summary>
		/// Builds the model for the inserted shard if there is none yet.
		/// </summary>
		public void SetupShardModel()
		{
			if (shard == null)
			{
				return;
			}

			if (_shardModel == null)
			{
				_shardModel = ShardModel.CreateShardModel(_shardHolder.transform, shard);
			}

			_shardModel.SetupModel(shard, modelSize);
		}

		public void ShowModel(bool show)
		{
			if (_shardModel != null)
			{
				_shardModel.gameObject.SetActive(show);
			}
		}

		public void DestroyShardModel()
		{
			if (_shardModel != null)
			{
				Destroy(_shardModel.gameObject);
				_shardModel = null;
			}
		}

		/// <summary>
		/// Shows the model as a shard of the same kind at the given level; the inserted shard is
		/// left unchanged.
		/// </summary>
		public void OverrideShardLevel(int level)
		{
			if (shard == null || _shardModel == null)
			{
				return;
			}

			_shardModel.SetupModel(new Shard(shard.kind, level), modelSize);
		}
	}
}
