/*
 * Holds a named action's settings (a cancel-all flag, an optional animation node and a parameter
 * object), with the constructors supplying a fresh ActionStateParms when none is passed.
 */
using UnityEngine;

public class ActionState
{
    ActionStateParms _Parameters;
    NodeSys.AnimNode _AnimNode;
    bool _CancelAll = true;
    string _Name = string.Empty;

    /// <summary>
    /// Leaves parameters and animation node null, cancel-all true and the name empty.
    /// </summary>
    public ActionState()
    { }

    /// <summary>
    /// The animation node stays null here, so GetAnimNode returns null for states built this way.
    /// </summary>
    public ActionState(string aName, bool aCancelAll, ActionStateParms aParameters = null)
    {
        _CancelAll = aCancelAll;
        _Name = aName;
        _Parameters = aParameters;

        if ( aParameters == null )
        {
            _Parameters = new ActionStateParms();
        }
    }

    public ActionState(string aName, NodeSys.AnimNode aAnimNode, bool aCancelAll, ActionStateParms aParameters = null)
    {
        _CancelAll = aCancelAll;
        _Name = aName;
        _Parameters = aParameters;
        _AnimNode = aAnimNode;

        if (aParameters == null)
        {
            _Parameters = new ActionStateParms();
        }
    }

    public bool CancelAll()
    {
        return _CancelAll;
    }

    public string GetName()
    {
        return _Name;
    }

    public NodeSys.AnimNode GetAnimNode()
    {
        return _AnimNode;
    }

    public ActionStateParms GetParms()
    {
        return _Parameters;
    }

    /// <summary>
    /// Unlike the constructors, this stores null as given, without a default substitute.
    /// </summary>
    public void SetParms(ActionStateParms aParmeters)
    {
        _Parameters = aParmeters;
    }
}
