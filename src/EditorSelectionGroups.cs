/*
 * Stores named lists of game objects as selection groups; NewGroup builds one group from an array.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorSelectionGroups : MonoBehaviour
{
    [System.Serializable]
    public class Group
    {
        public string name = "group name";
        public List<GameObject> items = new List<GameObject>(0);
    }

    public List<Group> groups = new List<Group>(0);

    public static Group NewGroup(string groupName, GameObject[] gameObjects)
    {
        Group newGroup = new Group();
        newGroup.name = groupName;
        // A null array throws. Null entries, including destroyed objects, are skipped, while order
        // and duplicates are kept.
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] != null)
            {
                newGroup.items.Add(gameObjects[i]);
            }
        }

        return newGroup;
    }
}
