using UnityEngine;

namespace Seltalio.Shards
{
	/// <summary>
	/// A tappable part of a shard stone. A tap while the stone is clickable breaks it and releases
	/// the shard its controller made.
	/// </summary>
	public class ShardOre : MonoBehaviour
	{
		private ShardOreController _oreController;

		public void SetOreController(ShardOreController oreController)
		{
			_oreController = oreController;
		}

		void OnClick()
		{
			if (_oreController == null || !_oreController.shardOreClickable)
			{
				return;
			}

			_oreController.shardOreClickable = false;
			_oreController.Shake();
			_oreController.ShardClicked();
			_oreController.ShardRevealed();
		}
	}
}
