/*
 * Each frame outside the upper world, this object finds the first tile near it and keeps its own
 * renderers matching that tile's DistanceCulling visibility. When a DistanceModelSwitcher is set,
 * it also swaps its children for that object once the hero is more than 90 units away, and swaps
 * them back when the hero comes closer. The tile lookup, render state and far/near state persist
 * across frames, so work is done only when something changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class InsideTile : MonoBehaviour {
	public GameObject Tile = null;
	public GameObject DistanceModelSwitcher = null; 
	public bool _IsFarAway = false;
	private bool _IsFarAwayLastFrame = false;
	public bool IsRenderActive = true;
	List<GameObject> tileList = new List<GameObject>();

	void Start() {		
		
	}
	
	public void Update() {


		if (DorteVan.Utility.OftenUsedObjectsCache.GetInstance.IsUpperWorld)
		{
			return;
		}

		if (Tile == null) {
			// The range lookup repeats every frame until it yields a tile; after that the first
			// tile found is kept.
			tileList = DungeonLoader.GetInstance().GetTilesWithinRange(gameObject.transform.position);
			if (tileList != null && tileList.Count > 0) {
				Tile = tileList[0];
			}
		}

		if(Tile != null && Tile.GetComponent<DistanceCulling>() != null) {
			// IsRenderActive records the last state applied, so SetRenderRecursively runs only on
			// a visibility change, not every frame.
			if(Tile.GetComponent<DistanceCulling>().IsVisible && !IsRenderActive) {
				DistanceCulling.SetRenderRecursively(gameObject,true);
				IsRenderActive = true;
			}
			else if(!Tile.GetComponent<DistanceCulling>().IsVisible && IsRenderActive) {
				DistanceCulling.SetRenderRecursively(gameObject,false);
				IsRenderActive = false;
			}
		}

		if (DistanceModelSwitcher != null)
		{
			if (Vector3.Distance(Seltalio.data.Hero.ingameModel.transform.position, transform.position) > 90)
			{
				_IsFarAway = true;
			}
			else
			{
				_IsFarAway = false;
			}
			
			// Children are toggled only when the far/near state changes. Both flags start false,
			// so an object that starts near keeps its children as they are.
			if (_IsFarAway != _IsFarAwayLastFrame)
			{
				if (_IsFarAway)
				{

					for (int i = 0; i < transform.childCount; i++)
					{
						transform.GetChild(i).gameObject.SetActive(false);
					}

					DistanceModelSwitcher.SetActive(true);
					DistanceModelSwitcher.transform.rotation = transform.rotation;
				}
				else if (!_IsFarAway)
				{
					for (int i = 0; i < transform.childCount; i++)
					{
						transform.GetChild(i).gameObject.SetActive(true);
					}

					DistanceModelSwitcher.SetActive(false);
				}
			}

			_IsFarAwayLastFrame = _IsFarAway;
		}
	}
}
