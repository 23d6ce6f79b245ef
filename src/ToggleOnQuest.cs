/*
 * Activates the listed objects only when the current main quest matches the chapter and quest
 * number, and deactivates them otherwise. The check runs once at Start, then the component
 * disables itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;

public class ToggleOnQuest : MonoBehaviour 
{
    public List<GameObject> objectsToEnable;
    public int chapterNumber;
    public int questNumber;

	// Use this for initialization
	void Start () 
	{
		Test();
	}
	
	public void Test()
	{
        MainQuest curQ = Hero.questManager.mainQuest;
        // With no main quest, the objects are left as they are.
        if (curQ != null)
        {
            bool enable = curQ.chapter == chapterNumber && curQ.questNumber == questNumber;
            for (int i = 0; i < objectsToEnable.Count; i++ )
            {
                if (objectsToEnable[i] != null)
                    objectsToEnable[i].SetActive(enable);
            }
        }
        enabled = false;
	}
}
