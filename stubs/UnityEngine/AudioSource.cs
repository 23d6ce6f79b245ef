// Stand-in for the Unity engine's AudioSource (UnityEngine): plays nothing, but keeps the state the game reads.
// Once played, it reports playing while its time runs (unscaled game time, so a timeScale of 0 does not hold it,
// times pitch) up to the clip length, then stops and rewinds unless it loops. Pause holds the time; Stop rewinds it.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private float _time;
		private float _stamp;
		private bool _playing;
		private bool _paused;
		private float _startAt = -1f;
		private float _pitch = 1f;
		private bool _loop;
		private AudioClip _clip;

		public AudioSource()
		{
			volume = 1f;
			playOnAwake = true;
			spatialBlend = 0f;
			minDistance = 1f;
			maxDistance = 500f;
			dopplerLevel = 1f;
			rolloffMode = AudioRolloffMode.Logarithmic;
			_stamp = Time.unscaledTime;
		}

		public AudioClip clip
		{
			get { return _clip; }
			set
			{
				Advance();
				_clip = value;
			}
		}

		public float volume { get; set; }

		public float pitch
		{
			get { return _pitch; }
			set
			{
				Advance();
				_pitch = value;
			}
		}

		public bool loop
		{
			get { return _loop; }
			set
			{
				Advance();
				_loop = value;
			}
		}

		public bool playOnAwake { get; set; }

		public float spatialBlend { get; set; }

		public float panStereo { get; set; }

		public float minDistance { get; set; }

		public float maxDistance { get; set; }

		public float dopplerLevel { get; set; }

		public AudioRolloffMode rolloffMode { get; set; }

		public bool bypassReverbZones { get; set; }

		public bool ignoreListenerPause { get; set; }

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
				_time = value < 0f ? 0f : value;
			}
		}

		public int timeSamples
		{
			get { return (int)(time * (_clip != null ? _clip.frequency : 44100)); }
			set { time = (float)value / (_clip != null ? _clip.frequency : 44100); }
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return _playing && !_paused && _startAt < 0f;
			}
		}

		// Starts the clip from the current time (0 unless set before), or restarts it if it is already playing.
		public void Play()
		{
			Advance();
			if (_playing && !_paused)
			{
				_time = 0f;
			}
			_playing = true;
			_paused = false;
			_startAt = -1f;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			_startAt = Time.unscaledTime + delay;
		}

		public void Stop()
		{
			Advance();
			_playing = false;
			_paused = false;
			_startAt = -1f;
			_time = 0f;
		}

		public void Pause()
		{
			Advance();
			if (_playing)
			{
				_paused = true;
			}
		}

		// A source with playOnAwake starts its clip whenever it becomes enabled on an active object.
		private void OnEnable()
		{
			if (playOnAwake && _clip != null && !isPlaying)
			{
				Play();
			}
		}

		private void Advance()
		{
			float now = Time.unscaledTime;
			float dt = now - _stamp;
			if (dt <= 0f)
			{
				return;
			}
			_stamp = now;
			if (!_playing || _paused)
			{
				return;
			}
			if (_startAt >= 0f)
			{
				if (now < _startAt)
				{
					return;
				}
				dt = now - _startAt;
				_startAt = -1f;
			}
			if (AudioListener.pause && !ignoreListenerPause)
			{
				return;
			}
			_time += dt * _pitch;
			float len = _clip != null ? _clip.length : 0f;
			if (_time >= len)
			{
				if (_loop && len > 0f)
				{
					_time %= len;
				}
				else if (!_loop)
				{
					_playing = false;
					_time = 0f;
				}
			}
		}
	}
}
