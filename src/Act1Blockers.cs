/*
 * Spawns the prefabs in objsToLoad as children of this object once a given game feature is
 * unlocked. Half a second after enabling, it checks whether the feature is unlocked. If so, it
 * spawns at once; otherwise it waits on the unlock event, which is dropped on disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Act1Blockers : MonoBehaviour
{
	public List<GameObject> objsToLoad = new List<GameObject>();
	public List<Vector3> positions;
	public List<Vector3> rotations;

	[NonSerialized]
	private bool hasSpawned = false;

	void OnEnable()
	{
		Invoke("TestEnable", 0.5f);
	}

	void OnDisable()
	{
		FeatureUnlockSystem.onFeatureUnlock -= CheckActComplete;
	}

	void TestEnable()
	{
		if (!FeatureUnlocked())
			FeatureUnlockSystem.onFeatureUnlock += CheckActComplete;
	}

	public void CheckActComplete(string featureId)
	{
		if (featureId == "ccbf3736-59b2-432c-88da-bf5477834094")
			CreateObjects();
	}

	bool FeatureUnlocked()
	{
		if (FeatureUnlockSystem.IsGameFeatureUnlocked("ccbf3736-59b2-432c-88da-bf5477834094"))
		{
			FeatureUnlockSystem.onFeatureUnlock -= CheckActComplete;
			CreateObjects();
			return true;
		}

		return false;
	}

	void CreateObjects()
	{
		// Stops a second spawn when both the direct check and the event fire. The flag is never
		// reset.
		if(!hasSpawned)
		{
			hasSpawned = true;

			// positions and rotations are read at the same index, so each needs at least
			// objsToLoad.Count entries.
			for(int i= 0; i < objsToLoad.Count; ++i)
			{
				var instance = Instantiate(objsToLoad[i]);
				instance.transform.parent = gameObject.transform;
				instance.transform.position = positions[i];
				instance.transform.rotation = Quaternion.Euler(rotations[i]);

				var anim = instance.GetComponent<Animation>();

				if(anim != null)
				{
					// Stops the Animation and turns off autoplay, then hands its default clip to
					// SampleAnimation with a time of 10.
					anim.Stop();
					anim.playAutomatically = false;
					var useSample = instance.AddComponent<SampleAnimation>();
					useSample.animation = anim;
					useSample.animationClip = anim.clip;
					useSample.animationTime = 10.0f;
					useSample.Sample();
				}

			}
		}
	}
}
