/*
 * Singleton that dresses a spawned enemy. ShardKeeper and DungeonBoss enemies are returned
 * untouched; otherwise the enemy's EnemyVariation, if it has one, gets SetVariation with its max
 * life, corruption when isCorrupt, and a tribe texture on the body.
 */
using Seltalio.data;
using UnityEngine;
using DorteVan.Utility;

public class EnemyVariationEngine{
	
	private EnemyVariationEngine(){
		
	}
	
	private static EnemyVariationEngine instance = null;
	
	public static EnemyVariationEngine GetInstance(){
		
		lock(typeof(EnemyVariationEngine)){
			
			if(instance == null){
				instance = new EnemyVariationEngine();
			}
			
			return instance;
		}
	}
	
	public void Process(GameObject enemyGo, bool isCorrupt, Seltalio.data.Enemy enemy, int weaponId = -1, int armorToUse = -1, int armorCompletion = -1, string EnemyVariationIndex = ""){
		
		EnemyData.Tribe tribe = enemy.tribe;
		
		if(enemy.type == EnemyData.EnemyType.ShardKeeper || enemy.type == EnemyData.EnemyType.DungeonBoss){
			return;
		}
		
		EnemyVariation enemyVariation = enemyGo.GetComponent<EnemyVariation>();
		
		if(enemyVariation != null){
			
			// Uses the difficulty-based overload, so armour coverage follows the enemy's
			// difficulty index; a weaponId of -1 picks a random weapon.
			enemyVariation.SetVariation(enemy.maxLife, 
			                            enemy.difficulty,
			                            weaponId,
			                            enemy);
			
			if(isCorrupt){
				enemyVariation.EnableCorruption(true);
			}

			// Runs after corruption. Assigning through .material gives the body its own instance,
			// and the current shared texture is passed as the cache call's second argument.
			enemyVariation.Body.GetComponent<Renderer>().material.mainTexture = Singleton<OftenUsedObjectsCache>.GetInstance.LoadAndCacheTribeTexture(
			                                                                                                                            TribeTextureConfig.GetInstance().GetTribeTexturePath(enemy.type, tribe),
			                                                                                                                            enemyVariation.Body.GetComponent<Renderer>().sharedMaterial.mainTexture);
		}	
	}
	
	/// <summary>
	/// Shows only the object at index; a negative or out-of-range index hides all of them.
	/// </summary>
	void ProcessGroup(GameObject[] ObjectList, int index)
	{
		for(int i = 0; i < ObjectList.Length; i++){
			ObjectList[i].SetActive(index == i);
		}
	}

	
}
