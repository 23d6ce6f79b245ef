using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Seltalio.data
{
	[Serializable]
	public class ShardInfo
	{
		/// <summary>
		/// Effect value is start + (level * increase) ^ exponent.
		/// </summary>
		public float start;
		public float increase;
		public float exponent;
		/// <summary>  Primary lighter color code for UI of the shard </summary>
		[UsedImplicitly]
		public Color color = Color.magenta;
        /// <summary>  Secondary darker color code for UI of the shard </summary>
        [UsedImplicitly]
        public Color secondaryColor = Color.magenta;

        /// <summary>
        /// Copies only the stat curve; both colors are left as they are.
        /// </summary>
        public void SyncStats(ShardInfo info)
		{
			start = info.start;
			increase = info.increase;
			exponent = info.exponent;
		}
	}
}
