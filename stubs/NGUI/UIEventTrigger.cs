// Stand-in for NGUI's UIEventTrigger: EventDelegate lists run when the object receives UI events
// (see UICamera.Notify / UICamera.Simulate*). UIEventTrigger.current is the trigger running.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();

	public void OnPress(bool pressed)
	{
		Run(pressed ? onPress : onRelease);
	}

	public void OnSelect(bool selected)
	{
		Run(selected ? onSelect : onDeselect);
	}

	public void OnClick()
	{
		Run(onClick);
	}

	public void OnDragStart()
	{
		Run(onDragStart);
	}

	public void OnDragEnd()
	{
		Run(onDragEnd);
	}

	public void OnDrag(Vector2 delta)
	{
		Run(onDrag);
	}

	private void Run(List<EventDelegate> list)
	{
		if (current != null || !enabled)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			// Cleared even when a delegate throws; NGUI clears it only after a normal return.
			current = null;
		}
	}
}
