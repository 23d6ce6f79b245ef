/*
 * Passes tutorial scene events to the nemesis controller. The controller is found through the
 * current zone's spawn points, with NemesisData as a fallback, and cached. The component then
 * starts paths, sets the fighting state or despawns the spawn point. TriggerNemesisCommand acts on
 * the configured command instead, either placing the nemesis at obj's pose for a fight or sending
 * it down path 02.
 */
using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

public class NemesisTrigger : MonoBehaviour
{
	public enum NemesisCommand
	{
		COMMAND_NONE,
		COMMAND_FIGHT,
		COMMAND_END_FIGHTING,
		COMMAND_END_FIGHTING_NO_DISOLVE
	}

	private NemesisController _nemesisController;

	private EnemySpawnPoint _nemesisSpawnPoint;

	public NemesisCommand command;

	public GameObject obj;

	public string textArg = string.Empty;

	private void DestroyNemesis()
	{
		if (TutorialManager.tutorialsOn && !Seltalio.data.Hero.playerProfile.isTutorialOver)
		{
			FindNemesis();
			if (_nemesisSpawnPoint != null)
			{
				_nemesisSpawnPoint.Despawn();
			}
		}
	}

	private void FindNemesis()
	{
		// The search runs only during an active tutorial and only while no controller is cached.
		// If several in-use spawn points hold the tutorial nemesis, the last one wins.
		if (TutorialManager.tutorialsOn && !Seltalio.data.Hero.playerProfile.isTutorialOver && !(_nemesisController != null))
		{
			System.Collections.Generic.List<EnemySpawnPoint> spawnPoints = Seltalio.data.GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
			EnemySpawnPoint enemySpawnPoint = null;
			for (int i = 0; i < spawnPoints.Count; i++)
			{
				if (spawnPoints[i] != null && spawnPoints[i].inUse && spawnPoints[i].enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
				{
					enemySpawnPoint = spawnPoints[i];
				}
			}
			if (enemySpawnPoint != null)
			{
				_nemesisSpawnPoint = enemySpawnPoint;
				_nemesisController = enemySpawnPoint.enemy.enemyGo.GetComponent<NemesisController>();
			}
			if (_nemesisController == null)
			{
				GameObject nemesis = NemesisData.GetNemesis(false);
				if (nemesis != null)
				{
					_nemesisController = nemesis.GetComponent<NemesisController>();
				}
			}
		}
	}

	public void TutorialRunPath01()
	{
		if (TutorialManager.tutorialsOn && !Seltalio.data.Hero.playerProfile.isTutorialOver)
		{
			FindNemesis();
			_nemesisController.ExecTutorialPathRun01();
		}
	}

	public void ExecPathRun()
	{
		FindNemesis();
		if (_nemesisController != null)
		{
			// textArg holds the name of the patrol path to look up in the scene.
			_nemesisController.FollowPath(PatrolPath.FindInScene(textArg));
		}
	}

	public void SetFightingState()
	{
		FindNemesis();
		_nemesisController.state = NemesisController.State.FIGHTING;
	}

	public void TriggerNemesisCommand()
	{
		if (command == NemesisCommand.COMMAND_FIGHT)
		{
			if (ArenaController.ourInstance != null)
			{
				ArenaController.ourInstance.SpawnJumperDemon();
			}
			GameObject nemesis = NemesisData.GetNemesis(true);
			nemesis.transform.position = obj.transform.position;
			nemesis.transform.rotation = obj.transform.rotation;
			// The combat controller is looked up on obj, not on the nemesis that was just moved to
			// obj's position and rotation.
			NemesisCombatController combatController = obj.GetComponent<NemesisCombatController>();
			if (combatController != null)
			{
				combatController.StartTutorialCombat();
			}
		}
		if (command == NemesisCommand.COMMAND_END_FIGHTING_NO_DISOLVE)
		{
			GameObject nemesis = NemesisData.GetNemesis(true);
			NemesisController nemesisController = nemesis.GetComponent<NemesisController>();
			if (nemesisController != null)
			{
				nemesisController.ExecTutorialPathRun02();
			}
		}
	}
}
