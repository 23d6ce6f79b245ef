/*
 * Serializable record pairing a chapter name and quest type with its quests.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[System.Serializable]
public class Chapter
{
	public QuestType questType;
	public string chapterName;
	/// <summary>
	/// Starts empty rather than null, so quests can be added immediately.
	/// </summary>
	public List<Quest> quests = new List<Quest>();
}
