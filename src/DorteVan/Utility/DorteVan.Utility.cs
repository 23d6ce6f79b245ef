/*
 * On Start, adds each object in gameObjects to ResourcePool under its own name, passing
 * "preloader" as the last argument.
 */
using System.Resources;
using ZoneSystem.Spawn;
using UnityEngine;

namespace DorteVan.Utility
{
    public class CacheInResourcePool : MonoBehaviour
    {
        public GameObject[] gameObjects;
		void Start () 
        {
            for(int i = 0; i< gameObjects.Length; i++)
            {
                ResourcePool.AddObject( gameObjects[i].name, gameObjects[i], "preloader");
            }
		}
    }
}
