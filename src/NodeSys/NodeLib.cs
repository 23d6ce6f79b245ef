/*
 * Lists, as types, the node classes the system knows about.
 */
namespace NodeSys
{
	public class NodeLib
	{
		public static System.Type[] nodeTypes = new System.Type[]
		{
			typeof(NodePanel),
			typeof(NodeList),
			typeof(AnimNode),
			typeof(AnimSequence),
		};

		public NodeLib()
		{
		}
	}
}
