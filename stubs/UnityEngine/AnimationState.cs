// Stand-in for the Unity engine's AnimationState (UnityEngine): one clip's playback inside an Animation.
// Time runs lazily from the game clock (Time.time): each read advances the state by the game time passed since
// the last read, times speed. A state that is not looping stops (disabled, time back to 0) once its time passes
// the clip length; Loop, PingPong and ClampForever keep playing.
namespace UnityEngine
{
	public class AnimationState
	{
		internal Animation owner;
		private AnimationClip _clip;
		private float _time;
		private float _speed = 1f;
		private bool _enabled;
		private float _stamp;
		private WrapMode _wrapMode;

		// For copies made field by field when a GameObject is instantiated.
		private AnimationState()
		{
		}

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			_clip = clip;
			this.name = name;
			weight = 0f;
			_wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
			_stamp = Now();
		}

		public string name { get; set; }

		public AnimationClip clip
		{
			get { return _clip; }
		}

		public float length
		{
			get { return _clip != null ? _clip.length : 0f; }
		}

		public float time
		{
			get
			{
				Advance();
				return _time;
			}
			set
			{
				Advance();
				_time = value;
			}
		}

		public float normalizedTime
		{
			get
			{
				float len = length;
				return len > 0f ? time / len : 0f;
			}
			set { time = value * length; }
		}

		public float speed
		{
			get { return _speed; }
			set
			{
				Advance();
				_speed = value;
			}
		}

		public bool enabled
		{
			get
			{
				Advance();
				return _enabled;
			}
			set
			{
				Advance();
				_enabled = value;
			}
		}

		public float weight { get; set; }

		public int layer { get; set; }

		public WrapMode wrapMode
		{
			get { return _wrapMode; }
			set
			{
				Advance();
				_wrapMode = value;
			}
		}

		public AnimationBlendMode blendMode { get; set; }

		internal bool IsPlayingNow
		{
			get
			{
				Advance();
				return _enabled;
			}
		}

		internal void Start(bool rewind)
		{
			Advance();
			if (rewind || !_enabled)
			{
				_time = _speed < 0f ? length : 0f;
			}
			_enabled = true;
			weight = 1f;
		}

		internal void Halt()
		{
			Advance();
			_enabled = false;
			_time = 0f;
			weight = 0f;
		}

		internal WrapMode EffectiveWrapMode
		{
			get
			{
				if (_wrapMode != WrapMode.Default)
				{
					return _wrapMode;
				}
				if (owner != null && owner.wrapMode != WrapMode.Default)
				{
					return owner.wrapMode;
				}
				return _clip != null ? _clip.wrapMode : WrapMode.Default;
			}
		}

		private static float Now()
		{
			return Time.time;
		}

		private void Advance()
		{
			float now = Now();
			float dt = now - _stamp;
			if (dt <= 0f)
			{
				return;
			}
			_stamp = now;
			if (!_enabled)
			{
				return;
			}
			_time += dt * _speed;
			WrapMode mode = EffectiveWrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
			{
				return;
			}
			float len = length;
			if ((_speed >= 0f && _time >= len) || (_speed < 0f && _time <= 0f))
			{
				_enabled = false;
				_time = 0f;
				weight = 0f;
				if (owner != null)
				{
					owner.OnStateFinished(this);
				}
			}
		}

		// Lets `if (anim["name"])` test that the state exists, as the engine's tracked references do.
		public static implicit operator bool(AnimationState state)
		{
			return state != null;
		}
	}
}
