using UnityEngine;
using System.Collections.Generic;

public class BonePackage : ScriptableObject
{
	public int totalTransformCount;
	public List<int> boneNumbers = new List<int>(0);
	public List<string> boneNamesInHeriarchy = new List<string>(0);
	public List<string> boneNames = new List<string>(0);
	
	[System.NonSerialized]
	public GameObject gameObject;
	[System.NonSerialized]
	public List<Transform> boneTransforms = new List<Transform>(0);
	
	Transform[] _childObjects = new Transform[0];
	public Transform[] childObjects
	{
		get
		{
			// GetComponentsInChildren includes the root, so once filled this is never empty and
			// the lookup runs once per model.
			if(_childObjects.Length == 0 && gameObject != null)
			{
				// The gameobject is activated first, since Unity can't retrieve the bone transforms of inactive gameobjects on the prefab.
				gameObject.SetActive(true);
				_childObjects = gameObject.transform.GetComponentsInChildren<Transform>();
				
				Transform childObj;
				boneTransforms.Clear();
				for (int i = 0; i < boneNamesInHeriarchy.Count; i++)
				{
					childObj = Seltalio.Common.Utility.TransformUtility.FindChild(gameObject.transform, boneNamesInHeriarchy[i]);
					// Unfound bones are still added as null, keeping this list aligned with
					// boneNamesInHeriarchy.
					boneTransforms.Add(childObj);
				}
			}
			return _childObjects;
		}
	}

	// Get the bone with name. It caches the gameobjects for future use.
	public GameObject GetBone(GameObject gameObject, string boneName)
	{
		if(gameObject == null)
			return null;
		// A different model rebuilds the caches.
		if(this.gameObject != gameObject)
			SetGameObject(gameObject);

		if(boneNames.Contains(boneName))
		{
			int boneIndex = boneNames.IndexOf(boneName);

			// boneTransforms is filled in boneNamesInHeriarchy order, parallel to boneNames; a name
			// past its end falls back to the bone number.
			if (boneIndex < boneTransforms.Count)
			{
				Transform bone = boneTransforms[boneIndex];
				if(bone != null)
					return bone.gameObject;
			}
			else
			{
				Transform child = childObjects[boneNumbers[boneIndex]];
				if(child != null)
					return child.gameObject;
			}
		}
		
		return null;
	}
	
	public void SetBone(string boneName, int boneIndex){
		// boneNumbers and boneNames are parallel lists. A known index keeps its slot and only its
		// name is replaced.
		if (!boneNumbers.Contains (boneIndex)) {
			boneNumbers.Add (boneIndex);
			boneNames.Add (boneName);
		} else {
			boneNames [boneNumbers.IndexOf (boneIndex)] = boneName;
		}
	}
	
	public void SetGameObject(GameObject go)
	{
		gameObject = go;
		
		// This needs to be initiated after (otherwise it will try to read the childObjects of a null object, and actually use a "saved" child object that no longer exists)
		_childObjects = gameObject.transform.GetComponentsInChildren<Transform>();
		boneTransforms.Clear();
		
		Transform childObj;
		for(int i = 0; i < boneNamesInHeriarchy.Count; i++)
		{
			childObj = Seltalio.Common.Utility.TransformUtility.FindChild(go.transform, boneNamesInHeriarchy[i]);
			boneTransforms.Add(childObj);
		}
		totalTransformCount = _childObjects.Length;
	}
}
