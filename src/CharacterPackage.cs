/*
 * A ScriptableObject asset, loaded once from Resources at PATH and then cached, that lists
 * character entries. Each entry maps an enemy type, tribe and optional unique ID to project, node
 * package, bone map and animation paths. Entries are looked up either by enemy identifiers or by
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;

public class CharacterPackage : ScriptableObject
{
	[Serializable]
	public class CharacterData
	{
		public string name="id";
        public EnemyData.EnemyType enemyType;
        public EnemyData.Tribe enemyTribe;
        public EnemyData.UniqueEnemyIdentifier enemyIdentifier = EnemyData.UniqueEnemyIdentifier.NotSet;
		public string projectPath                              = "";
        public string nodePackagePath                          = "";
		public string boneMapPath                              = "";
        public string DynamicAnimationsLoading                 = "";
	}
	
	public const string PATH   = "Data/CharacterPkg";
	private static CharacterPackage _package;
	public List<CharacterData> characters = new List<CharacterData>();
	
	public static CharacterPackage package
	{
		get
		{
			if(_package == null)
			{
				// The as cast yields null when the asset is missing or of another type, and the
				// getter then retries the load on its next call.
				_package = Resources.Load(PATH) as CharacterPackage;
			}
			return _package;
		}
	}
	
	public static void Save()
	{
	}

	public CharacterData GetCharacter(EnemyData.EnemyType aType, EnemyData.Tribe aTribe, EnemyData.UniqueEnemyIdentifier aUniqueID = EnemyData.UniqueEnemyIdentifier.NotSet)
    {
	    for(int i = 0; i < characters.Count; i++)
	    {
            // Entries are checked in list order and the first one passing either test is returned,
            // so an earlier type and tribe match can win over a later unique-ID match.
            if (aUniqueID != EnemyData.UniqueEnemyIdentifier.NotSet && aUniqueID == characters[i].enemyIdentifier)
            {
                return characters[i];
            }
            else if (characters[i].enemyType == aType && characters[i].enemyTribe == aTribe &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisNonCorrupted &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0 &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1 &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2 &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3 &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05 &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15 &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.WandererFuryOriginal &&
                     aUniqueID != EnemyData.UniqueEnemyIdentifier.WandererFuryOriginalV2)
            {
                return characters[i];
            }
	    }

        Debug.LogError(string.Format("\"Buggy\" is being spawned. Enemy type: {0} Tribe: {1} Unique ID: {2}", aType, aTribe, aUniqueID));
        // Falls back to the second entry, which throws if the list holds fewer than two.
        return characters[1];
	}
	
	public CharacterData FindCharacter(string name)
	{
		for(int i = 0; i < characters.Count; i++)
		{
			// Case-sensitive comparison; returns null below when nothing matches.
			if(characters[i].name.Equals(name))
			{
				return characters[i];
			}
		}
		return null;
	}
}
