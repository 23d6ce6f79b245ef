/*
 * Holds a serializable list of named component filters, each flagged as exclude, plus a switch
 * enabling filtering.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class Filter
{
    public bool exclude;
    public string name = "Component Name";
}

public class FilterSelectionData : MonoBehaviour
{
    public bool filterActive = false;
    public List<Filter> filters = new List<Filter>();
}
