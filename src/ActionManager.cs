/// <summary>
/// Actions that take over the hero's frame, so that the hero's own movement waits; nothing in the
/// game queues one.
/// </summary>
public class ActionManager
{
	/// <summary>
	/// True while an action holds the frame.
	/// </summary>
	public bool Update()
	{
		return false;
	}
}
