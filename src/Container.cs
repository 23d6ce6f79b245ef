using System;
using UnityEngine;

/// <summary>
/// One row (or column) of a ScrollView: an instance of the item prefab plus the data index it shows
/// and its measured size. The adapter builds it from the prefab and refills it when it is
/// recycled; the scroll view places it.
/// </summary>
public class Container
{
	public readonly GameObject model;
	public readonly Transform modelTransform;

	/// <summary>
	/// Free slot for the adapter, usually the item's helper component.
	/// </summary>
	public object tag;

	/// <summary>
	/// The data index the container currently shows.
	/// </summary>
	public int dataIndex = -1;

	public float width;
	public float height;

	/// <summary>
	/// Offset of the item's leading edge from the start of the list, in the same units as the
	/// panel's clip offset: left is used by horizontal lists, top by vertical ones.
	/// </summary>
	public float left;
	public float top;

	/// <summary>
	/// Run each time the scroll view places the container for an item.
	/// </summary>
	public Action onPositionContainer;

	/// <summary>
	/// Run when the container leaves the view and is kept for reuse.
	/// </summary>
	public Action onRecycleContainer;

	public Container(GameObject prefab)
	{
		model = UnityEngine.Object.Instantiate(prefab);
		modelTransform = model.transform;
	}

	/// <summary>
	/// Sets width and height from the bounds of the model's widgets.
	/// </summary>
	public virtual void Measure(bool includeInactive = true)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(modelTransform, includeInactive);
		width = bounds.size.x;
		height = bounds.size.y;
	}
}
