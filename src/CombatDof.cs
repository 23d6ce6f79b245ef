/*
 * Holds tuning data for depth of field during combat: a list of per-enemy-type focus distance and
 * power entries, plus a transition time. The camera's FrameBufferWrite component is found once and
 * cached in a static field that every static and instance member shares. FindEnemyDofSettings maps
 * an enemy to an entry in the shared instance's list. UpdateOnce is a per-frame callback that
 * eases the camera's values toward the combat entry while the player stays in combat, then back
 * toward the explore entry, and finally removes itself from StaticUpdater's onUpdate event.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatDof : ScriptableObject
{
	const string PATH = "Data/CombatDofSettings";
	const bool ENABLED = false;

	/// <summary>
	/// Shared instance whose settingsList FindEnemyDofSettings reads; that method throws if this is
	/// still null.
	/// </summary>
	static CombatDof _instance;
	static FrameBufferWrite _postFx;

	Stage _state;
	DofSettings _combatSettings = null;
	DofSettings _exploreSetting = null;


	[System.Serializable]
	public class DofSettings
	{
		public DofEnemyType type = DofEnemyType.Any;
		public float dofDistance = 10;
		public float dofPower = 2.5f;
	}

	public enum DofEnemyType
	{
		/// <summary>
		/// Values after None count up from 1, so the default branch of FindEnemyDofSettings casts
		/// enemy types onto these numbers in this order.
		/// </summary>
		None = 0,
		ShardKeeper,
		Blocker,
		Wanderer,
		Primordial,
		DungeonBoss,
		Any,
		Nemesis,
	}

	public enum Stage
	{
		APPLY,
		REVERT,
		DISPOSE,
	}

	/// <summary>
	/// Looks up the component on the game camera on first use and caches it; if the camera has no
	/// such component, GetComponent gives null and the lookup runs again on the next access.
	/// </summary>
	private static FrameBufferWrite postFx
	{
		get
		{
			if (_postFx == null)
			{
				var cameraObject = DorteVan.GameCamera.gameObject;
				_postFx = cameraObject.GetComponent<FrameBufferWrite>();
			}
			return _postFx;
		}
	}


	[Range(0.001f, 100)]
	public float transitionSeconds = 2;

	public List<DofSettings> settingsList = new List<DofSettings>(0);

	public static void StartCombatDof(Seltalio.data.Enemy enemy)
	{
	}

	/// <summary>
	/// Snapshot of the camera's current values; type keeps its default of Any.
	/// </summary>
	static DofSettings GetCurrentDofSettings()
	{
		var def = new DofSettings()
		{
			dofDistance = postFx.dofDistance,
			dofPower = postFx.dofPower,
		};

		return def;
	}

	static DofSettings FindEnemyDofSettings(Seltalio.data.Enemy enemy)
	{
		var settings = _instance.settingsList;
		var type = DofEnemyType.None;
		// The Nemesis IDs listed here all map to Nemesis; every other enemy's numeric type is cast
		// straight to DofEnemyType, so the two enums must keep matching numbers.
		switch (enemy.uniqueID)
		{
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial:
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisNonCorrupted:
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0:
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1:
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2:
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3:
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05:
			case Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15:
				type = DofEnemyType.Nemesis;
				break;

			default:
				type = (DofEnemyType)enemy.type;
				break;
		}

		// Returns the first entry whose type equals exactly; an entry of type Any matches only an
		// enemy whose cast type is Any.
		for (int i = 0; i < settings.Count; i++)
		{
			if (type == settings[i].type)
			{
				return settings[i];
			}
		}
		return null;
	}

	void UpdateOnce(float deltaTime)
	{
		// transitionSeconds is limited to 0.001–100, so speed stays between 0.01 and 1000; with 2
		// seconds and a 0.02 s frame, distance moves 1% of the remaining gap each frame, while
		// power moves 20% because it uses a fixed factor of 10.
		float speed = 1f / transitionSeconds;
		switch (_state)
		{
			case Stage.APPLY:
				postFx.dofDistance = Mathf.Lerp(postFx.dofDistance, _combatSettings.dofDistance, deltaTime * speed);
				postFx.dofPower = Mathf.Lerp(postFx.dofPower, _combatSettings.dofPower, deltaTime * 10);

				// Checked after easing, so the frame that leaves combat still moves toward the
				// combat values once.
				if (PlayerStatus.GetInstance().Status != StatusEnum.Combat)
				{
					_state = Stage.REVERT;
				}
				break;

			case Stage.REVERT:

				postFx.dofDistance = Mathf.Lerp(postFx.dofDistance, _exploreSetting.dofDistance, deltaTime * speed);
				postFx.dofPower = Mathf.Lerp(postFx.dofPower, _exploreSetting.dofPower, deltaTime * 10);

				// Sum of both gaps must drop below Mathf.Epsilon, the smallest positive float, so
				// DISPOSE needs the values to match the explore entry almost exactly.
				var error = Mathf.Abs(postFx.dofDistance - _exploreSetting.dofDistance) + Mathf.Abs(postFx.dofPower - _exploreSetting.dofPower);
				if (error < Mathf.Epsilon)
				{
					_state = Stage.DISPOSE;
				}
				break;


			case Stage.DISPOSE:
				// Unsubscribes this instance's method; the callback stops running only once this
				// branch is reached.
				Seltalio.Common.Utility.StaticUpdater.instance.onUpdate -= UpdateOnce;
				break;
		}
	}
}
