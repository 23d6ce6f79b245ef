using UnityEngine;
using System.Collections.Generic;

public class Locator : MonoBehaviour
{
    /// <summary>
    /// Static registry of scene markers keyed by GameObject name, shared by all Locator instances.
    /// </summary>
    public static Dictionary<string, Locator> _locatorList; // This string/Locator class can be expanded with various data for all types of locators.

    /// <summary>
    /// Returns null when no marker has that name or the registry is empty.
    /// </summary>
    public static Locator FindSceneLocator(string name)
    {
        Locator tempvalue = null;
        if (_locatorList != null && _locatorList.Count > 0)
        {
            foreach (KeyValuePair<string, Locator> locator in _locatorList)
            {
                if (locator.Key == name)
                {
                    tempvalue = locator.Value;
                    break;
                }
            }
        }
        return tempvalue;
    }

    void OnEnable()
    {
        if (_locatorList == null)
        {
            _locatorList = new Dictionary<string, Locator>(0);
        }
        // Dictionary.Add throws on a duplicate key, so two markers with the same object name, or
        // re-enabling one, raises an exception.
        _locatorList.Add(gameObject.name, this);
    }

    void OnDestroy()
    {
        if (_locatorList != null)
        {
            // Destroying any single marker clears the whole registry, not just its own entry.
            _locatorList.Clear();
            _locatorList = null;
        }
    }
}
