using System;

/// <summary>
/// Feeds a ScrollView: the number of items, which prefab kind each item needs, and a container
/// bound to an item's data. NotifyDataSetChanged makes the list rebind and lay out again.
/// </summary>
public abstract class ListAdapter
{
	/// <summary>
	/// Raised by NotifyDataSetChanged; the scroll view showing this adapter listens.
	/// </summary>
	public event Action onDataSetChanged;

	public abstract int GetCount();

	/// <summary>
	/// Returns a container showing the item at dataIndex. recycledContainer is null or a container
	/// of the same model type no longer in view, to be refilled; a new one is built from the
	/// item's prefab otherwise. isMeasurePass marks a call made only to measure the item.
	/// An adapter without prefabs hands back what it was given, so its items take no room.
	/// </summary>
	public virtual Container GetContainer(Container recycledContainer, int dataIndex, bool isMeasurePass = false)
	{
		return recycledContainer;
	}

	/// <summary>
	/// The item at dataIndex: a container keeps the item it shows across a data-set change.
	/// </summary>
	public abstract object GetItemObject(int dataIndex);

	/// <summary>
	/// Items of different model types never share a recycled container.
	/// </summary>
	public virtual int GetModelType(int dataIndex)
	{
		return 0;
	}

	public void NotifyDataSetChanged()
	{
		if (onDataSetChanged != null)
		{
			onDataSetChanged();
		}
	}
}
