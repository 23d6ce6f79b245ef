using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static preview state. Only one sequence or clip is tracked at a time, and a new call replaces
/// the previous target.
/// </summary>
public static class AnimationPreview
{

	static List<string> _AnimationsToPlay = new List<string>();
	private static string currentRunningAnimatino = string.Empty;
	private static GameObject currentObject = null;
	private static float _FrameNumer = 0;
	private static List<NodeSys.NodePanel> NodeList = null;

	static List<LzAnimationEvent> _currentListOfAnimEvents = new List<LzAnimationEvent>();

	static NodeSys.AnimNode _CurrentAnimNode = null;

	static float _AnimationPlayDelay = 0.0f;

	const float FRAMES_PER_SECOND = 24f;

	public static void Init()
	{

	}

	/// <summary>
	/// Called on every editor frame: poses the model in the clip at the current frame (24 a second,
	/// as the game's AnimationTimer counts them), fires that frame's key-frame events and steps on;
	/// past the clip's end the sequence goes on with its next clip, or the preview ends. A model
	/// without the clip ends the preview.
	/// </summary>
	public static void Update()
	{
		try
		{
			if (IsPlaying())
			{
				Animation animation = currentObject.GetComponent<Animation>();
				AnimationState state = animation[currentRunningAnimatino];
				state.time = _FrameNumer / FRAMES_PER_SECOND;
				state.enabled = true;
				state.weight = 1f;
				animation.Sample();
				state.enabled = false;
				CheckIfShouldTriggerKeyFrameEvent();

				_FrameNumer += 1;
				if (_FrameNumer / FRAMES_PER_SECOND > state.length)
				{
					_FrameNumer = 0;
					currentRunningAnimatino = string.Empty;
					if (_AnimationsToPlay.Count > 0)
					{
						currentRunningAnimatino = _AnimationsToPlay[0];
						_AnimationsToPlay.RemoveAt(0);
					}
				}
			}
		}
		catch
		{

			currentRunningAnimatino = string.Empty;
		}

		_AnimationPlayDelay += 1;


	}
	
	/// <summary>
	/// Checks if should trigger key frame event.
	/// </summary>
	public static void CheckIfShouldTriggerKeyFrameEvent()
	{
		// Commands and their values come in pairs; the model's functions are called as the game
		// calls them, the preview needing no receiver.
		foreach (LzAnimationEvent keyFrameEvent in _currentListOfAnimEvents)
		{
			if (keyFrameEvent.Frame != (int)_FrameNumer)
			{
				continue;
			}
			for (int i = 0; i + 1 < keyFrameEvent.ComandAndValue.Count; i += 2)
			{
				if (keyFrameEvent.ComandAndValue[i] == "Function")
				{
					currentObject.SendMessage(keyFrameEvent.ComandAndValue[i + 1], SendMessageOptions.DontRequireReceiver);
				}
				else if (keyFrameEvent.ComandAndValue[i] == "FunctionWithArguments")
				{
					currentObject.SendMessage(keyFrameEvent.ComandAndValue[i + 1], keyFrameEvent.otherValues, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// <summary>
	/// Manualls the trigger TriggerSequence.
	/// </summary>
	/// <param name="aNodeList">A node list.</param>
	/// <param name="aGameObject">A game object.</param>
	public static void PlaySequenceOnGameObject(List<NodeSys.NodePanel> aNodeList, GameObject aGameObject)
	{
		// The previous clip's collected key-frame events are dropped before a new sequence starts.
		_currentListOfAnimEvents.Clear();

		//node list of animations to trigger in the sequence
		NodeList = aNodeList;

		//target to apply the animations to
		currentObject = aGameObject;

		//save the animation names we want to trigger
		_AnimationsToPlay.Clear();
		for(int iCount=0; iCount < NodeList.Count; iCount++)
		{
			// Every node in the list is cast to AnimNode, so any other panel type throws here. An
			// empty list throws at index 0 below.
			_AnimationsToPlay.Add(((NodeSys.AnimNode)NodeList[iCount]).AttackClip.itemName);
		}

		//Start playing the first animation
		currentRunningAnimatino = _AnimationsToPlay[0];

		//remove it from the animation list
		_AnimationsToPlay.RemoveAt(0);

		_FrameNumer = 0;
		_AnimationPlayDelay = 0.0f;
	}

	/// <summary>
	/// Triggers the animation.
	/// </summary>
	public static void PlayAnimation(string aAnimationName, GameObject aGameObject, NodeSys.NodePanel aAnimationNode)
	{

		_currentListOfAnimEvents.Clear();

		//target to apply the animations to
		currentObject = aGameObject;
		
		//animation was triggered
		currentRunningAnimatino = aAnimationName;
		
		_FrameNumer = 0;
		_AnimationPlayDelay = 0.0f;

		//pull all possible attached key frame events into a new list
		for(int iCount=0; iCount < ((NodeSys.AnimNode)aAnimationNode).KeyFrameEvents.Count; iCount++)
		{
			_currentListOfAnimEvents.Add(((NodeSys.AnimNode)aAnimationNode).KeyFrameEvents[iCount]);
		}
		
		_CurrentAnimNode = aAnimationNode as NodeSys.AnimNode;
		
	}

	/// <summary>
	/// Is the currently playing.
	/// </summary>
	public static bool IsPlaying()
	{
		// An empty clip name means idle.
		if(currentRunningAnimatino.Length > 0)
		    return true;

		return false;
	}	

	/// <summary>
	/// Returns true when idle, or when the given list is the same instance as the one being
	/// previewed.
	/// </summary>
	public static bool IsPlaying( List<NodeSys.NodePanel> aNodeList ) 
	{
		if(currentRunningAnimatino.Length <= 0 )
			return true;

		if(NodeList == aNodeList)
			return true;

		return false;
	}
}
