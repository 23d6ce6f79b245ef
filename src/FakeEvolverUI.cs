/*
 * Runs a mock shard-evolving screen. Clicking a socket opens a selector, clicking the selector
 * inserts or removes the shard for that socket, and the evolve button opens a confirmation popup
 * once all four sockets are filled. The selector state lives in _selection and selectorUp, and
 * both are written only by ActivateSelector. Listeners learn about inserts, removals, the popup
 * and the evolve confirmation through the three public actions.
 */
using System;

using Seltalio.Common.Extensions;

using UnityEngine;

public class FakeEvolverUI : MonoBehaviour
{
	/// <summary>
	/// Indexed by the integer value of ShardSelection: entries 0–2 are the feeds and 3 is the
	/// master. EvolveButtonClicked reads exactly these four.
	/// </summary>
	[SerializeField] private GameObject[] _shards;

	[SerializeField] private GameObject _selector;
	[SerializeField] private GameObject _popup;
	private bool selectorUp = false;

	/// <summary>
	/// The member order matters because the values double as _shards indices, from Feed1 = 0 to
	/// Master = 3, with None = 4.
	/// </summary>
	public enum ShardSelection
	{
		Feed1,
		Feed2,
		Feed3,
		Master,
		None
	}

	public Action<ShardSelection, bool> onShardSelected;
	public Action onShardEvolvingTriggered;
	public Action<bool> onPopupActivated;

	/// <summary>
	/// Local position of the selector when it opens for the master socket; feed sockets open it at
	/// the origin.
	/// </summary>
	Vector3 _selectorMasterPos = new Vector3(0, -180, 0);

	ShardSelection _selection = ShardSelection.None;


	private void Awake()
	{
		ActivateSelector(false);
		
		foreach (GameObject shard in _shards)
		{
			shard.SetActive(false);
		}
	}

	/// <summary>
	/// With the selector open for the master, a second click hides the master shard and leaves the
	/// selector open. If it is open for a feed, the click only closes it. If it is closed, the
	/// click opens it for the master.
	/// </summary>
	public void MasterSocketClicked()
	{
		if (selectorUp)
		{
			if (_selection == ShardSelection.Master)
			{
				_shards[(int)ShardSelection.Master].SetActive(false);
			} else
			{
				ActivateSelector(false);
			}
		} else
		{
			ActivateSelector(true, ShardSelection.Master);
		}

	}


	public void Feed1Clicked()
	{
		FeedClicked(ShardSelection.Feed1);
	}

	public void Feed2Clicked()
	{
		FeedClicked(ShardSelection.Feed2);
	}

	public void Feed3Clicked()
	{
		FeedClicked(ShardSelection.Feed3);
	}
	
	/// <summary>
	/// While the selector is open, a feed click hides that feed's shard without raising
	/// onShardSelected.
	/// </summary>
	private void FeedClicked(ShardSelection selection)
	{
		if (selectorUp)
		{
			_shards[(int)selection].SetActive(false);
		}
		else
		{
			ActivateSelector(true, selection);
		}
	}

	/// <summary>
	/// A removal leaves the selector open. An insert first resets "_Dissolve" to 1, then notifies
	/// listeners and closes the selector.
	/// </summary>
	public void SelectorClicked()
	{
		if (_shards[(int)_selection].activeSelf)
		{
			_shards[(int)_selection].SetActive(false);
			onShardSelected.SafeInvoke(_selection, false);
		} else
		{
			_shards[(int)_selection].SetActive(true);
			_shards[(int)_selection].GetComponent<Renderer>().material.SetFloat("_Dissolve", 1);
			onShardSelected.SafeInvoke(_selection, true);
			SelectorCloseClicked();
		}
	}

	public void SelectorCloseClicked()
	{
		ActivateSelector(false);
	}

	private void ActivateSelector(bool open, ShardSelection selection = ShardSelection.None)
	{
		// Closing passes the default None, so the selection is cleared every time the selector
		// closes.
		_selection = selection;
		_selector.SetActive(open);
		if (selection == ShardSelection.Master)
		{
			_selector.transform.localPosition = _selectorMasterPos;
		} else
		{
			_selector.transform.localPosition = Vector3.zero;
		}
		selectorUp = open;
	}


	/// <summary>
	/// With any shard inactive, evolve ends false and nothing happens, for example when Feed2 is
	/// missing.
	/// </summary>
	public void EvolveButtonClicked()
	{
		bool evolve = true;
		for (int i = 0; i < 4; i++)
		{
			evolve = (_shards[i].activeSelf ? evolve : false);
		}
		if (evolve && !_popup.activeSelf)
		{
			_popup.SetActive(true);
			onPopupActivated.SafeInvoke(true);
		}
		
	}

	public void PopupEvolveClicked()
	{
		_popup.SetActive(false);
		// The evolve event is raised before the popup-closed notice.
		onShardEvolvingTriggered.SafeInvoke();
		onPopupActivated.SafeInvoke(false);
	}

	public void PopupCloseClicked()
	{
		_popup.SetActive(false);
		onPopupActivated.SafeInvoke(false);
	}
}
