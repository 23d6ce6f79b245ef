/*
 * Adds a serialized tribe field, defaulting to EnemyData.Tribe.Any, to InGameEntity.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

using Seltalio.data.strings;
using Seltalio.UI;

namespace Seltalio.data
{
	[Serializable]
	public class TribalEntity : InGameEntity
	{
		public EnemyData.Tribe tribe = EnemyData.Tribe.Any;
	}
}
