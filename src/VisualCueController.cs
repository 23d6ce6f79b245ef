/*
 * Puts this object and all its children on layer 19 when the device settings enable image effects,
 * otherwise on layer 0.
 */
using UnityEngine;
using Seltalio.Common.Extensions;

public class VisualCueController : MonoBehaviour
{
	[SerializeField]
	private UIPanel _uiPanel;

	public UIWidget visualCueWidget;

	public UIPanel uiPanel
	{
		get { return _uiPanel; }
	}

	private void Awake()
	{
		if (MobileDeviceManager.CurrentSettings.useImageEffects)
			GameObjectExtensions.SetLayerRecursively(gameObject, 19);
		else
			GameObjectExtensions.SetLayerRecursively(gameObject, 0);
	}

} //VisualCueController
