using System;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;

/// <summary>
/// A crack in the world that releases a wave of demons; closing it gives loot and a quest event.
/// The scene object and its controller are rebuilt, not saved.
/// </summary>
[Serializable]
public class Rift : TribalEntity
{
	/// <summary>
	/// The demon type of the wave; Any lets the controller pick one per demon.
	/// </summary>
	public EnemyData.EnemyType enemyType = EnemyData.EnemyType.Any;

	/// <summary>
	/// Demons in the wave; 0 keeps the wave set up on the rift prefab.
	/// </summary>
	public int demonAmount;

	/// <summary>
	/// Levels added per demon, so later demons of the wave are stronger.
	/// </summary>
	public int levelIncrease;

	public bool shouldSpawnShardKeepers;

	[NonSerialized]
	public bool finished;

	[NonSerialized]
	public GameObject riftGameObject;

	[NonSerialized]
	public RiftController controller;

	[field: NonSerialized]
	public event Action onCompletedRift;

	public override void CreateVisual()
	{
		if (hasVisual)
			return;

		hasVisual = true;
		riftGameObject = RiftFactory.CreateRiftGameObject(this);
		Setup();
	}

	public override void DestroyVisual()
	{
		if (!hasVisual)
			return;

		hasVisual = false;
		if (controller != null)
		{
			controller.onCompletedRift -= HandleCompleted;
			controller = null;
		}
		if (riftGameObject != null)
		{
			riftGameObject.SetActive(false);
			riftGameObject.Destroy();
			riftGameObject = null;
		}
	}

	/// <summary>
	/// Wires the rift to the controller on riftGameObject. A rift with a demon amount gives the
	/// controller its own wave; otherwise the controller keeps the wave it has.
	/// </summary>
	public void Setup()
	{
		if (riftGameObject == null)
			return;

		if (controller != null)
		{
			controller.onCompletedRift -= HandleCompleted;
		}

		controller = riftGameObject.GetComponent<RiftController>();
		if (controller == null)
		{
			controller = riftGameObject.AddComponent<RiftController>();
		}

		if (demonAmount > 0)
		{
			controller.SetRift(this);
		}
		else
		{
			controller.rift = this;
		}

		controller.onCompletedRift += HandleCompleted;

		if (isCorrupted)
		{
			controller.EnableCorruption();
		}
		else
		{
			controller.DisableCorruption();
		}
	}

	public override void SetCorruption(bool enabled)
	{
		base.SetCorruption(enabled);

		if (!hasVisual || controller == null)
			return;

		if (enabled)
		{
			controller.EnableCorruption();
		}
		else
		{
			controller.DisableCorruption();
		}
	}

	/// <summary>
	/// Rifts of the same place match when their tribes and demon types match, Any matching every
	/// value.
	/// </summary>
	protected override int CompareToValues(InGameEntity other)
	{
		int result = base.CompareToValues(other);
		Rift otherRift = other as Rift;
		if (result == 0 && otherRift != null)
		{
			bool tribeOk = tribe == otherRift.tribe || tribe == EnemyData.Tribe.Any || otherRift.tribe == EnemyData.Tribe.Any;
			bool typeOk = enemyType == otherRift.enemyType || enemyType == EnemyData.EnemyType.Any || otherRift.enemyType == EnemyData.EnemyType.Any;
			result = tribeOk && typeOk ? 0 : -1;
		}
		return result;
	}

	/// <summary>
	/// The map marker goes and the quest event fires before listeners such as the spawn point,
	/// which despawns the rift, are told.
	/// </summary>
	private void HandleCompleted()
	{
		finished = true;
		onRemoveMapPoi.SafeInvoke();
		QuestManager.FireQuestEvent(new RiftQuestEventArgs(this, RiftQuestEventArgs.RiftQuestEventAction.Close));
		onCompletedRift.SafeInvoke();
	}
}
