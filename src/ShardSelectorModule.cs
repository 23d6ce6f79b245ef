/*
 * Hosts a horizontal scroll view of shard entries inside a panel with pointer spikes. Init places
 * up to four spikes from a payload in which int.MinValue means "leave as it is". ActivateSpike
 * shows exactly one spike. SetAdapter refreshes the panel anchors, loads the content and centres
 * it when it is narrower than the clip area. RefreshContent restores the scroll position after the
 * content changes. CloseClicked forwards to whatever action SetCloseAction stored.
 */
using System.Collections.Generic;
using System;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;
using Seltalio;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.UI;


public class ShardSelectorModule : UIModule
{
	/// <summary>
	/// Any field left at int.MinValue leaves the matching spike where it is.
	/// </summary>
	public class ShardSelectorPayload
	{
		public int spikeBottomLeftX = int.MinValue;
		public int spikeBottomCenterX = int.MinValue;
		public int spikeBottomRightX = int.MinValue;
		public int spikeTopX = int.MinValue;
	}

	[SerializeField] ScrollView _scrollView;
	[SerializeField] private List<GameObject> _spikeList = new List<GameObject>();
	
	public enum SpikeType
	{
		BottomLeft,
		BottomCenter,
		BottomRight,
		Top
	}

	private System.Action _onCloseClicked;
	private ListAdapter _cachedAdapter;
	
	public override void Init(object preparePayload = null)
	{
		base.Init(preparePayload);
		
		// Any other payload, including null, leaves all spikes untouched.
		if(preparePayload is ShardSelectorPayload)
		{
			ShardSelectorPayload spikePayload = (ShardSelectorPayload) preparePayload;
			SetSpike(0, spikePayload.spikeBottomLeftX);
			SetSpike(1, spikePayload.spikeBottomCenterX);
			SetSpike(2, spikePayload.spikeBottomRightX);
			SetSpike(3, spikePayload.spikeTopX);
		}
	
	}
	
	public void SetCloseAction(System.Action onClose)
	{
		_onCloseClicked = onClose;
	}
	
	public void CloseClicked()
	{
		_onCloseClicked.SafeInvoke();
	}

	private void SetSpike(int index, int xPos)
	{
		// int.MinValue is the "not set" marker; index must be within _spikeList.
		if(xPos == int.MinValue)
			return;
		
		Vector3 spikePos = _spikeList[index].transform.localPosition;
		spikePos.x = xPos;
		_spikeList[index].transform.localPosition = spikePos;
	}

	public void SetAdapter([NotNull] ListAdapter adapter)
	{
		// Anchors are refreshed first so the clip region that EnsureCenter reads matches the
		// current layout.
		UpdateAnchor();

		_cachedAdapter = adapter;
		_scrollView.SetAdapter(_cachedAdapter);
		
		EnsureCenter();
	}

	/// <summary>
	/// Centres content narrower than the clip area: content 600 wide in a 1000 clip is offset by
	/// 200.
	/// </summary>
	private void EnsureCenter()
	{
		float width = _scrollView.scrollViewWidth;
		float clipWidth = _scrollView.rootPanel.baseClipRegion.z;
		if (width < clipWidth)
		{
			_scrollView.SetSelectionFromTop(0, (clipWidth - width) / 2f);
		}
	}
    
	/// <summary>
	/// Puts the first visible container back at the same offset from the clip edge.
	/// </summary>
	public void RefreshContent ()
	{
		// Keep selection
		Container old = _scrollView.GetFirstVisibleContainerOnScreen();
		if(old != null)
		{
            int oldIndex = old.dataIndex;
			float distFromTop = old.left - _scrollView.rootPanel.clipOffset.x; 
			if(_cachedAdapter != null)
				_scrollView.SetSelectionFromTop(oldIndex, distFromTop);
		}
	}

	public void SetSelection(int index)
	{
		_scrollView.SetSelection(index);
	}

    private void UpdateAnchor()
    {
        _scrollView.rootPanel.ResetAndUpdateAnchors();
    }

	
	public void ActivateSpike(SpikeType spike)
	{
		// The enum's order must match the order of _spikeList: BottomLeft is index 0 and Top is
		// index 3. A value with no matching spike hides them all.
		int index = (int) spike;
		for (int i = 0; i < _spikeList.Count; i++)
		{
			_spikeList[i].SetActive(index == i);
		}
	}

	public class SpaceAdapter : ArrayAdapter<float>
	{
		public SpaceAdapter (List<float> list) : base(list)
		{
		}
	}
	
}
