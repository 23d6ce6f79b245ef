// Stand-in for the Unity engine's legacy Animation component (UnityEngine): a set of named AnimationStates over
// clips. Playing poses nothing; a state reports playing for its clip length in game time (see AnimationState),
// then stops unless it loops. CrossFade and Blend switch at once (no fade time is simulated). A prefab file
// lists the component's clips as "m_Animations" (Resources paths or inline AnimationClip objects).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> _states = new List<AnimationState>();
		private readonly List<string> _queue = new List<string>();
		private AnimationClip _clip;
		private bool _startingQueued;

		// The clips serialized with the component; taken in as states when the component is first asked.
		[SerializeField] private AnimationClip[] m_Animations;

		public Animation()
		{
			playAutomatically = true;
		}

		// The default clip, played by Play() without a name.
		public AnimationClip clip
		{
			get { return _clip; }
			set
			{
				_clip = value;
				if (value != null && Find(value.name) == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		public bool playAutomatically { get; set; }

		public WrapMode wrapMode { get; set; }

		public AnimationCullingType cullingType { get; set; }

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public bool isPlaying
		{
			get
			{
				StartQueued();
				for (int i = 0; i < _states.Count; i++)
				{
					if (_states[i].IsPlayingNow)
					{
						return true;
					}
				}
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null || newName == null)
			{
				return;
			}
			AnimationState old = Find(newName);
			if (old != null)
			{
				_states.Remove(old);
			}
			_states.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(AnimationClip clip)
		{
			_states.RemoveAll(s => s.clip == clip);
			if (_clip == clip)
			{
				_clip = null;
			}
		}

		public void RemoveClip(string clipName)
		{
			_states.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = Find(name);
			return state != null ? state.clip : null;
		}

		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			if (_clip == null)
			{
				return false;
			}
			return Play(_clip.name, mode);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		// A state that is already playing goes on from its time; a stopped one starts from 0.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return false;
			}
			StopOthers(state, mode);
			_queue.Remove(animation);
			state.Start(false);
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		// Starts the clip once the states of its layer have finished (checked whenever this component is asked).
		public AnimationState CrossFadeQueued(string animation)
		{
			return CrossFadeQueued(animation, 0.3f);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return null;
			}
			if (!AnyPlayingInLayer(state.layer, null))
			{
				Play(animation);
			}
			else if (!_queue.Contains(animation))
			{
				_queue.Add(animation);
			}
			return state;
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return;
			}
			if (targetWeight > 0f)
			{
				state.Start(false);
				state.weight = targetWeight;
			}
			else
			{
				state.Halt();
			}
		}

		public void Stop()
		{
			_queue.Clear();
			for (int i = 0; i < _states.Count; i++)
			{
				_states[i].Halt();
			}
		}

		public void Stop(string name)
		{
			_queue.Remove(name);
			AnimationState state = Find(name);
			if (state != null)
			{
				state.Halt();
			}
		}

		public void Sample()
		{
		}

		public bool IsPlaying(string name)
		{
			StartQueued();
			AnimationState state = Find(name);
			return state != null && state.IsPlayingNow;
		}

		public IEnumerator GetEnumerator()
		{
			TakeSerializedClips();
			return new List<AnimationState>(_states).GetEnumerator();
		}

		// With playAutomatically the default clip starts whenever the component becomes enabled on an active object.
		private void OnEnable()
		{
			if (playAutomatically && _clip != null && !isPlaying)
			{
				Play();
			}
		}

		internal void OnStateFinished(AnimationState state)
		{
			StartQueued();
		}

		private void TakeSerializedClips()
		{
			if (m_Animations == null)
			{
				return;
			}
			AnimationClip[] clips = m_Animations;
			m_Animations = null;
			foreach (AnimationClip c in clips)
			{
				if (c != null && Find(c.name) == null)
				{
					AddClip(c, c.name);
				}
			}
		}

		private AnimationState Find(string name)
		{
			TakeSerializedClips();
			if (name == null)
			{
				return null;
			}
			for (int i = 0; i < _states.Count; i++)
			{
				if (_states[i].name == name)
				{
					return _states[i];
				}
			}
			return null;
		}

		private bool AnyPlayingInLayer(int layer, AnimationState except)
		{
			for (int i = 0; i < _states.Count; i++)
			{
				AnimationState s = _states[i];
				if (s != except && s.layer == layer && s.IsPlayingNow)
				{
					return true;
				}
			}
			return false;
		}

		private void StartQueued()
		{
			if (_queue.Count == 0 || _startingQueued)
			{
				return;
			}
			_startingQueued = true;
			try
			{
				AnimationState state = Find(_queue[0]);
				if (state == null)
				{
					_queue.RemoveAt(0);
				}
				else if (!AnyPlayingInLayer(state.layer, state))
				{
					_queue.RemoveAt(0);
					StopOthers(state, PlayMode.StopSameLayer);
					state.Start(true);
				}
			}
			finally
			{
				_startingQueued = false;
			}
		}

		private void StopOthers(AnimationState keep, PlayMode mode)
		{
			for (int i = 0; i < _states.Count; i++)
			{
				AnimationState s = _states[i];
				if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer))
				{
					s.Halt();
				}
			}
		}
	}
}
