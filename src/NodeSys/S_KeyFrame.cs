using System;

namespace NodeSys
{
	/// <summary>
	/// A key of an animation curve in a form the binary formatter can store.
	/// </summary>
	[Serializable]
	public struct S_KeyFrame
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;
		public int tangentMode;
	}
}
