/*
 * Relays drag-and-drop and click notifications from UI items to whoever subscribes to the matching
 * event. Each public method raises its event with its arguments unchanged, and does nothing when
 * no handler is attached.
 */
using System;
using System.Runtime.CompilerServices;

using UnityEngine;

public class DragDropModuleHelper : MonoBehaviour
{
	public event Action<GameObject, bool>                                       onItemHover;
	public event Action<GameObject, GameObject, GameObject>                     onPopulateSurfaceWithItem;
	public event Action<int>                                                    onClearSlot;
	public event Action<GameObject>                                             onItemClick;

	public void OnItemHover(GameObject sender, bool enter)
	{
		// The delegate is copied into a local first so the null check and the call use the same
		// delegate even if a handler unsubscribes in between.
		var handler = onItemHover;
		if (handler != null) handler(sender, enter);
	}

	public void PopulateSurfaceWithItem(GameObject populatedSurface, GameObject draggedItem, GameObject containerOfDraggedItem)
	{
		var handler = onPopulateSurfaceWithItem;
		if (handler != null) handler(populatedSurface, draggedItem, containerOfDraggedItem);
	}

	public void ClearSlot(int slotIndex)
	{
		var handler = onClearSlot;
		if (handler != null) handler(slotIndex);
	}

	public void OnItemClick(GameObject sender)
	{
		var handler = onItemClick;
		if (handler != null) handler(sender);
	}
}
