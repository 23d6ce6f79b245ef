/*
 * Keeps a last-in-first-out stack of ActionState objects. Pushing a state whose CancelAll()
 * returns true empties the stack first, so that state becomes the only entry. Pop and Peek return
 * null instead of throwing when the stack is empty.
 */
using UnityEngine;
using System.Collections;

public class ActionStateController
{
    private System.Collections.Stack _InternalStack = new System.Collections.Stack();

    public ActionStateController()
	{
    }

    public void Push(ActionState aActionState)
    {
        if (aActionState.CancelAll())
        {
            Clear();
        }
        _InternalStack.Push(aActionState);
    }

    public ActionState Pop()
    {
        if (_InternalStack.Count > 0)
        {
            return (ActionState)_InternalStack.Pop();
        }
        return null;
    }

    public  ActionState Peek()
	{
		if (_InternalStack.Count > 0)
		{
			return (ActionState)_InternalStack.Peek();
		}
		return null;
	}

    public void Clear()
    {
        _InternalStack.Clear();
    }
	/// <summary>
	/// The array is ordered top first, because Stack.ToArray returns items in pop order.
	/// </summary>
	public object[] GetList()
	{
		return _InternalStack.ToArray();
	}
}
