/*
 * Holds loosely typed parameters in a Hashtable, keyed by int or by string. Values are set through
 * the constructors or SetParm and read back with typed getters, which fall back to a
 * caller-supplied default when the key is absent. The getters cast the stored object directly, so
 * it must already be the requested type: a boxed float for GetFloat, a bool for GetBool, an int
 * for GetSwipeDir. Only the string constructor stores a string key; every getter looks up int
 * keys.
 */
using UnityEngine;
using System.Collections;

public class ActionStateParms
{
    private System.Collections.Hashtable _Lookup = new System.Collections.Hashtable();

    public ActionStateParms()
    {
    }
    public ActionStateParms(int i1, object a1)
    {
        _Lookup[i1] = a1;
    }
    public ActionStateParms(string i1, object a1)
    {
        _Lookup[i1] = a1;
    }
    /// <summary>
    /// If two indices are equal, the later pair overwrites the earlier one, because Hashtable
    /// assignment replaces the value.
    /// </summary>
    public ActionStateParms(int i1, object a1, int i2, object a2)
    {
        _Lookup[i1] = a1;
        _Lookup[i2] = a2;
    }
    public ActionStateParms(int i1, object a1, int i2, object a2, int i3, object a3)
    {
        _Lookup[i1] = a1;
        _Lookup[i2] = a2;
        _Lookup[i3] = a3;
    }
    public ActionStateParms(int i1, object a1, int i2, object a2, int i3, object a3, int i4, object a4)
    {
        _Lookup[i1] = a1;
        _Lookup[i2] = a2;
        _Lookup[i3] = a3;
        _Lookup[i4] = a4;
    }

    public void SetParm(int i1, object a1)
    {
        if (_Lookup != null)
            _Lookup[i1] = a1;
    }

    public bool GetBool(int aIndex, bool aDefault = false)
    {
        if (_Lookup != null)
        {						
			if(_Lookup.ContainsKey(aIndex))
			{
				object result = _Lookup[aIndex];
				// A key that is present but holds null reads as false, not as aDefault.
				return result != null && (bool)result;
			}
		}
		return aDefault;
    }

    public float GetFloat(int aIndex, float aDefault = 0.0f)
    {
        if (_Lookup != null)
        {						
			if(_Lookup.ContainsKey(aIndex))
			{
				object result = _Lookup[aIndex];
				// A stored null falls through to aDefault, unlike GetBool, which returns false.
				if(result != null)
					return (float)result;
			}
		}
		return aDefault;
    }
	
    public string GetString(int aIndex, string aDefault = "")
    {
        if (_Lookup != null)
        {
			// A present key holding null returns null rather than aDefault.
			if(_Lookup.ContainsKey(aIndex))
				return (string)_Lookup[aIndex];
        }
        return aDefault;
    }
	
	public GlobalSwipeDirHelper.SwipeDir GetSwipeDir(int aIndex)
	{
		if (_Lookup != null)
        {			
			if(_Lookup.ContainsKey(aIndex))
			{
				object result = _Lookup[aIndex];
				if(result != null)
					return (GlobalSwipeDirHelper.SwipeDir)(int)result;
			}
		}
		return GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE;
	}
}
