/*
 * Defines a story-chapter quest whose title and flavor text are looked up in the string database
 * from stored localization keys, with a fixed map marker name and icon, and a multi-line ToString
 * listing title, flavor text and objectives.
 */
using System;
using System.Collections.Generic;
using Seltalio.UI;
using Seltalio.data.strings;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

[Serializable]
public class MainQuest : Quest
{
  public int chapter;
  public int questNumber;
  [LocalizeKey(typeof (Strings.MainQuest), false)] public string titleLocalizationKey = string.Empty;

  [LocalizeKey(typeof (Strings.MainQuest), true)] public string flavorLocalizationKey = string.Empty;
  public string skletonId = string.Empty;

  public const int TOTAL_XP_PERCENTAGE_FOR_ARC = 150;

  public MainQuest(
    List<QuestObjectiveAbs> questObjectives,
    string titleKey,
    string flavorKey
    ) : base(null)
  {
    // The caller's list reference is kept as is, so later changes to that list show up in this
    // quest's objectives.
    _questObjectives = questObjectives;
    titleLocalizationKey = titleKey;
    flavorLocalizationKey = flavorKey;
  }

  public MainQuest() : base(null) { }

  public MainQuest(List<QuestObjectiveAbs> objectivesList = null) : base(objectivesList)
  {
  }

  public override string title
  {
    get
    {
      return StringDB.Translate(titleLocalizationKey);
    }
  }

  public string flavorText
  {
    get
    {
      return StringDB.Translate(flavorLocalizationKey);
    }
  }

  public string mapPoiName
  {
    get
    {
      return "PoiRelicQuestMap";
    }
  }

  public SpriteID mapIcon
  {
    get
    {
      return SpriteID.HighResAtlas_icon_map_quest_relic;
    }
  }
  
  /// <summary>
  /// Better debugging.
  /// </summary>
  /// <returns></returns>
  public override string ToString()
  {
    // Objectives are joined with newlines, so each objective's text starts on its own line under
    // the Objectives label.
    return "Quest:\nTitle: {0}\nFlavorText: {1}\nObjectives: {2}"
      .Populate(title, flavorText, _questObjectives.ToContentString("\n"));
  }
}
