// Stand-in for the Unity engine's GradientAlphaKey (UnityEngine): an alpha at a time 0..1 of a Gradient.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
	[Serializable]
	[JsonObject(MemberSerialization.Fields)]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}
}
