// Stand-in for the Unity engine's LineRenderer (UnityEngine): holds its points and widths, draws nothing.
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[0];

		public LineRenderer()
		{
			useWorldSpace = true;
			startWidth = 1f;
			endWidth = 1f;
		}

		public bool useWorldSpace { get; set; }

		public float startWidth { get; set; }

		public float endWidth { get; set; }

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetVertexCount(int count)
		{
			positionCount = count;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			m_Positions[index] = position;
		}
	}
}
