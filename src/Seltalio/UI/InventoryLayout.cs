/*
 * Shows each of four inventory sections only when its feature is both unlocked and used, then
 * spreads the visible ones evenly across the container widget's width, centred on this object.
 * IsFullyUnlocked decides whether a right margin is reserved and whether spacing is capped.
 */
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using UnityEngine;


namespace Seltalio.UI {

public class InventoryLayout : MonoBehaviour {
	private const float SIDE_MARGIN = 120;
	private const float RIGHT_MARGIN = 40;
	private const float PARTIAL_UNLOCK_MAX_SPACING = 150;

	[SerializeField]
	private UIWidget _containerWidget;

	[SerializeField]
	private GameObject _titaniteSection;

	[SerializeField]
	private GameObject _blackIronSection;

	[SerializeField]
	private GameObject _dragonScaleSection;

	[SerializeField]
	private GameObject _hardCurrencySection;

	[ContextMenu("Align")]
	public void Align() {
		_titaniteSection.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e") && FeatureUnlockSystem.IsGameFeatureUsed("3d8a8641-a690-4df7-9ae6-7001c24da99e"));
		_blackIronSection.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65") && FeatureUnlockSystem.IsGameFeatureUsed("e62bd555-e04a-4c75-aa10-15d72acedb65"));
		_dragonScaleSection.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f") && FeatureUnlockSystem.IsGameFeatureUsed("18322eac-2e50-4e27-a1a8-a92090bafb4f"));
		_hardCurrencySection.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("36cceeb7-b199-44d8-88a2-369d71ae8118") && FeatureUnlockSystem.IsGameFeatureUsed("36cceeb7-b199-44d8-88a2-369d71ae8118"));

		// Iterating backwards lets RemoveAt drop hidden sections without skipping entries;
		// survivors keep this list's left-to-right order.
		var layoutObjects = new List<GameObject> { _titaniteSection, _blackIronSection, _dragonScaleSection, _hardCurrencySection };
		for (int i = layoutObjects.Count - 1; i >= 0; i--) {
			if (!layoutObjects[i].activeSelf) {
				layoutObjects.RemoveAt(i);
			}
		}
		
		// The margin is reserved only when all four sections are shown.
		float sizeRightMargin = IsFullyUnlocked() ? RIGHT_MARGIN : 0;

		int spacing;
		if (layoutObjects.Count > 1) {
			// With width 600 and four sections: (600 - 120 - 40) / 3 ≈ 146.67, rounded to 147.
			spacing = Mathf.RoundToInt((_containerWidget.width - SIDE_MARGIN - sizeRightMargin) / (layoutObjects.Count - 1));

			if (!IsFullyUnlocked()) {
				// With three sections, (600 - 120) / 2 = 240 is capped to 150; a negative result
				// from a narrow container becomes 0.
				spacing = Mathf.RoundToInt(Mathf.Clamp(spacing, 0, PARTIAL_UNLOCK_MAX_SPACING));
			}
		} else {
			// A single section, or none, sits at x 0.
			spacing = 0;
		}

		for (int i = 0; i < layoutObjects.Count; i++) {
			// Offsets are symmetric about zero: four sections at 147 land at -220.5, -73.5, 73.5
			// and 220.5.
			layoutObjects[i].transform.SetLocalPosX((i - (layoutObjects.Count - 1) / 2f) * spacing);
		}
		
		// Shifts the row left by half the reserved margin, -20 when fully unlocked.
		transform.SetLocalPosX(-sizeRightMargin / 2);
	}
	
	private bool IsFullyUnlocked() {
		return FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e") && FeatureUnlockSystem.IsGameFeatureUsed("3d8a8641-a690-4df7-9ae6-7001c24da99e")
			&& FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f") && FeatureUnlockSystem.IsGameFeatureUsed("18322eac-2e50-4e27-a1a8-a92090bafb4f")
			&& FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65") && FeatureUnlockSystem.IsGameFeatureUsed("e62bd555-e04a-4c75-aa10-15d72acedb65")
			&& FeatureUnlockSystem.IsGameFeatureUnlocked("36cceeb7-b199-44d8-88a2-369d71ae8118") && FeatureUnlockSystem.IsGameFeatureUsed("36cceeb7-b199-44d8-88a2-369d71ae8118");
	}
}
}
