/*
 * Holds one debug list row's sprite and label and passes the open-button click on to the
 * onOpenClick callback.
 */
using System;

using UnityEngine;

using Seltalio.Common.Extensions;

public class DebugListItemController : MonoBehaviour
{
	[SerializeField] public UISprite _backgroundSprite;
	[SerializeField] public UILabel displayNameLabel;
	[SerializeField] public Action onOpenClick;

	public void OpenButtonClick()
	{
		onOpenClick.SafeInvoke();
	}
}
