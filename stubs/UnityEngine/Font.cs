// Stand-in for the Unity engine's Font (UnityEngine): a font asset with its material; renders no glyphs.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}

		public Material material { get; set; }

		public int fontSize { get; set; }
	}
}
