// Stand-in for the Unity engine's GradientColorKey (UnityEngine): a colour at a time 0..1 of a Gradient.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
	[Serializable]
	[JsonObject(MemberSerialization.Fields)]
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time)
		{
			color = col;
			this.time = time;
		}
	}
}
