/*
 * A Unity asset holding a list of quest file entries; each entry gives a path and file name, a
 * load flag, and the chapter, quest and objective indices to start from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestLoadingSettings : ScriptableObject
{

    [Serializable]
    public class QuestFile
    {
        public string path = string.Empty;
        public bool load = true;
        public string fileName = string.Empty;
        public int startChapterIndex = 0;
        public int startQuestIndex = 0;
        public int startQuestObjectiveIndex = 0;
    }

    public List<QuestFile> questFiles = new List<QuestFile>();
}
