/*
 * Holds one shared, lock-guarded registry of enemy GameObjects, built lazily by GetInstance.
 * ResetActiveEnemies re-enables the CombatTrigger child of each listed enemy, then tells the
 * current combat opponent's EnemyController to re-add broken armour.
 */
using System.Collections.Generic;
using UnityEngine;


public class EnemyHandler
{

	EnemyHandler()
	{

	}

	private static EnemyHandler instance = null ;
	private List<GameObject> EnemyList = new List<GameObject>();

	public static EnemyHandler GetInstance()
	{
				lock (typeof(EnemyHandler))
				{
						if (instance == null)
						{
								instance = new EnemyHandler();
				}

						return instance;
				}
	
	}

	private void Start () {
	}
	
	public void Update () {
	}

	public void AddEnemyToList(GameObject anEnemy)
	{
		// Compares by reference, so a GameObject is listed at most once.
		for(int i = 0; i < EnemyList.Count; i++)
		{
			if(EnemyList[i] == anEnemy)
			{
				return;
			}
		}
		EnemyList.Add(anEnemy);
	}

	public void ResetActiveEnemies()
	{
		for(int i = 0; i < EnemyList.Count; i++)
		{
			// Unity's == treats destroyed objects as null, so destroyed entries are skipped.
			if(EnemyList[i] != null && EnemyList[i].transform.FindChild("CombatTrigger") != null)
			{
				EnemyList[i].transform.FindChild("CombatTrigger").gameObject.SetActive(true);
			}
		}

		if(CombatAction.GetInstance() != null)
		{
			if(CombatAction.GetInstance()._CurOpponent != null)
			{
				GameObject enemyGameObject = CombatAction.GetInstance()._CurOpponent.GetGameObject();
				
				if(enemyGameObject != null)
				{
					EnemyController enemyController = enemyGameObject.GetComponent<EnemyController>();
					
					if(enemyController != null)
					{
						enemyController.ReAddBrokenArmor();
					}
				}
			}
		}
	}

	public List<GameObject> GetAllEnemies()
	{
		// Returns the live list, not a copy.
		return EnemyList;
	}

}
