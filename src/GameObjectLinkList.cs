/*
 * Maps names to GameObjects through two parallel lists matched by index, so obj must hold an entry
 * at every index objName has. Both lookups return the transform of the first exact, case-sensitive
 * name match; the second overload passes the owner and name to RZExtensions.FindInChildren when no
 * entry matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameObjectLinkList
{
    public List<GameObject> obj = new List<GameObject>();
    public List<string> objName = new List<string>();

    public Transform GetGameObject(string objStrName)
    {
        for (int i = 0; i < objName.Count; i++)
        {
            if (objName[i] == objStrName)
            {
                return obj[i].transform;
            }
        }

        return null;
    }

    public Transform GetGameObject(string objStrName, Transform owner)
    {
        for (int i = 0; i < objName.Count; i++)
        {
            if (objName[i] == objStrName)
            {
                return obj[i].transform;
            }
        }

        return DorteVan.RZExtensions.FindInChildren(owner, objStrName);
    }
}
