/*
 * Keeps often used scene GameObjects in a Hashtable keyed by CacheObjectType, next to shared game
 * state: the combat controller, a swipe combo flag and an upper-world flag. GetObject returns a
 * stored entry when it is present and not null. Otherwise it resolves the object by type: the
 * player comes from the hero data, and the other types are found by scene name and stored when
 * found. Init clears the table, fetches the CombatController singleton, and then calls GetObject
 * for every enum value to fill the table. There are also helpers for texture loading, the playing
 * animation and a recursive child search.
 */
using System;
using System.Collections;
using Seltalio;
using UnityEngine;

namespace DorteVan.Utility
{
    public class OftenUsedObjectsCache : Singleton<OftenUsedObjectsCache>
    {
        //--------------------------------------------------------------------

        #region public members
        #region typedefs
        /// <summary>
        /// Each type of often used objec is defined at enum
        /// IMPORTANT RULE: Each cached objec must be assigned bellow at GetObject()
        /// </summary>
        public enum CacheObjectType
        {
            /// <summary>
            /// Read from Seltalio.data.Hero.ingameModel on every request and never put in the
            /// table.
            /// </summary>
            Player,
            DungeonEndPortal,
            PlayerSpawnPoint,
            DungeonStartPortal
        }

        #endregion
        public const string RES_PATH_ENEMY = "DorteVan/Prefabs/Minions";
        public const string RES_PATH_CHEST = "DorteVan/Prefabs/Chest";
        public const string RES_PATH_NPC = "DorteVan/Prefabs/NPC";
        public const string RES_PATH_LEVEL_SPAWN_DATA = "LevelSpawnData";

        public bool NextSwipeCombo = false;

        public CombatController TheCombatController;

        public bool IsUpperWorld = true;

        /// <summary>
        /// Calls Resources.Load on every call and never writes to the table. An empty path skips
        /// the load and returns defTex, and a failed load also falls back to defTex.
        /// </summary>
        public Texture LoadAndCacheTribeTexture(string path, Texture defTex)
        {
            if (path == string.Empty)
                return defTex;

            return Resources.Load<Texture>(path) ?? defTex;
        }
        #endregion

        //--------------------------------------------------------------------
        #region private: special game objects don't change during the game and so they are cached
        const string PLAYER_GAMEOBJECT_DUNGEON_SPAWN = "PlayerSpawnPoint";
        const string PLAYER_GAMEOBJECT_DUNGEON_EXIT_PORTAL_END = "EndPortal2";
        const string PLAYER_GAMEOBJECT_DUNGEON_EXIT_PORTAL_START = "EntranceExitPortal";

        // holds special game objects that are often used and has to be cached
        private readonly Hashtable _GameObjectCache = new Hashtable();
        #endregion
        //--------------------------------------------------------------------
        #region private: slower but not very usefull cachings
        private GameObject GetAndCacheGameObject(CacheObjectType type, string name)
        {
            // GameObject.Find searches active objects only, so an inactive target returns null.
            GameObject go = GameObject.Find(name);

            // Only hits are stored, so a miss is searched for again on the next GetObject.
            if (go != null)
                _GameObjectCache.Add(type, go);

            return go;
        }
        #endregion
        //--------------------------------------------------------------------
        #region public: GetObject
        public GameObject GetObject(CacheObjectType objectType)
        {
            // If object is already in the hash return it
            if (_GameObjectCache.ContainsKey(objectType) && _GameObjectCache[objectType] != null)
            {
                return _GameObjectCache[objectType] as GameObject;
            }

            // Each non-player case maps a type to its scene object name from the constants above.
            switch (objectType)
            {
                case CacheObjectType.Player:
                    return Seltalio.data.Hero.ingameModel;
                case CacheObjectType.PlayerSpawnPoint:
                    return GetAndCacheGameObject(objectType, PLAYER_GAMEOBJECT_DUNGEON_SPAWN);

                // end of level
                case CacheObjectType.DungeonEndPortal:
                    return GetAndCacheGameObject(objectType, PLAYER_GAMEOBJECT_DUNGEON_EXIT_PORTAL_END);
                case CacheObjectType.DungeonStartPortal:
                    return GetAndCacheGameObject(objectType, PLAYER_GAMEOBJECT_DUNGEON_EXIT_PORTAL_START);

            }

            return null;
        }
        #endregion
        //--------------------------------------------------------------------
        #region public: Init
        public void Init()
        {
            // Clearing first drops entries from an earlier scene, so every name is looked up
            // again.
            _GameObjectCache.Clear();
            TheCombatController = SingletonMono<CombatController>.GetInstance();

            // The return values are discarded; the loop only fills the table, and Player stays
            // unstored.
            foreach (CacheObjectType type in Enum.GetValues(typeof(CacheObjectType)))
                GetObject(type);
        }
        #endregion
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        /// <summary>
        /// Must be attached to the component with the animation
        /// Returns the name of the first animation clip that is playing
        /// </summary>
        #region public string GetPlayingAnimation
        public string GetPlayingAnimation(GameObject aGameObject)
        {
            // The foreach walks the Animation component's AnimationStates, and the first enabled
            // state in that order wins. If none is enabled, the result is an empty string.
            foreach (AnimationState anim in aGameObject.GetComponent<Animation>())
            {
                if (aGameObject.GetComponent<Animation>()[anim.name].enabled)
                    return anim.name;
            }

            return string.Empty;
        }
        #endregion
        //--------------------------------------------------------------------

        public GameObject RecursiveFindChildNotCache(GameObject aObject, string aName)
        {
            // Depth first: child i is tested, then its whole subtree, before child i+1, and the
            // root itself is never tested. Example: with root→A→X and root→X, where A comes first,
            // the X under A is returned.
            for (int i = 0; i < aObject.transform.childCount; i++)
            {
                if (aObject.transform.GetChild(i).gameObject.name == aName)
                {
                    return aObject.transform.GetChild(i).gameObject;
                }
                GameObject goresult = this.RecursiveFindChildNotCache(aObject.transform.GetChild(i).gameObject, aName);
                if (goresult != null) return goresult;
            }
            return null;

        }
        //--------------------------------------------------------------------
    }

}
