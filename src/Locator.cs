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
        // A marker registered under an existing object name replaces the earlier entry.
        _locatorList[gameObject.name] = this;
    }

    void OnDestroy()
    {
        if (_locatorList != null)
        {
            // Destroying a marker removes only its own entry.
            Locator existing;
            if (_locatorList.TryGetValue(gameObject.name, out existing) && existing == this)
            {
                _locatorList.Remove(gameObject.name);
            }
            if (_locatorList.Count == 0)
            {
                _locatorList = null;
            }
        }
    }
}
