// Stand-in for the Unity engine's Rect (UnityEngine): an axis-aligned 2D rectangle given by its
// x/y corner and width/height, with the min/max edges, centre and containment tests.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public struct Rect : IEquatable<Rect>
	{
		[JsonProperty("x")]
		private float m_XMin;
		[JsonProperty("y")]
		private float m_YMin;
		[JsonProperty("width")]
		private float m_Width;
		[JsonProperty("height")]
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
		{
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public float x
		{
			get => m_XMin;
			set => m_XMin = value;
		}

		public float y
		{
			get => m_YMin;
			set => m_YMin = value;
		}

		public float width
		{
			get => m_Width;
			set => m_Width = value;
		}

		public float height
		{
			get => m_Height;
			set => m_Height = value;
		}

		public Vector2 center
		{
			get => new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f);
			set
			{
				m_XMin = value.x - m_Width / 2f;
				m_YMin = value.y - m_Height / 2f;
			}
		}

		// Setting an edge moves that edge only; the opposite edge stays put.
		public float xMin
		{
			get => m_XMin;
			set
			{
				float oldXMax = xMax;
				m_XMin = value;
				m_Width = oldXMax - m_XMin;
			}
		}

		public float yMin
		{
			get => m_YMin;
			set
			{
				float oldYMax = yMax;
				m_YMin = value;
				m_Height = oldYMax - m_YMin;
			}
		}

		public float xMax
		{
			get => m_Width + m_XMin;
			set => m_Width = value - m_XMin;
		}

		public float yMax
		{
			get => m_Height + m_YMin;
			set => m_Height = value - m_YMin;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height;
		}

		public static bool operator !=(Rect lhs, Rect rhs) => !(lhs == rhs);

		/// <summary>
		/// Equals uses == here, so a rect holding NaN is not equal to itself; Unity's Equals
		/// compares with float.Equals, which counts NaN as equal.
		/// </summary>
		public bool Equals(Rect other) => this == other;
		public override bool Equals(object other) => other is Rect r && Equals(r);
		public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
		}
	}
}
