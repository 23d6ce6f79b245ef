// Stand-in for the Unity engine's TextAsset (UnityEngine): a text or binary file loaded by Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private string m_Text;
		private byte[] m_Bytes;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? "";
		}

		internal TextAsset(byte[] bytes, string name)
		{
			m_Bytes = bytes;
			this.name = name;
		}

		public string text
		{
			get
			{
				if (m_Text == null)
				{
					int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
					m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
				}
				return m_Text;
			}
		}

		public byte[] bytes
		{
			get
			{
				if (m_Bytes == null)
				{
					m_Bytes = Encoding.UTF8.GetBytes(m_Text);
				}
				return m_Bytes;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
