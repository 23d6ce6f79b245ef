namespace Seltalio
{
	public static class SeltalioRoot
	{
		/// <summary>
		/// Engine layers with a fixed use in the celebration popups: CelebrationItem is drawn by
		/// the UI's loot camera (3D models shown as rewards, as the shard ore on layer 30),
		/// LootUI by the top 2D UI camera.
		/// </summary>
		public enum Layers
		{
			CelebrationItem = 30,
			LootUI = 31
		}
	}
}
