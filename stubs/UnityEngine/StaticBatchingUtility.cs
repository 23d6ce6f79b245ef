// Stand-in for the Unity engine's StaticBatchingUtility (UnityEngine): nothing is batched, but the MeshRenderers
// under the root are marked as part of a static batch, as the engine reports them afterwards.
namespace UnityEngine
{
	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot)
		{
			if (staticBatchRoot == null)
			{
				return;
			}
			foreach (MeshRenderer r in staticBatchRoot.GetComponentsInChildren<MeshRenderer>())
			{
				r.isPartOfStaticBatch = true;
			}
		}
	}
}
