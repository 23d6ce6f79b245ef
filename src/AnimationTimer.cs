/*
 * Fires frame-tagged animation events for one clip playing on a GameObject's Animation component.
 * The constructor stacks the events with the lowest frame on top, drops any at or past the clip's
 * end, and discards any already more than three frames behind the play position. Each Update turns
 * the clip's time within its current loop into a frame number at 24 frames per second. Once that
 * frame is reached, it fires and pops at most the top event. Function events go to an
 * AnimEventDispatcher on the object or its parent, sounds and particles go to the sound and effect
 * managers, and the caller's recent-call lists suppress repeats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationTimer
{
  /// <summary>
  /// Seconds accumulated from TimeHandler delta time, added once in the constructor and once per
  /// Update.
  /// </summary>
  public float RunningTime;
  int CurrentAnimationFrame;

  /// <summary>
  /// Pending events with the smallest frame on top; firing pops the event, so each fires at most
  /// once per timer.
  /// </summary>
  private Stack<LzAnimationEvent> Events = new Stack<LzAnimationEvent>();
  private GameObject _GameObject;
  private AnimEventDispatcher _AnimEventDispatcher;
  public string AnimationName;

  public AnimationTimer(string aAnimationName, List<LzAnimationEvent> someEvents, GameObject aGameObject)
  {
    // Works on a copy so the selection loop can remove entries without touching the caller's list.
    List<LzAnimationEvent> pendingEvents = new List<LzAnimationEvent>(someEvents);
    AnimationName = aAnimationName;
    // Clip length in frames at 24 per second; a 2 s clip gives 48.
    float animationFrames = aGameObject.GetComponent<Animation>()[AnimationName].length / FRAME_TIME;
    // Pushes events from the highest frame to the lowest, so the lowest ends on top: frames 30, 10
    // and 5 in a 48-frame clip are pushed in that order and 5 fires first, while an event at frame
    // 48 or later is dropped.
    while (pendingEvents.Count > 0)
    {
      int biggestIndex = GetBiggestIndex(pendingEvents);
      if (pendingEvents[biggestIndex].Frame < animationFrames)
      {
        Events.Push(pendingEvents[biggestIndex]);
      }
      pendingEvents.RemoveAt(biggestIndex);
    }

    // This runs on the caller's own list after the stack is built, so the removed entry may still
    // sit in this timer's stack but is gone for later timers built from that list.
    RemoveTemporaryBlendControlPoints(someEvents);
    _GameObject = aGameObject;
    RunningTime = 0f;
    CurrentAnimationFrame = 0;	
    // Function events need this dispatcher; it is looked up on the object first, then on its
    // direct parent.
    _AnimEventDispatcher = _GameObject.transform.GetComponent<AnimEventDispatcher>();
    if (_AnimEventDispatcher == null && _GameObject.transform.parent != null)
    {
      _AnimEventDispatcher = _GameObject.transform.parent.GetComponent<AnimEventDispatcher>();
    }
    // Completed loops at construction, e.g. time 5 s over a 2 s clip gives 2; IsDone compares
    // against it.
    loopId = (int)(_GameObject.GetComponent<Animation>()[AnimationName].time / _GameObject.GetComponent<Animation>()[AnimationName].length);

    // Comes last because it needs _GameObject and the sorted stack.
    RemovePassedFrames();
  }

  // Remove temporary points in the end that is needed for animation events
  private void RemoveTemporaryBlendControlPoints(List<LzAnimationEvent> someEvents)
  {
    // Removes only the first event holding a FunctionWithArguments command, scanning the even
    // command slots, then stops; a null list is ignored.
    if (someEvents != null)
    {
      for (int i = 0; i < someEvents.Count; i++)
      {
        for (int j = 0; j < someEvents[i].ComandAndValue.Count; j += 2)
        {
          if (someEvents[i].ComandAndValue[j] == "FunctionWithArguments")
          {
            someEvents.RemoveAt(i);
            return;
          }
        }
      }
    }
  }

  /// <summary>
  /// Index of the highest frame; on ties the earliest index wins because the comparison is strict,
  /// and an empty list yields 0.
  /// </summary>
  int GetBiggestIndex(List<LzAnimationEvent> aList)
  {
    int currentBiggest = 0;
    for (int i = 0; i < aList.Count; i++)
    {
      if (aList[i].Frame > aList[currentBiggest].Frame)
      {
        currentBiggest = i;
      }
    }
    return currentBiggest;
  }
  /// <summary>
  /// Seconds per frame, which fixes every frame calculation here at 24 frames per second.
  /// </summary>
  static float FRAME_TIME = 1.0f / 24.0f;

  /// <summary>
  /// Reports false while the clip is still in the loop it was in when the timer was built. Once the
  /// loop count changes, top events lying past the clip's length are popped, and the timer is done
  /// only if none remain.
  /// </summary>
  public bool IsDone()
  {
    // Animation finished?
    int numberOfTimesPlayed = (int)(_GameObject.GetComponent <Animation>()[AnimationName].time / _GameObject.GetComponent < Animation>()[AnimationName].length);
    bool isStillInSameLoop = loopId == numberOfTimesPlayed;
    if (isStillInSameLoop)
    {
      return false;
    }

    float animationFrames = _GameObject.GetComponent<Animation>()[AnimationName].length / FRAME_TIME;

    if (Events.Count == 0)
    {
      return true;
    }

    while(Events.Count > 0 && Events.Peek().Frame > animationFrames)
    {
      Events.Pop();
    }
    return Events.Count == 0;
  }

  /// <summary>
  /// Advances RunningTime, then returns false as soon as the clip stops playing, so the owner drops
  /// this timer.
  /// </summary>
  public bool Update(ref List<string> someRecentCalls, ref List<float> someRecentCallDurations)
  {
    RunningTime += TimeHandler.GetInstance().DeltaTime;
    bool isPlaying = _GameObject.GetComponent<Animation>().IsPlaying(AnimationName);
    if (!isPlaying)
    {
      // Animation finished?
      return false;
    }

    float animationFrames = _GameObject.GetComponent<Animation>()[AnimationName].length / FRAME_TIME;
    // Frame within the current loop: for a 2 s, 48-frame clip at time 5 s, two loops are complete
    // and 1 s remains, so 48 × 0.5 gives frame 24.
    int numberOfTimesPlayed = (int)(_GameObject.GetComponent<Animation>()[AnimationName].time / _GameObject.GetComponent<Animation>()[AnimationName].length);
    CurrentAnimationFrame = Mathf.RoundToInt(animationFrames * ((_GameObject.GetComponent<Animation>()[AnimationName].time - numberOfTimesPlayed * _GameObject.GetComponent<Animation>()[AnimationName].length) / _GameObject.GetComponent<Animation>()[AnimationName].length));
    CheckIfChouldTriggerAnimationEvent(CurrentAnimationFrame, ref someRecentCalls, ref someRecentCallDurations);

    return true;
  }
  int loopId;
  /// <summary>
  /// Fires the top event once its frame is at or before aCurrentFram. ComandAndValue alternates
  /// command and value, so commands sit at even slots. The first recognised command is handled,
  /// then the event is popped and the method returns. At most one event fires per call, so a
  /// backlog drains one event per frame.
  /// </summary>
  public void CheckIfChouldTriggerAnimationEvent(int aCurrentFram, ref List<string> someRecentCalls, ref List<float> someRecentCallDurations)
  {
    if (Events != null && Events.Count > 0)
    {
      LzAnimationEvent nextEvent = Events.Peek();
      if (nextEvent.Frame <= aCurrentFram)
      {
        for (int i = 0; i < nextEvent.ComandAndValue.Count; i+=2)
        {
          string currentCommand = nextEvent.ComandAndValue[i];
          if (currentCommand == "Function")
          {
            string currentValue = nextEvent.ComandAndValue[i+1];
            // A plain function whose name is still in the shared recent list is skipped but still
            // popped. The dispatcher gets the first try, and if it reports not handled, the name
            // is sent as a Unity message.
            if (!someRecentCalls.Contains(currentValue))
            {
              if (!_AnimEventDispatcher.HandleFunctionCall(currentValue, null))
              {
                _AnimEventDispatcher.SendMessage(currentValue);
              }
              // Names containing Step stay in the recent list for about 0.2 s of the owner's
              // countdown; others get 0 and are cleared on the owner's next Update.
              if (currentValue.Contains("Step"))
              {
                someRecentCallDurations.Add(0.2f);
              }
              else
              {
                someRecentCallDurations.Add(0f);
              }
              someRecentCalls.Add(currentValue);
            }
            Events.Pop();
            return;
          }
          else if (currentCommand == "FunctionWithArguments")
          {
            string currentValue = nextEvent.ComandAndValue[i + 1];
            // Argument calls skip the recent-call check and pass otherValues along.
            if (!_AnimEventDispatcher.HandleFunctionCall(currentValue, nextEvent.otherValues))
            {
              _AnimEventDispatcher.SendMessage(currentValue, nextEvent.otherValues);
            }
            Events.Pop();
            return;
          }
          else if (currentCommand == "Sound")
          {
            string currentValue = nextEvent.ComandAndValue[i+1];
            GameObject soundSource = null;
            // A |3d marker in the name makes the sound play from this object; the marker is
            // stripped before the event name is passed on.
            if (currentValue.Contains("|3d"))
            {
              soundSource = _GameObject;
              currentValue = currentValue.Replace("|3d", string.Empty);
            }
            Singleton<SoundManager>.GetInstance.PlaySoundEvent(currentValue, true, false, soundSource);
            Events.Pop();
            return;
          }
          else if (nextEvent.ComandAndValue[0] == "Particle")
          {
            string childName = (string)nextEvent.otherValues[0];
            Transform effectParent = Seltalio.Common.Utility.TransformUtility.FindChild(_GameObject.transform, childName);
            Singleton<EffectManager>.GetInstance.PlayPooledEffect(nextEvent.ComandAndValue[1], effectParent);
            Events.Pop();
            return;
          }
        }
      }
    }
  }

  /// <summary>
  /// Pops events the clip has already passed, so a timer created mid-play does not fire them. It
  /// does nothing if the clip is not playing.
  /// </summary>
  private void RemovePassedFrames()
  {
    RunningTime += TimeHandler.GetInstance().DeltaTime;
    bool isPlaying = _GameObject.GetComponent<Animation>().IsPlaying(AnimationName);
    if (!isPlaying)
    {
      // Animation finished?
      return ;
    }

    float animationFrames = _GameObject.GetComponent<Animation>()[AnimationName].length / FRAME_TIME;
    int numberOfTimesPlayed = (int)(_GameObject.GetComponent<Animation>()[AnimationName].time / _GameObject.GetComponent<Animation>()[AnimationName].length);
    // Same frame calculation as Update, minus one.
    CurrentAnimationFrame = Mathf.RoundToInt(animationFrames * ((_GameObject.GetComponent<Animation>()[AnimationName].time - numberOfTimesPlayed * _GameObject.GetComponent<Animation>()[AnimationName].length) / _GameObject.GetComponent<Animation>()[AnimationName].length)) -1;

    if (Events != null && Events.Count > 0)
    {
      while (Events.Count > 0 )
      {
        LzAnimationEvent nextEvent = Events.Peek();
        // Events more than 3 frames behind are discarded: at computed frame 19, an event at 15
        // goes (18 < 19) while one at 16 stays.
        if (nextEvent.Frame + 3 < CurrentAnimationFrame)
        {
          Events.Pop();
        }
        else
        {
          break;
        }
      }
    }
    // Update recomputes the frame before reading it, so this extra decrement does not carry into
    // firing.
    if (Events.Count == 0)
    {
      CurrentAnimationFrame--;
    }
  }
    
  /// <summary>
  /// Returns the live stack, so callers that pop from it change what this timer fires.
  /// </summary>
  public Stack<LzAnimationEvent> GetEvents()
  {
    return Events;
  }
}
