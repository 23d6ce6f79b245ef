/*
 * ScriptableObject asset holding a data path string and a list of tag strings, both empty by
 * default.
 */
using System.Collections.Generic;
using UnityEngine;
using Seltalio.UI;

public class FeatureUnlockSystemSettings : ScriptableObject
{
    public string resourceDataPath = string.Empty;
    public List<string> tags = new List<string>();
}
