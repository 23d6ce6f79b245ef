// Stand-in for the Unity engine's MaterialPropertyBlock (UnityEngine): named values that one renderer draws its
// shared materials with; it draws nothing and holds what is set.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MaterialPropertyBlock
	{
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public void SetMatrix(string name, Matrix4x4 value)
		{
			m_Values[name] = value;
		}

		public Matrix4x4 GetMatrix(string name)
		{
			object v;
			return m_Values.TryGetValue(name, out v) && v is Matrix4x4 ? (Matrix4x4)v : Matrix4x4.identity;
		}

		internal void CopyFrom(MaterialPropertyBlock other)
		{
			m_Values.Clear();
			foreach (KeyValuePair<string, object> pair in other.m_Values)
			{
				m_Values[pair.Key] = pair.Value;
			}
		}
	}
}
