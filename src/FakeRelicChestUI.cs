/*
 * Spawns a relic chest prefab and resets it in a loop. Once the chest reports that its fall
 * animation is done, a left mouse release destroys it and spawns a fresh one. Events from the
 * chest drive the labels: a fresh chest shows the chest title and tap hint, and a revealed relic
 * swaps the title and hides the hint.
 */
using Seltalio.Common.Extensions;
using Seltalio.data;

using UnityEngine;

public class FakeRelicChestUI : MonoBehaviour
{
	public GameObject relicChestPrefab;

	private ChestTriggerUI _chestUI;

	private bool _animCompleted = false;

	[SerializeField] private UILabel _title;
	[SerializeField] private UILabel _tapToOpen;

	private void Start()
	{
		LoadChest();
	}

	private void Update()
	{
		if (Input.GetMouseButtonUp(0) && _animCompleted)
		{
			Reset();
			LoadChest();
		}
	}

	private void LoadChest()
	{
		GameObject chest = Instantiate (relicChestPrefab);
		
		chest.SetLayerRecursively (30);
		
		_chestUI = chest.GetComponent<ChestTriggerUI>();
		_chestUI.chestFallAnimationCompleted += ChestFallAnimationCompleted;
		_chestUI.relicRevealed += ShowTitles;

		_title.text = "Relic Chest";
		_tapToOpen.enabled = true;
	}

	private void Reset()
	{
		ExtensionMethods.Destroy(_chestUI.gameObject);
		// Clearing the flag stops further clicks from respawning until the new chest has landed.
		_animCompleted = false;
	}

	private void ShowTitles()
	{
		_title.text = "Skull of Alin";
		_tapToOpen.enabled = false;
	}

	private void ChestFallAnimationCompleted()
	{
		_animCompleted = true;
	}
}
