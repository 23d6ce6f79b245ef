/*
 * Serializable theme entries, each with an id, display name, tint colour, and an enemy type and
 * tribe that default to Any. They are kept in a ScriptableObject list that EnemyVariation.SetTint
 * searches by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;

[Serializable]
public class EnemyTheme
{
    public string id = string.Empty;
    public string displayName = string.Empty;
    public Color tintColor = Color.black;

    public EnemyData.EnemyType EnemyType = EnemyData.EnemyType.Any;
    public EnemyData.Tribe EnemyTribe = EnemyData.Tribe.Any;
}

public class EnemyThemeData : ScriptableObject
{
    public List<EnemyTheme> themes = new List<EnemyTheme>();
}
