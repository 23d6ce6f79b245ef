/*
 * Loads an animation node package from Resources once, when the object is built. Sequence nodes of
 * the animation type and behaviour nodes go into two lists, and tuning values are read from the
 * package by key: ten attack speeds, minimum and maximum speed, three frame-gap ranges, a health
 * threshold and a keyframe curve. The getters then choose sequences by level, interpolate tuning
 * values by difficulty, and look up behaviour nodes by action type, clip name or node name.
 */
using System.Collections.Generic;
using System.Reflection;
using Seltalio.Common.Extensions;
using NodeSys;
using UnityEngine;

public class CombatSequenceLoader
{
	int _NumberOfSeqCompletedUntilStun;
	/// <summary>
	/// Filled from the keys AttackSpeeds0 to AttackSpeeds9 and indexed by the position of the
	/// matching level range in GetAttackSpeedForLevel.
	/// </summary>
	float[] AttackSpeeds = new float[10];

	float MaxAttackSpeed;
	float MinAttackSpeed;

	int MaxFramesBetweenAttacks;
	int MinFramesBetweenAttacks;

	int MaxFramesBetweenSequences;
	int MinFramesBetweenSequences;

	int MaxFramesBetweenFinishedAttacks;
	int MinFramesBetweenFinishedAttacks;

	bool isLoaded;
	string Path;
	List<AnimSequence> AnimSeq = new List<AnimSequence>();
	List<AnimNode> AnimNodes = new List<AnimNode>();

	List<NodePanel> _CurrentNodeList;

	NodePackage package2;

	AnimationCurve Tutorial_NemesisSpeedCurve = new AnimationCurve();
	float NemesisTriggerHealthBarrier = 0.2f;

	/// <summary>
	/// isLoaded is set even when LoadSequence logged a missing file and returned early, so the lazy
	/// load checks in the getters do not try again.
	/// </summary>
	public CombatSequenceLoader(string aPath)
	{
		Path = aPath;
		LoadSequence(Path);
		isLoaded = true;
	}

	void LoadSequence(string aPath)
	{
		// The as cast gives null both for a missing resource and for an asset of another type.
		var berserkReadPackage = Resources.Load(aPath) as NodePackage;

		if (berserkReadPackage == null)
		{
			Debug.LogError("Missing AnimationNode File" + aPath);
			return;
		}

		var readnodes = berserkReadPackage.ReadNodes();

		_CurrentNodeList = readnodes;

		for (int i = 0; i < readnodes.Count; i++)
		{
			// The node's name string decides the cast, and a cast throws if a node carries that
			// name but is of another type.
			if (readnodes[i].nodeName == "Sequence")
			{
				var sequence = (AnimSequence)readnodes[i];
				if (sequence.SequenceType == AnimSequence.SequenceTypeEnmu.ANIMATION_SEQUENCE)
				{
					AnimSeq.Add(sequence);
				}
			}

			if (readnodes[i].nodeName == "Behaviour")
			{
				var node = (AnimNode)readnodes[i];

				// An empty list replaces null so that code reading Transitions can loop over it
				// without a null check.
				if (node.Transitions == null)
				{
					node.Transitions = new List<Transition>();
				}

				AnimNodes.Add(node);
			}
		}

		_NumberOfSeqCompletedUntilStun = berserkReadPackage.values.GetIntSlow("NumberOfSeqCompletedUntilStun");

		for (int i = 0; i < 10; i++)
		{
			AttackSpeeds[i] = berserkReadPackage.values.GetFloatSlow("AttackSpeeds" + i);
		}

		MinAttackSpeed = berserkReadPackage.values.GetFloatSlow("MinAttackSpeed");
		MaxAttackSpeed = berserkReadPackage.values.GetFloatSlow("MaxAttackSpeed");

		MinFramesBetweenAttacks = berserkReadPackage.values.GetIntSlow("MinFramesBetweenAttacks");
		MaxFramesBetweenAttacks = berserkReadPackage.values.GetIntSlow("MaxFramesBetweenAttacks");

		MinFramesBetweenSequences = berserkReadPackage.values.GetIntSlow("MinFramesBetweenSequences");
		MaxFramesBetweenSequences = berserkReadPackage.values.GetIntSlow("MaxFramesBetweenSequences");

		MinFramesBetweenFinishedAttacks = berserkReadPackage.values.GetIntSlow("MinFramesBetweenFinishedAttacks");
		MaxFramesBetweenFinishedAttacks = berserkReadPackage.values.GetIntSlow("MaxFramesBetweenFinishedAttacks");

		var nemStartCurveKeys = berserkReadPackage.values.GetAnimationCurveSlow("NemesisTutorialScaleUpCurve_KeyFrames");
		NemesisTriggerHealthBarrier = berserkReadPackage.values.GetFloatSlow("NemesisTriggerHealthBarrier");
		// Keys are copied field by field: value, time, both tangents and tangentMode. Weights are
		// not copied, so they keep the Keyframe defaults.
		var curve = new AnimationCurve();
		for (var i = 0; i < nemStartCurveKeys.Length; i++)
		{
			var key = new Keyframe();
			key.value = nemStartCurveKeys[i].value;
			key.time = nemStartCurveKeys[i].time;
			key.inTangent = nemStartCurveKeys[i].inTangent;
			key.outTangent = nemStartCurveKeys[i].outTangent;
			key.tangentMode = nemStartCurveKeys[i].tangentMode;
			curve.AddKey(key);
		}
		Tutorial_NemesisSpeedCurve = curve;
	}


	public AnimSequence GetAnimSeq(string aName)
	{
		if (!isLoaded)
		{
			LoadSequence(Path);
			isLoaded = true;
		}

		for (int i = 0; i < AnimSeq.Count; i++)
		{
			if (AnimSeq[i].name == aName)
			{
				return AnimSeq[i];
			}
		}
		return null;
	}

	public List<AnimSequence> GetAnimList(int demonLevel = -1)
	{
		if (!isLoaded)
		{
			LoadSequence(Path);
			isLoaded = true;
		}

		// A sequence is added once for each LevelList entry when demonLevel reaches UnlockAtLevel,
		// so one with three entries shows up three times. The default of -1 keeps only sequences
		// that unlock at -1 or below.
		List<AnimSequence> sequences = new List<AnimSequence>();
		for (int i = 0; i < AnimSeq.Count; i++)
		{
			for (int j = 0; j < AnimSeq[i].LevelList.Count; j++)
			{
				if (demonLevel >= AnimSeq[i].UnlockAtLevel)
				{
					sequences.Add(AnimSeq[i]);
				}
			}
		}

		// The Shuffle extension reorders the list in place before it is returned.
		sequences.Shuffle();

		return sequences;
	}

	public int GetHowManySeqUntilStun()
	{
		return _NumberOfSeqCompletedUntilStun;
	}

	public int GetFrameBetweenAttackGlobal(float difficulty = 0)
	{
		// A maximum of 0 means no gap, whatever the minimum. Otherwise, with Min 10, Max 30 and
		// difficulty 0.5, the result is round(10 + 20·0.5) = 20. Difficulty is not clamped, so 1.5
		// gives 40.
		if (MaxFramesBetweenAttacks == 0)
		{
			return 0;
		}
		else
		{
			return Mathf.RoundToInt(MinFramesBetweenAttacks + ((MaxFramesBetweenAttacks - MinFramesBetweenAttacks) * difficulty));
		}
	}

	public int GetFrameBetweenSequenceGlobal(float difficulty = 0)
	{
		if (MaxFramesBetweenSequences == 0)
		{
			return 0;
		}
		else
		{
			return Mathf.RoundToInt(MinFramesBetweenSequences + ((MaxFramesBetweenSequences - MinFramesBetweenSequences) * difficulty));
		}
	}

	public int GetFrameBetweenFinishedAttacksGlobal(float difficulty = 0)
	{
		if (MaxFramesBetweenFinishedAttacks == 0)
		{
			return 0;
		}
		else
		{
			return Mathf.RoundToInt(MinFramesBetweenFinishedAttacks + ((MaxFramesBetweenFinishedAttacks - MinFramesBetweenFinishedAttacks) * difficulty));
		}
	}

	public float GetNemesisTriggerHealthBarrierValue()
	{
		return NemesisTriggerHealthBarrier;
	}

	public AnimationCurve GetNemesisTutorialSpeedCurve()
	{
		return Tutorial_NemesisSpeedCurve;
	}

	public float GetAttackSpeedForDifficulty(float difficulty = 0)
	{
		// Same linear mix without rounding: Min 0.8, Max 1.2 and difficulty 0.25 give 0.9.
		return MinAttackSpeed + ((MaxAttackSpeed - MinAttackSpeed) * difficulty);
	}

	public float GetAttackSpeedForLevel(int demonLevelDifference)
	{
		// Only the first sequence's level ranges are checked, with inclusive bounds, so AnimSeq
		// must not be empty. With ranges [-5,-1] and [0,2], a difference of 1 matches i = 1 and
		// returns AttackSpeeds[1]. No match returns 0.75.
		for (int i = 0; i < AnimSeq[0].LevelList.Count; i++)
		{
			if (demonLevelDifference >= AnimSeq[0].LevelList[i].LowLevel && demonLevelDifference <= AnimSeq[0].LevelList[i].HighLevel)
			{
				return AttackSpeeds[i];
			}
		}

		return 0.75f;
	}

	public AnimNode GetNodeForBaseAction(BaseAction.ActionType aType)
	{
		List<AnimNode> matchingNodes = new List<AnimNode>();
		for (int i = 0; i < AnimNodes.Count; i++)
		{
			if (AnimNodes[i].AnimationType == aType)
			{
				matchingNodes.Add(AnimNodes[i]);
			}
		}

		if (matchingNodes.Count == 0)
		{
			return null;
		}

		// Random.Range with int bounds excludes the maximum, so each matching node is equally
		// likely to be picked.
		return matchingNodes[Random.Range(0, matchingNodes.Count)];
	}

	public AnimNode GetNodeForAnimationClipName(string aClipName)
	{
		// Returns the first node in load order whose attack clip has this item name.
		for (int i = 0; i < AnimNodes.Count; i++)
		{
			if (AnimNodes[i].AttackClip.itemName == aClipName)
			{
				return AnimNodes[i];
			}
		}
		return null;
	}

	public AnimNode GetNodeFromName(string aName)
	{
		for (int i = 0; i < AnimNodes.Count; i++)
		{
			if (AnimNodes[i].name == aName)
			{
				return AnimNodes[i];
			}
		}
		return null;
	}

	public List<AnimNode> GetBaseAttackNodes()
	{
		List<AnimNode> nodes = new List<AnimNode>();
		for (int i = 0; i < AnimNodes.Count; i++)
		{
			if (AnimNodes[i].IsBaseAttack)
			{
				nodes.Add(AnimNodes[i]);
			}
		}
		return nodes;
	}
}
