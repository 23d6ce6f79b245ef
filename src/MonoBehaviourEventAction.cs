using Seltalio.data;

/// <summary>
/// Quest event actions that switch spawned behaviours on in the world. A rift objective enables
/// rift spawns for its Close action (Clear objectives open rifts inside a dungeon instead).
/// </summary>
public static class MonoBehaviourEventAction
{
	public const RiftQuestEventArgs.RiftQuestEventAction Enabled = RiftQuestEventArgs.RiftQuestEventAction.Close;
}
