/*
 * Exposes a caller-supplied List<T> through the ListAdapter interface. The constructor keeps a
 * reference to the caller's list, so every read and change made through the adapter acts on that
 * same list, and changes made elsewhere show up here.
 */
using System.Collections.Generic;

public class ArrayAdapter<T> : ListAdapter
{
	protected List<T> _dataList;

	public ArrayAdapter(List<T> list)
	{
		_dataList = list;
	}

	public List<T> GetData()
	{
		return _dataList;
	}

	public virtual T GetItem(int index)
	{
		return _dataList [index];
	}

	public override object GetItemObject(int dataIndex)
	{
		return GetItem(dataIndex);
	}

	public virtual void AddItem(T element)
	{
		_dataList.Add (element);
	}
	
	public virtual void RemoveItem(T element)
	{
		// The count check only skips empty lists. On a non-empty list, Remove quietly does nothing
		// when the element is absent.
		if (_dataList.Count > 0) 
		{
			_dataList.Remove (element);
		}
	}

	public virtual void RemoveItemAt (int index)
	{
		// On a non-empty list, an index outside 0..Count-1 still throws from RemoveAt.
		if (_dataList.Count > 0) 
		{
			_dataList.RemoveAt (index);			
		}
	}

	public virtual void Clear()
	{
		_dataList.Clear ();
	}

	public virtual void Insert(int index, T element)
	{
		_dataList.Insert (index, element);
	}

	public virtual void AddMany(IEnumerable<T> list)
	{
		_dataList.AddRange (list);
	}

	public override int GetCount ()
	{
		return _dataList.Count;
	}
}
