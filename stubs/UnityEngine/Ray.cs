// Stand-in for the Unity engine's Ray (UnityEngine): an origin and a direction kept at unit length.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get => m_Origin;
			set => m_Origin = value;
		}

		public Vector3 direction
		{
			get => m_Direction;
			set => m_Direction = value.normalized;
		}

		public override string ToString() => "Origin: " + m_Origin.ToString() + ", Dir: " + m_Direction.ToString();
	}
}
