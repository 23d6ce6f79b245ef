// Stand-in for the Unity engine's Font (UnityEngine): a font asset; renders no glyphs.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font()
		{
		}
	}
}
