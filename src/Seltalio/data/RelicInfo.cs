using System;

namespace Seltalio.data
{
	/// <summary>
	/// Gold given for returning a relic in one chapter: relicValue for a piece, skullValue for the
	/// skull that completes a skeleton.
	/// </summary>
	[Serializable]
	public class RelicInfo
	{
		public int relicValue;
		public int skullValue;
	}
}
