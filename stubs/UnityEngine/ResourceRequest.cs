// Stand-in for the Unity engine's ResourceRequest (UnityEngine): Resources.LoadAsync's operation; the
// asset is there once isDone (the frame after the request).
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}
}
