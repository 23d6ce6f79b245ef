/*
 * Asset that LoadDefaults loads and copies: the tutorials switch and the default feature list.
 */
using System.Collections.Generic;
using UnityEngine;
using Seltalio.UI;

public class GameFeatureUnlockData : ScriptableObject
{
    public bool tutorialsOn = false;
    public List<GameFeature> gameFeatures = new List<GameFeature>();
}
