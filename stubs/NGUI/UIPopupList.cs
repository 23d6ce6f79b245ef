// Stand-in for NGUI's UIPopupList: a drop-down choice of strings. Holds the items (with optional
// data) and the chosen value; choosing a different value runs onChange with UIPopupList.current
// set. No list is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public UILabel textLabel;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mSelectedItem;

	private bool mOpen;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			if (textLabel != null)
			{
				textLabel.text = value;
			}
			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}

	public void Clear()
	{
		items.Clear();
		itemData.Clear();
	}

	public void Show()
	{
		mOpen = true;
	}

	public void Close()
	{
		mOpen = false;
	}

	/// <summary>Chooses the item at the index, as a tap on the open list would (for hosts/tests).</summary>
	public void Select(int index)
	{
		if (index >= 0 && index < items.Count)
		{
			value = items[index];
		}
		Close();
	}

	protected void OnClick()
	{
		if (mOpen)
		{
			Close();
		}
		else
		{
			Show();
		}
	}
}
