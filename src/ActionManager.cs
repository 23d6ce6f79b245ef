using System.Collections.Generic;

/// <summary>
/// Actions that take over the hero's frame, run one after another: the first is started, and
/// while it runs (and is to be waited for) the hero's own movement waits.
/// </summary>
public class ActionManager
{
	private readonly LinkedList<BaseAction> _actions = new LinkedList<BaseAction>();
	private bool _firstStarted;

	/// <summary>
	/// True while an action holds the frame. Actions not waited for are started and let go at
	/// once; destroyed actions are dropped.
	/// </summary>
	public bool Update()
	{
		while (_actions.Count > 0)
		{
			BaseAction action = _actions.First.Value;
			if (action == null)
			{
				_actions.RemoveFirst();
				_firstStarted = false;
				continue;
			}
			if (!_firstStarted)
			{
				action.Run();
				_firstStarted = true;
			}
			if (action.ShouldWaitForCompletion() && !action.IsDone())
			{
				return true;
			}
			_actions.RemoveFirst();
			_firstStarted = false;
		}
		return false;
	}
}
