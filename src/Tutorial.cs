/*
 * A quest with no objectives at first, whose title is its tutorial name.
 */
using System;
using System.Collections.Generic;
using Seltalio.data;

[Serializable]
public class Tutorial : Quest {
    public TutorialManager.TutorialId tutorialId;
    public string tutorialName = string.Empty;
    

    public override string title { get { return tutorialName; } }

    public Tutorial() : base(new List<QuestObjectiveAbs>())
    {
    }
}
