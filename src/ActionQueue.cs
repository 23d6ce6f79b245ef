/*
 * Queues actions that each receive a completion callback and runs them either one at a time or all
 * at once. An optional callback fires once every action has signalled completion. The _running
 * flag blocks a second run while one is in progress, and Clear resets it.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;

public class ActionQueue
{
	private bool _running;

	private LinkedList<Action<Action>> actionQueue = new LinkedList<Action<Action>>();

	public ActionQueue()
	{
	}

	public void AddAction(Action<Action> action)
	{
		actionQueue.AddLast(action);
	}

	public void AddAllActionsFromQueue(ActionQueue queue)
	{
		// The source queue is only read, so it keeps its actions.
		foreach (Action<Action> action in queue.actionQueue)
		{
			AddAction(action);
		}
	}

	public void Clear()
	{
		actionQueue.Clear();
		_running = false;
	}

	public int Count { get { return actionQueue.Count; } }
	
	public void AddAndRunSequentially(Action<Action> action)
	{
		AddAction(action);
		RunSequentially();
	}

	//Callback is executed when all actions have completed
	public void RunSequentially(Action callback = null)
	{
		if (_running == false)
		{
			_running = true;

			LinkedListNode<Action<Action>> element = null;
			Action recursiveAction = null;
			// Each step removes the head before invoking it and passes itself as that action's
			// completion callback. The next action starts only when the previous one calls back,
			// and an empty queue ends the run.
			recursiveAction = () =>
			{
				element = actionQueue.First;
				if (element != null)
				{
					Action<Action> thisAction = element.Value;
					actionQueue.RemoveFirst();
					thisAction.SafeInvoke(recursiveAction);
				}
				else
				{
					_running = false;
					callback.SafeInvoke();
				}
			};
			recursiveAction(); //Start first action by invoking 'recursiveAction'
		}
	}
	
	//Callback is executed when all actions have completed
	public void RunParallel(Action callback = null)
	{
		if (_running == false)
		{
			_running = true;
			int size = actionQueue.Count;
			if (size > 0)
			{
				int index = 0;
				// Completions are counted against the size taken at the start. With three actions,
				// the third call raises index to 3 and ends the run.
				Action singleCallback = () =>
				{
					index++;
					if (index >= size)
					{
						_running = false;
						callback.SafeInvoke();
					}
				};
				
				foreach (Action<Action> action in actionQueue)
				{
					action.SafeInvoke(singleCallback);
				}
				actionQueue.Clear();
			}
			else
			{
				_running = false;
				callback.SafeInvoke();
			}
		}
	}
}
