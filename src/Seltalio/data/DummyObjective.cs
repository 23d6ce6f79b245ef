/*
 * Placeholder objective with a fixed Anywhere zone and region as its location and with loot that
 * is not queued.
 */
using System;
using Seltalio.data;

namespace Seltalio.data
{
	[Serializable]
	public class DummyObjective : QuestObjectiveAbs
	{
		private Location _location = new Location(Zone.ZoneId.Anywhere, Zone.RegionId.Anywhere);

		[NonSerialized]
		private Location _dummyLocation;

		public override Location location
		{
			get { return _location; }
		}

		public override bool queuedLoot
		{
			get { return false; }
		}
	}
}
