/*
 * Wraps an Animation component, by default the one on this object, adding event timers and timed
 * speed changes. Play, CrossFade and related calls start a clip and create an AnimationTimer for
 * it. Update advances every timer and drops those whose clip stopped. It also counts down the
 * shared recent-call list that timers use to suppress repeated function events, sets all states to
 * speed 0 while TimeHandler reports a pause, and drives two slow-down modes that restore the
 * clip's captured original speed when they end. Most playback methods do nothing when the clip is
 * unknown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.Common.Utility;

public class LazyAnimationList : MonoBehaviour
{
  const string RESOURCE_PATH = "Assets/Resources/";
  const string ANIMATION_PATH = "DorteVan/Animations/";
  public const bool USE_LAZY_LOAD = false;
  const bool ErrorOnMissingAnimations = true;

  /// <summary>
  /// Parallel lists: GetValue finds an id in keys and returns the value at the same index.
  /// </summary>
  public List<string> keys = new List<string>(0);
  public List<string> values = new List<string>(0);
  public  GameObject Target = null;

  string _LastPlayedAnimation = string.Empty;
  public string LastPlayedAnimation 
  { 
    get
    {
      return _LastPlayedAnimation;
    }
    set
    {
      _LastPlayedAnimation = value;
    }
  }

  Animation _targetAnim;
  /// <summary>
  /// Cached Animation of the target, fetched through _TargetGameObject so Target defaults to this
  /// object when unset.
  /// </summary>
  Animation targetAnim
  {
    get
    {
      if (_targetAnim == null)
      {
        _targetAnim = _TargetGameObject.GetComponent<Animation>();
      }
      return _targetAnim;
    }
  }

  /// <summary>
  /// Falls back to this object when Target is unset, and refetches the cached Animation whenever it
  /// is missing.
  /// </summary>
  public GameObject _TargetGameObject
  {
    get
    {
      if (Target == null)
      {
        Target = gameObject;
        _targetAnim = Target.GetComponent<Animation>();
      }
      else if (_targetAnim == null)
      {
        _targetAnim = Target.GetComponent<Animation>();
      }
      return Target;
    }
  }

  // list of animation timers
  private List<AnimationTimer> _AnimationTimers = new List<AnimationTimer>();
  /// <summary>
  /// Function names fired recently and their remaining seconds, kept index-aligned; timers add to
  /// both, and Update counts down and removes entries from both together.
  /// </summary>
  private List<string> _RecentCalls = new List<string>();
  private List<float> _RecentCallDurations = new List<float>();
  private float _CurrentAnimationOriginalSpeed = 0.8f;
  /// <summary>
  /// Slow-down countdowns use -1 as idle; any other value means that mode is running.
  /// </summary>
  private float _SlowDownResetTimer = -1.0f;
  private float _SlowDownHalfTime = -1.0f;
  private float _OffsetMidPoint = -1.0f;
  private string _CurrentAnimationName = string.Empty;
  #region Unity callbacks
  void Start()
  {
    if (Target == null)
    {
      Target = gameObject;
    }
    anim = GetComponent<Animation>();
  }

  bool _isPaused = false;
  private float _SlowDownResetTimerLinear = -1.0f;
  private float _SlowDownSpeed;
  Animation anim;

  void Update()
  {
    bool isPaused = TimeHandler.GetInstance().isPause;

    // Entries at or below zero are removed and the index is stepped back so the next entry is not
    // skipped; the others lose this frame's delta time.
    for(int i = 0; i < _RecentCallDurations.Count; i++)
    {
      if (_RecentCallDurations[i] <= 0)
      {
        _RecentCalls.RemoveAt(i);
        _RecentCallDurations.RemoveAt(i);
        i--;
      }
      else
      {
        _RecentCallDurations[i] -= Time.deltaTime;
      }
    }

    // Acts only when the pause state changes. Pausing sets every state to speed 0; resuming sets
    // every state to 1, not to the speed it had before.
    if (targetAnim != null && isPaused != _isPaused)
    {
      if (isPaused)
      {
        foreach (AnimationState state in targetAnim)
        {
          state.speed = 0f;
        }
      }
      else
      {
        foreach (AnimationState state in targetAnim)
        {
          state.speed = 1f;
        }
      }
      _isPaused = isPaused;
    }

    if (!TimeHandler.GetInstance().isPause)
    {
      // Walks backwards so removing a finished timer does not skip the next one; timers do not
      // advance while paused.
      for (int i = _AnimationTimers.Count -1; i >= 0 ; --i)
      {
        bool stillRunning = _AnimationTimers[i].Update(ref _RecentCalls, ref _RecentCallDurations);
        if (!stillRunning)
        {
          _AnimationTimers.RemoveAt(i);
        }
      }
    }

    // Curved slow-down: speed falls to a floor of 0.05 and climbs back over aSlowdownTime. With
    // time 1 and offset 0.1, the split point is 0.6. At 0.9 remaining, (0.9 − 0.6) / 0.4 gives
    // 0.75 of the original speed; at 0.3 remaining, 1 − 0.3 / 0.6 gives 0.5.
    if (_SlowDownResetTimer != -1.0f && !isPaused)
    {
      _SlowDownResetTimer -= Time.deltaTime;
      float addedHalfTime = _SlowDownHalfTime + _OffsetMidPoint;
      float doubleHalfTime = _SlowDownHalfTime * 2.0f;

      if (_SlowDownResetTimer > addedHalfTime)
      {
        float tempSlowDownHalfTime = doubleHalfTime - addedHalfTime;
        float timer = (_SlowDownResetTimer - addedHalfTime) / tempSlowDownHalfTime;
        float clampedSpeed = _CurrentAnimationOriginalSpeed * timer;
        if (clampedSpeed < 0.05)
        {
          clampedSpeed = 0.05f;
        }
        targetAnim[_CurrentAnimationName].speed = clampedSpeed;
      }
      else
      {
        float timer = _SlowDownResetTimer / (addedHalfTime);
        float clampedSpeed = _CurrentAnimationOriginalSpeed * (1.0f - timer);
        if (clampedSpeed < 0.05)
        {
          clampedSpeed = 0.05f;
        }
        targetAnim[_CurrentAnimationName].speed = clampedSpeed;
      }

      // On expiry the original speed returns; the shared name and speed are cleared only if the
      // linear mode is idle too, since it restores from them.
      if (_SlowDownResetTimer < 0f)
      {
        targetAnim[_CurrentAnimationName].speed = _CurrentAnimationOriginalSpeed;
        _SlowDownResetTimer = -1.0f;
        if (_SlowDownResetTimerLinear == -1.0f)
        {
          _CurrentAnimationOriginalSpeed = 0f;
          _CurrentAnimationName = string.Empty;
        }
      }
    }
    // Linear mode holds one fixed speed for the whole duration, then restores the original.
    if (_SlowDownResetTimerLinear != -1.0f && !isPaused)
    {
      _SlowDownResetTimerLinear -= Time.deltaTime;
      targetAnim[_CurrentAnimationName].speed = _SlowDownSpeed;
      if (_SlowDownResetTimerLinear < 0f)
      {
        targetAnim[_CurrentAnimationName].speed = _CurrentAnimationOriginalSpeed;
        _SlowDownResetTimerLinear = -1.0f;
        if (_SlowDownResetTimer == -1.0f)
        {
          _CurrentAnimationOriginalSpeed = 0f;
          _CurrentAnimationName = string.Empty;
        }
        _SlowDownSpeed = 1f;
      }
    }
  

  }
  #endregion

  /// <summary>
  /// Captures the clip's current speed as the original only when no slow-down is running or a
  /// different clip is named, so a call during an active slow-down does not take the lowered speed
  /// as original. A zero duration is ignored.
  /// </summary>
  public void SlowDownAnimationForTime(string aAnimationName, float aSpeed, float aSlowdownTime, float aOffsetMidPoint)
  {
    if (aSlowdownTime == 0.0f)
      return;

    if ((_SlowDownResetTimer == -1.0f && _SlowDownResetTimerLinear == -1.0f) || _CurrentAnimationName != aAnimationName)
    {
      _CurrentAnimationOriginalSpeed = targetAnim[aAnimationName].speed;
    }
    _CurrentAnimationName = aAnimationName;
    _SlowDownResetTimer = aSlowdownTime;
    _SlowDownHalfTime = aSlowdownTime / 2.0f;
    _OffsetMidPoint = aOffsetMidPoint;
  }

  public void SlowDownAnimationForTimeLinear(string aAnimationName, float aSpeed, float aSlowdownTime)
  {
    if (aSlowdownTime == 0.0f)
      return;
    // Same capture rule as the curved mode; a zero duration returns before anything is stored.
    _SlowDownSpeed = aSpeed;
    if ((_SlowDownResetTimer == -1.0f && _SlowDownResetTimerLinear == -1.0f) || _CurrentAnimationName != aAnimationName)
    {
      _CurrentAnimationOriginalSpeed = targetAnim[aAnimationName].speed;
    }
    _CurrentAnimationName = aAnimationName;
    _SlowDownResetTimerLinear = aSlowdownTime;
    _SlowDownHalfTime = aSlowdownTime / 2.0f;
  }

  /// <summary>
  /// Clears every timer first, so only the new one remains afterwards.
  /// </summary>
  public void AddToAnimationTimer(string aAnimationName, List<LzAnimationEvent> someEvents)
  {
    _AnimationTimers.Clear();
    if (IsPlaying(aAnimationName))
    {
      for (int i = _AnimationTimers.Count - 1; i >= 0; --i)
      {
        if (_AnimationTimers[i].AnimationName == aAnimationName)
        {
          _AnimationTimers.RemoveAt(i);
        }
      }
    }
    // Callers start the clip first, so the constructor sees it playing and can skip events already
    // passed.
    AnimationTimer animTimer = new AnimationTimer(aAnimationName, someEvents, _TargetGameObject);
    _AnimationTimers.Add(animTimer);
  }

  /// <summary>
  /// Replaces the timer of a playing clip only once that timer reports IsDone, i.e. the clip
  /// entered a new loop with no events left; a clip without a timer gets none here.
  /// </summary>
  public void UpdateAnimationTimer(string aAnimationName, List<LzAnimationEvent> someEvents)
  {
    if (IsPlaying(aAnimationName))
    {
      for (int i = _AnimationTimers.Count - 1; i >= 0; --i)
      {
        if (_AnimationTimers[i].AnimationName == aAnimationName)
        {
          if (_AnimationTimers[i].IsDone())
          {
            _AnimationTimers.RemoveAt(i);
            AnimationTimer animTimer = new AnimationTimer(aAnimationName, someEvents, _TargetGameObject);
            _AnimationTimers.Add(animTimer);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// True when no timer remains, which UpdateCrossFade uses to choose between adding and renewing.
  /// </summary>
  public bool NeedsNewAnimations()
  {
    return _AnimationTimers.Count == 0;
  }

  public void AddToAnimationTimer(string aAnimationName)
  {
    AddToAnimationTimer(aAnimationName, new List<LzAnimationEvent>());
  }


  /// <summary>
  /// Yields null rather than a state when the clip is unknown.
  /// </summary>
  public AnimationState this[string id]
  {
    get
    {
      if (AssertClip(id))
      {
        return targetAnim[id];
      }
      return null;
    }
  }

  public AnimationClip GetClip(string id)
  {
    if (AssertClip(id))
    {
      return targetAnim[id].clip;
    }
    return null;
  }

  public bool Exists(string id)
  {
    if (targetAnim[id] == null)
      return false;
    return true;
  }

  public bool AssertClip(string id)
  {
    if ((targetAnim[id] == null) &&
        (targetAnim[id] == null))
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Adds the clip under id only when no state is named after clip.name.
  /// </summary>
  public void SetClip(string id, AnimationClip clip)
  {
    if (!targetAnim[clip.name])
    {
      targetAnim.AddClip(clip, id);
    }
  }

  public List<AnimationTimer> GetAnimationTimers()
  {
    return _AnimationTimers;
  }

  public bool isPlaying
  {
    get
    {
      return targetAnim.isPlaying;
    }
  }

  public bool IsPlaying(string id)
  {
    return (AssertClip(id) && targetAnim.IsPlaying(id));
  }

  public void Play()
  {
    if (targetAnim.clip != null)
    {
      targetAnim.Play();
      AddToAnimationTimer(targetAnim.clip.name);
    }
  }

  public void Play(string id, List<LzAnimationEvent> someEvents)
  {
    if (AssertClip(id))
    {
      targetAnim.Play(id);
      AddToAnimationTimer(id, someEvents);
      LastPlayedAnimation = id;
    }
  }

  public void Play(string id)
  {
    if (AssertClip(id))
    {
      targetAnim.Play(id);
      AddToAnimationTimer(id);
      LastPlayedAnimation = id;
    }
  }

  /// <summary>
  /// Clears timers unless keepAnimationTimers is set; in that case no new timer is made and the
  /// existing ones keep firing. Clips with parried in the name restart from time 0.
  /// </summary>
  public void CrossFade(string id, List<LzAnimationEvent> someEvents, float aFadeTime, bool keepAnimationTimers = false)
  {
    if (!keepAnimationTimers)
    {
      _AnimationTimers.Clear();
    }
    if (AssertClip(id))
    {
      targetAnim.CrossFade(id, aFadeTime);
      if (!keepAnimationTimers)
      {
        AddToAnimationTimer(id, someEvents);
      }

      if (id.Contains("parried"))
      {
        targetAnim[id].time = 0f;
      }

      LastPlayedAnimation = id;
    }
  }
  /// <summary>
  /// For repeated calls on the last played clip: adds a timer when none exists, otherwise renews it
  /// at each new loop.
  /// </summary>
  public void UpdateCrossFade(string id, List<LzAnimationEvent> someEvents)
  {
    if (LastPlayedAnimation == id)
    {
      if (NeedsNewAnimations())
      {
        AddToAnimationTimer(id, someEvents);
      }
      else
      {
        UpdateAnimationTimer(id, someEvents);
      }
    }
  }

  public void CrossFade(string id, float fadeLength, bool keepAnimationTimers = false)
  {
    if (!keepAnimationTimers)
    {
      _AnimationTimers.Clear();
    }
    if (this.AssertClip(id))
    {
      targetAnim.CrossFade(id, fadeLength);
      if (!keepAnimationTimers)
      {
        AddToAnimationTimer(id);
      }
      LastPlayedAnimation = id;
    }
  }

  /// <summary>
  /// Clears timers and adds none, so a queued clip fires no events.
  /// </summary>
  public void CrossFadeQueued(string id)
  {
    _AnimationTimers.Clear();
    if (this.AssertClip(id))
    {
      targetAnim.CrossFadeQueued(id);
      LastPlayedAnimation = id;
    }
  }

  public void CrossFade(string id)
  {
    _AnimationTimers.Clear();
    if (this.AssertClip(id))
    {
      targetAnim.CrossFade(id);
      AddToAnimationTimer(id);
      LastPlayedAnimation = id;
    }
  }

  public void Blend(string animationName, float weight, float fadeLen)
  {
    // Blending also clears every timer without adding one.
    _AnimationTimers.Clear();
    if (this.AssertClip(animationName))
    {
      targetAnim.Blend(animationName, weight, fadeLen);
    }
  }

  public void Stop(string id)
  {
    if (this.AssertClip(id))
    {
      targetAnim.Stop(id);
      for (int i = _AnimationTimers.Count - 1; i >= 0; --i)
      {
        if (_AnimationTimers[i].AnimationName == id)
        {
          _AnimationTimers.RemoveAt(i);
        }
      }
    }
  }

  public void Stop()
  {
    // Only timers for the component's default clip are removed.
    targetAnim.Stop();
    for (int i = _AnimationTimers.Count - 1; i >= 0; --i)
    {
      if (targetAnim.clip != null && _AnimationTimers[i].AnimationName == targetAnim.clip.name)
      {
        _AnimationTimers.RemoveAt(i);
      }
    }
  }

  public void StopAll()
  {
    foreach (AnimationState _anim in targetAnim)
    {
      if (this.AssertClip(_anim.name))
      {
        targetAnim.Stop(_anim.clip.name);
      }
    }
  }

  public void SetAnimationSpeed(string id, float speed)
  {
    if (this.AssertClip(id))
    {
      AnimationState state = targetAnim[id];
      state.speed = speed;
    }
  }


  [ContextMenu("Copy From Animations")]
  void CopyFromAnimations()
  {
  }
  public void AddClip2(AnimationClip clip)
  {
    return;
  }

  public void AddClip(AnimationClip clip)
  {
  }
  void AddValue(string id, string item)
  {
    TupleFunctions<string, string>.Add(ref keys, ref values, id, item);
  }
  /// <summary>
  /// An unknown id falls back to the first value; with an empty values list the indexer throws.
  /// </summary>
  public string GetValue(string id)
  {
    int index = keys.IndexOf(id);
    if (index < 0 || index >= values.Count)
    {
      return values[0];
    }
    return values[index];
  }
}
