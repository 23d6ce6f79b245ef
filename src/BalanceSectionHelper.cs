/*
 * Binds a title and a minus/plus button pair to caller callbacks, and keeps a refresh callback
 * that Init runs once straight away and Refresh can run again later.
 */
using System;

using DG.Tweening;
using Seltalio.data;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using UnityEngine;

public class BalanceSectionHelper : MonoBehaviour {
	public UIEventTrigger minusTrigger;
	public UIEventTrigger plusTrigger;

	public UILabel title;
	public UILabel levelLabel;
	
	HorizontalLayout _layout;
	
	System.Action _refreshAction;

	public void Align()
	{
		// The HorizontalLayout lookup happens only on the first Align and is cached for later
		// calls.
		if (_layout == null) {
			_layout = GetComponent<HorizontalLayout>();
		}
		
		_layout.Align (false);
	}
	
	public void Init (string title, EventDelegate.Callback minus, EventDelegate.Callback plus, System.Action refresh)
	{
		this.title.text = title;
		
		// EventDelegate.Set replaces any handlers already on the trigger, so a second Init swaps
		// the callbacks rather than stacking them.
		EventDelegate.Set(minusTrigger.onClick, minus);
		
		EventDelegate.Set(plusTrigger.onClick, plus);
		
		_refreshAction = refresh;
		
		Refresh ();
	}
	
	public void Refresh()
	{
		_refreshAction.SafeInvoke();
	}
}
