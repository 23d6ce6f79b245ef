/*
 * Builds one clump of destructible pieces on pivot transforms, with an optional central piece, and
 * tracks how they are destroyed. Populate instantiates the pieces and subscribes each one to
 * HandleClumpDestruct, which advances a progress index. In ordered mode, a piece destroyed out of
 * list order calls Restore and resets progress. When every regular piece is done, the central
 * piece is unlocked, or the clump is destroyed if there is no central piece. Destroying the
 * central piece raises OnDestructClump and sinks every piece.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.Common.Extensions;

[System.Serializable]
public class Clump
{
    public List<Transform> subdestructiblePivots = new List<Transform>();
    
    [SerializeField]
    private GameObject subdestructiblePrefab;
    [SerializeField]
    private GameObject centralSubdestructiblePrefab;
    [SerializeField]
    private bool _ordered;

	private Transform _tower;
    private List<SubdestructibleController> _subdestructibles = new List<SubdestructibleController>();
	private SubdestructibleController _central;
	private int _currentSubdIdx = -1;
    
    public event System.Action<Clump> OnDestructClump;

    public Transform tower
    {
        get
        {
            return _tower;
        }
        // Pushes the tower to the pieces that already exist; pieces created later get it in
        // CreateSubdestructible.
        set
        {
            _tower = value;
			foreach(SubdestructibleController subd in _subdestructibles)
			{
				subd.tower = _tower;
			}
			
			if(_central != null) {
				_central.tower = _tower;
			}
        }
    }

    /// <summary>
    /// When a central prefab is set, regular pieces only use the pivots after the first, so the
    /// returned count can be below count. With five pivots, a central prefab and count 10, the
    /// central piece takes pivot 0, four regular pieces are made and 4 is returned.
    /// </summary>
    public int Populate(int count)
    {
        Clear();

        List<Transform> pivots = new List<Transform>(subdestructiblePivots);
		if(_central != null)
		{
			_central.OnDestruct -= HandleClumpDestruct;
			GameObject.Destroy(_central.gameObject);
			_central = null;
		}
		if(centralSubdestructiblePrefab != null)
		{
			_central = CreateSubdestructible(centralSubdestructiblePrefab, pivots[0], "Central");
			pivots.RemoveAt(0);
		}

        for(int i = 0; i < count && pivots.Count > 0; i++)
        {
            SubdestructibleController subd = CreateSubdestructible(subdestructiblePrefab, pivots[0], i.ToString());
            _subdestructibles.Add(subd);
            pivots.RemoveAt(0);
        }
		
		// In ordered mode, the list order left by Shuffle is the order in which pieces must be
		// destroyed.
		_subdestructibles.Shuffle();
		_currentSubdIdx = 0;
		
        return _subdestructibles.Count;
    }

    public void Clear()
    {
		foreach(SubdestructibleController subd in _subdestructibles)
		{
			GameObject.Destroy(subd.gameObject);
		}
		_subdestructibles.Clear();
		_currentSubdIdx = -1;
    }

	public void Restore() {
		_currentSubdIdx = 0;
		foreach(SubdestructibleController subd in _subdestructibles)
		{
			subd.Restore();
		}
	}

    /// <summary>
    /// Unlocks only the first locked regular piece per call; the central piece is never considered
    /// here or in unlockableCount.
    /// </summary>
    public bool UnlockSubdestructible()
    {
		foreach(SubdestructibleController subd in _subdestructibles) {
			if(subd.locked) {
				subd.Unlock();
				return true;
			}
		}
		
        return false;
    }

    public int unlockableCount
    {
        get
        {
			int count = 0;
			foreach(SubdestructibleController subd in _subdestructibles) {
				if(subd.locked) {
					count++;
				}
			}
			
			return count;
        }
    }
	
	private SubdestructibleController CreateSubdestructible(GameObject prefab, Transform pivot, string subdName)
	{
		GameObject subd = GameObject.Instantiate(prefab);
        subd.transform.parent = pivot;
        subd.transform.Reset();
        subd.name = subdName;
		
        SubdestructibleController subdController = subd.GetComponent<SubdestructibleController>();
        subdController.tower = tower;
		subdController.OnDestruct += HandleClumpDestruct;
		
		return subdController;
	}

	private void HandleClumpDestruct(SubdestructibleController subd)
	{
		if(subd == _central)
		{
			Destruct();
		}
		else
		{
			int idx = _subdestructibles.IndexOf(subd);
			// Example, ordered with three pieces: destroying list[0], then list[1], then list[2]
			// advances the index to 3. Destroying list[1] first calls Restore instead.
			bool correct = !_ordered || (idx == _currentSubdIdx);
			if(correct)
			{
				_currentSubdIdx++;
				if(_currentSubdIdx == _subdestructibles.Count)
				{
					if(_central == null)
					{
						Destruct();
					}
					else
					{
						_central.Unlock();
					}
				}
			}
			else
			{
				Restore();
			}
		}
	}
	
	private void Destruct()
	{
		// Listeners are raised before any piece sinks.
		OnDestructClump.SafeInvoke(this);
		foreach(SubdestructibleController subd in _subdestructibles)
		{
			subd.Sink();
		}
		
		if(_central != null)
		{
			_central.Sink();
		}
	}
}
