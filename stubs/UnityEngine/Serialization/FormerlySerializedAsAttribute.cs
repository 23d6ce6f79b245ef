// Stand-in for the Unity engine's FormerlySerializedAsAttribute (UnityEngine.Serialization): an old
// name of a field; Resources fills the field from a JSON key of either name.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		private readonly string m_oldName;

		public FormerlySerializedAsAttribute(string oldName)
		{
			m_oldName = oldName;
		}

		public string oldName
		{
			get { return m_oldName; }
		}
	}
}
