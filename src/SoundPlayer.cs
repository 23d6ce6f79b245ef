/*
 * Creates, tracks, fades and destroys Unity AudioSources for one-shot, looping, 3D and voice-over
 * sounds, and moves one shared audio listener each frame. Each played clip gets its own new
 * GameObject with an AudioSource, recorded as a ClipInfo in m_activeAudio together with its
 * unscaled volume. Every frame Update first steps the cutscene fade levels, drains the
 * fade-and-destroy list, follows pause changes and then calls UpdateActiveAudio. UpdateActiveAudio
 * recomputes each tracked volume through GetVolume, which multiplies master volumes, cutscene
 * levels, the global volume modifier and the master music fade. Init must run first, because it
 * creates the lists that Play, Fade and UpdateActiveAudio index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour
{
	/// <summary>
	/// Chooses which object LateUpdate copies the listener transform from; Update sets it every
	/// frame from the player status.
	/// </summary>
	public enum ListenerSource
	{
		GAMECAMERA,
		HERO
	}

	/// <summary>
	/// Per-sound record: defaultVolume is the unscaled volume that GetVolume rescales every frame,
	/// and duration and totalDuration are the elapsed and full seconds of a fade in or fade out.
	/// </summary>
	public class ClipInfo
	{
		public AudioSource	source		{set; get;}
		public float		defaultVolume		{set; get;}
		public SoundType	soundType { set; get; }
		public bool			fadeIn {set; get;}
		public bool			fadeOut { set; get; }
		public float		duration { set; get; }
		public float		totalDuration { set; get; }
		public SoundCategory category { set; get; }
	}

	/// <summary>
	/// When this is CATEGORY_UI, GetVolume leaves UI sounds unscaled and scales every other
	/// category by _currentVolume.
	/// </summary>
	public SoundCategory								currentCategory								= SoundCategory.CATEGORY_UNDEFINED;
	/// <summary>
	/// Target of the global volume fade; _currentVolume moves toward it in UpdateActiveAudio.
	/// </summary>
	public float										m_volumeMod;
	/// <summary>
	/// Filled by UpdateAmbientSounds; these volumes are refreshed every frame but never faded.
	/// </summary>
	public List<ClipInfo>								m_environmentActiveAudio;
	/// <summary>
	/// Sources handed off by OnSceneChange; Update lowers each one's volume by 2 per second and
	/// destroys it at zero.
	/// </summary>
	public List<ClipInfo>								m_fadeAndDestroy	 						= new List<ClipInfo>();
	public List<ClipInfo>								m_activeAudio;
	public SoundValues									m_soundValues;
	
	private AudioSource									m_activeMusic;
	private bool										_paused;
	private bool										_useRealTime;
	private float										musicMasterVolume							= 1.0f;
	private float										soundMasterVolume							= 1.0f;
	/// <summary>
	/// masterMusicFadePrevius is the start level and masterMusicFade the target of the master music
	/// fade, interpolated in GetVolume by masterMusicFadeTime over masterMusicFadeDuration.
	/// </summary>
	private float										masterMusicFade								= 1.0f;
	private float										masterMusicFadePrevius						= 1.0f;
	private float										masterMusicFadeDuration;
	private float										masterMusicFadeTime;
	/// <summary>
	/// Targets of the cutscene fade; the cutsceneCurrent levels below step toward them in
	/// UpdateCinematicFade.
	/// </summary>
	private float										cutsceneMusicFade							= 1.0f;
	private float										cutsceneSoundFade							= 1.0f;
	private float										cutsceneCurrentMusicFade					= 1.0f;
	private float										cutsceneCurrentSoundFade					= 1.0f;
	private bool										cutsceneFadeActive;
	private bool										cutsceneEndFade;
	private bool										cutsceneFadeDownMusic						= true;
	private bool										cutsceneFadeDownSound						= true;
	/// <summary>
	/// When true, the cutscene fade has no countdown and holds until RemoveCutsceneFade is called.
	/// </summary>
	private bool										lastsUntilEndOfCutscene;
	private float										cutsceneFadeDuration						= 1.0f;
	private float										musicCutsceneFadeSpeed						= 1.0f;
	private float										soundCutsceneFadeSpeed						= 1.0f;
	private bool										cutsceneWaitForPopup;
	private Transform									_audioListener;
	private Transform									_persistentRootParent;
	private ListenerSource								_listenerSource;
	private bool										useUICutsceneFade;
	/// <summary>
	/// Start level, elapsed seconds and full length of the global volume fade that drives
	/// _currentVolume.
	/// </summary>
	private float										_previusVolume;
	private float										_fadeDuration;
	private float										_fadeTotalDuration;
	private float										_currentVolume								= 1.0f;
	private bool										_placeUnderFollower;

	/// <summary>
	/// Applies a logarithmic rolloff between 150 and 1500 units, a low doppler level, the clip and
	/// the already scaled volume; the 3D branch of Play later narrows the distances.
	/// </summary>
	private static void SetSource(ref AudioSource source, AudioClip clip, float volume)
	{
		source.rolloffMode										= AudioRolloffMode.Logarithmic;
		source.dopplerLevel										= 0.2f;
		source.minDistance 										= 150;
		source.maxDistance 										= 1500;
		source.clip												= clip;
		source.volume											= volume;
	}

	/// <summary>
	/// Finds a scene object named "__AudioListener" or creates one carrying an AudioListener, keeps
	/// it across scene loads and caches it; OnSceneChange reads the cached field directly, so it
	/// relies on this getter having run, as LateUpdate does every frame.
	/// </summary>
	private Transform audioListener
	{
		get
		{
			if ( _audioListener == null )
			{
				GameObject result								= GameObject.Find("__AudioListener");
				if (result != null)
				{
					_audioListener								= result.transform;
				}

				if ( _audioListener == null )
				{
					GameObject rootGO							= new GameObject("__AudioListener", typeof(AudioListener));
					DontDestroyOnLoad(rootGO);
					_audioListener								= rootGO.transform;
				}
			}
			return _audioListener;
		}
	}

	/// <summary>
	/// With a persistent root that has a FollowGameCamera child, only the current parent is
	/// remembered; without a root the player is parented to the main camera at local origin. Then
	/// the lists are created and a fresh SoundValues is filled from the "Data/soundValues"
	/// resource.
	/// </summary>
	public void Init(GameObject aPersistantRoot)
	{
		GameObject gameCamera									= GameObject.FindGameObjectWithTag("MainCamera");
		m_soundValues											= ScriptableObject.CreateInstance <SoundValues>();
		
		if ( aPersistantRoot != null )
		{
			FollowGameCamera cameraToFollow						= aPersistantRoot.GetComponentInChildren<FollowGameCamera>();
			if ( cameraToFollow != null )
			{
				_persistentRootParent							= transform.parent;
			}
		}
		else if (gameCamera != null)
		{
			transform.parent = GameObject.FindGameObjectWithTag("MainCamera").transform;
			transform.localPosition 							= new Vector3 (0, 0, 0);
		}
		
		m_environmentActiveAudio 								= new List<ClipInfo>();
		m_activeAudio											= new List<ClipInfo>();
		m_volumeMod												= 1.0f;
		m_activeMusic											= null;
		SoundValues loadedValues								= Resources.Load("Data/soundValues") as SoundValues;
		m_soundValues.CopyDataFrom(loadedValues);
		
		if (m_soundValues == null)
		{
			Debug.Log("Faild to load sound values");
		}

		// _previusVolume starts at 0 and _fadeDuration at 0, so the first frames fade the global
		// volume from 0 up to m_volumeMod 1 over Master_Fade_Duration seconds.
		_fadeTotalDuration										= m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Master_Fade_Duration);
	}

	/// <summary>
	/// Waits timeDelay seconds once, then plays through the immediate Play overload; the
	/// AudioSource it returns is not passed on.
	/// </summary>
	IEnumerator PlayAfterTime(AudioClip clip, float volume, Vector3 soundOrigin, float timeDelay, bool aRandomPitch, SoundType aType, float aRandomStartValue, SoundCategory aCategory, GameObject is3dSound, bool useSpecificTime = false)
	{
		bool firstEnter											= true;
		
		if (firstEnter)
		{
			firstEnter											= false;
			// The coroutine waits timeDelay seconds here.
			yield return new WaitForSeconds(timeDelay);
		}

		Play(clip, volume, soundOrigin, aRandomPitch, aType, aRandomStartValue, aCategory, is3dSound, useSpecificTime);
		yield return null;
	}

	/// <summary>
	/// A delay above zero routes through the coroutine, so the caller gets no AudioSource back; the
	/// Unity null check makes calls on a destroyed player do nothing.
	/// </summary>
	public void Play (AudioClip clip, float volume, Vector3 position, float aDelayTime, bool aRandomPitch, SoundType aType, float aRandomStartValue, SoundCategory aCategory, GameObject is3dSound, bool useSpecificTime = false)
	{
		if(this != null)
		{
			if(aDelayTime > 0.0f)
			{
				StartCoroutine( PlayAfterTime(clip, volume, position, aDelayTime, aRandomPitch, aType, aRandomStartValue, aCategory, is3dSound, useSpecificTime) );
			}
			else
			{
				Play(clip, volume, position, aRandomPitch, aType, aRandomStartValue, aCategory, is3dSound, useSpecificTime);
			}
		}
	}
	
	/// <summary>
	/// Spawns a child object named "Audio: " plus the clip name, scales the volume through
	/// GetVolume, registers a ClipInfo holding the unscaled volume and starts playback; returns
	/// null for a null clip.
	/// </summary>
	public AudioSource Play (AudioClip clip, float volume, Vector3 position, bool randomPitch, SoundType type, float aRandomStartValue, SoundCategory aCategory, GameObject is3dSound, bool useSpecificTime = false)
	{
		if (clip != null)
		{
			GameObject audioObject								= new GameObject("Audio: " + clip.name);
			audioObject.transform.position 						= position;
			audioObject.transform.parent							= transform;
			AudioSource source									= audioObject.AddComponent<AudioSource>();

			if (randomPitch)
			{
				// Random.Range(1, 100) yields an integer 1 to 99, mapped to about -0.98 to 0.96;
				// for 50 the exponent is 0, giving pitch 1, and for 99 it is 0.98, giving about
				// 1.058.
				float randomPitchValue							= Random.Range ( 1, 100 ) / 100.0f * (2.0f ) - 1.0f;
				source.pitch									= Mathf.Pow (1.05946f, randomPitchValue );
			}

			float newVolume										= GetVolume(volume, aCategory);
			
			SetSource(ref source, clip, newVolume);
			// A 3D sound gets full spatial blend, a 5 to 50 unit range, and is parented to and
			// placed on the given object so it moves with it.
			if ( is3dSound != null )
			{
				source.spatialBlend 							= 1.0f;
				source.minDistance								= 5.0f;
				source.maxDistance								= 50.0f;
				audioObject.transform.parent						= is3dSound.transform;
				audioObject.transform.position					= is3dSound.transform.position;
			}

			if ( aCategory == SoundCategory.CATEGORY_MUSIC || aCategory == SoundCategory.CATEGORY_UI )
			{
				source.bypassReverbZones						= true;
			}

			// With useSpecificTime the value is a start time in seconds; otherwise a random whole
			// number of seconds from 0 up to but excluding (int)aRandomStartValue, so any value
			// below 1 starts at 0.
			if(useSpecificTime)
			{
				source.time										= aRandomStartValue;
			}
			else
			{
				source.time										= Random.Range(0, (int)aRandomStartValue);
			}
			
			// The stored defaultVolume is the raw volume, so later master, cutscene and global
			// fades rescale it instead of compounding on the scaled value.
			m_activeAudio.Add(new ClipInfo{ source = source, defaultVolume = volume, soundType = type, fadeIn = false, fadeOut = false, duration = 0.0f, totalDuration = 0.0f, category = aCategory });
			m_activeAudio[m_activeAudio.Count - 1].source.volume = newVolume;
			source.Play();
			// The object lives clip.length seconds whatever the pitch or start offset; once
			// destroyed, its source compares equal to null and UpdateActiveAudio drops the entry.
			Destroy(audioObject, clip.length);
			
			return source;
		}

		return null;
	}

	/// <summary>
	/// Plays at the emitter's position and then reparents to the emitter, overriding the parent a
	/// 3D target set; the clip must be non-null because the returned source is dereferenced.
	/// </summary>
	public AudioSource Play (AudioClip clip, Transform emitter, float volume, SoundType aType, float aRandomStartValue, SoundCategory aCategory, GameObject is3dSound)
	{
		AudioSource source										= Play(clip, volume, emitter.position, false, aType, aRandomStartValue, aCategory, is3dSound);
		source.transform.parent									= emitter;

		return source;
	}

	/// <summary>
	/// Unlike Play, no destroy timer is set, so a loop lives until StopSound, a completed fade out
	/// or DestroyPlayingSounds removes it.
	/// </summary>
	public AudioSource PlayLoop(AudioClip loop, float volume, float aRandomStartValue, SoundType aType, SoundCategory aCategory)
	{
		if( loop == null )
		{
			return null;
		}

		GameObject audioObject									= new GameObject("Audio: " + loop.name);
		if( audioObject.transform != null )
		{
			audioObject.transform.parent = transform;
		}
		float newVolume											= GetVolume(volume, aCategory);
		AudioSource source										= audioObject.AddComponent<AudioSource>();
		if ( source != null )
		{
			SetSource ( ref source, loop, newVolume );
			source.loop = true;
			source.time = Random.Range ( 0, (int)aRandomStartValue );

			m_activeAudio.Add(new ClipInfo{ source = source, defaultVolume = volume, soundType = aType, fadeIn = false, fadeOut = false, duration = 0.0f, totalDuration = 0.0f, category = aCategory });
			m_activeAudio[m_activeAudio.Count - 1].source.volume = newVolume;
			// Setting timeSamples to 0 after time moves the playback position back to the clip's
			// start.
			source.timeSamples = 0;
			if ( aCategory == SoundCategory.CATEGORY_MUSIC || aCategory == SoundCategory.CATEGORY_UI )
			{
				source.bypassReverbZones = true;
			}

			source.Play();
		}
			return source;
	}

	/// <summary>
	/// Plays the voice over at this player's position and parents it to this player.
	/// </summary>
	public AudioSource PlayVoiceOver(AudioClip voiceOver, float volume, SoundType aType, float aRandomStartValue, SoundCategory aCategory, GameObject is3dSound)
	{
		return Play(voiceOver, transform, volume, aType, aRandomStartValue, aCategory, is3dSound);
	}

	/// <summary>
	/// Destroys the first entry holding this source and clears the sound data registered for its
	/// type; the entry itself stays with a null source until UpdateActiveAudio removes it.
	/// calledFromUpdateAudio stops a nested UpdateActiveAudio while that method is already
	/// iterating.
	/// </summary>
	public void StopSound(AudioSource toStop, bool calledFromUpdateAudio = false)
	{
		int soundIndexToStop									= -1;
		ClipInfo clipInfo;
		for(int i = 0; i < m_activeAudio.Count; ++i)
		{
			clipInfo											= m_activeAudio[i];
			if(clipInfo != null && clipInfo.source == toStop)
			{
				soundIndexToStop								= i;
				break;
			}
		}
		
		if(soundIndexToStop > -1)
		{
			Destroy ( m_activeAudio[soundIndexToStop].source.gameObject );
			m_activeAudio[soundIndexToStop].source				= null;
			
			SoundData soundData									= SoundManager.GetInstance.GetSoundData(m_activeAudio[soundIndexToStop].soundType);
			if(soundData != null)
			{
				soundData.myAudioSource							= null;
			}
		}
		
		if(calledFromUpdateAudio == false)
		{
			UpdateActiveAudio();
		}
	}
	
	/// <summary>
	/// Stops every tracked entry of the type, not only the first, then removes the emptied entries.
	/// </summary>
	public void StopSound(SoundType aType)
	{
		for (int i = 0; i < m_activeAudio.Count; ++i)
		{
			if (m_activeAudio[i].soundType == aType && m_activeAudio[i].source != null)
			{
				Destroy(m_activeAudio[i].source.gameObject);
				m_activeAudio[i].source							= null;
				SoundData soundData								= SoundManager.GetInstance.GetSoundData(m_activeAudio[i].soundType);
				if (soundData != null)
				{
					soundData.myAudioSource						= null;
				}
			}
		}
		
		UpdateActiveAudio();
	}

	/// <summary>
	/// True while any entry of the type still has a source, including ones that are fading out.
	/// </summary>
	public bool CheckIfPlaying(SoundType aType)
	{
		for (int i = 0; i < m_activeAudio.Count; ++i)
		{
			if (m_activeAudio[i].soundType == aType && m_activeAudio[i].source != null)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Compares the source's GameObject name with the clip name, either bare or with the "Audio: "
	/// prefix that Play and PlayLoop give their objects.
	/// </summary>
	public bool CheckIfPlaying(AudioClip aClip)
	{
		for (int i = 0; i < m_activeAudio.Count; ++i)
		{
			if ( m_activeAudio[i] != null && m_activeAudio[i].source != null && aClip != null )
			{
				if ( m_activeAudio[i].source.name == aClip.name ||
					 m_activeAudio[i].source.name == "Audio: " + aClip.name )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs after Update so the camera or hero has already moved this frame; with no target, only
	/// the listener position is reset to the origin and its rotation is kept.
	/// </summary>
	void LateUpdate()
	{
		GameObject mainCameraAudioTarget						= null;
		switch ( _listenerSource ) 
		{
		case ListenerSource.GAMECAMERA:
			if ( DorteVan.GameCamera.isGameObjectLoaded )
			{
				mainCameraAudioTarget							= DorteVan.GameCamera.gameObject;
			}
			else 
			if (Camera.main != null)
			{
				mainCameraAudioTarget							= Camera.main.gameObject;
			}
			break;
		
		case ListenerSource.HERO:
			if ( Seltalio.data.Hero.isGameObjectLoaded )
			{
				mainCameraAudioTarget							= Seltalio.data.Hero.ingameModel;
			}
			break;
		}

		if (mainCameraAudioTarget != null)
		{
			audioListener.position								= mainCameraAudioTarget.transform.position;
			audioListener.rotation								= mainCameraAudioTarget.transform.rotation;
		}
		else
		{
			audioListener.position								= Vector3.zero;
		}
	}
	
	/// <summary>
	/// The cutscene levels are stepped before UpdateActiveAudio so this frame's volumes use them;
	/// pause changes are acted on only when the pause state flips.
	/// </summary>
	public void Update()
	{
		UpdateCinematicFade();
		int i;
		for(i = 0; i < m_fadeAndDestroy.Count; i++)
		{
			if(m_fadeAndDestroy[i] == null || m_fadeAndDestroy[i].source == null)
			{
				m_fadeAndDestroy.RemoveAt(i);
				i--;
			}
			else
			{
				// At 2 per second a source at volume 0.6 reaches zero after 0.3 seconds and is
				// then destroyed.
				m_fadeAndDestroy[i].source.volume				-= Time.deltaTime * 2.0f;
			
				if(m_fadeAndDestroy[i].source.volume <= 0.0f)
				{
					Destroy ( m_fadeAndDestroy[i].source.gameObject );
					m_fadeAndDestroy.RemoveAt(i);
					i--;
				}
			}
		}

		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			_listenerSource									= ListenerSource.GAMECAMERA;
		}
		else 
		{
			_listenerSource									= ListenerSource.HERO;
		}

		bool paused												= TimeHandler.GetInstance().isPause;
		if ( paused != _paused )
		{
			_paused												= paused;
			if ( paused )
			{
				PauseFx();
			}
			else
			{
				UnpauseFx();
			}
		}

		// Advances with scaled time even when _useRealTime is set.
		masterMusicFadeTime										+= Time.deltaTime;
		UpdateActiveAudio();
		
		SoundManager.GetInstance.Update();
	}
	
	/// <summary>
	/// Any player that is not the manager's registered one disables itself, which also stops its
	/// Update and LateUpdate. The global fade uses unscaled time when _useRealTime is set: from 1
	/// toward 0 over 2 seconds, after 0.5 seconds _currentVolume is 0.75.
	/// </summary>
	public void UpdateActiveAudio()
	{
		if ( this != SoundManager.GetInstance.GetSoundPlayer() )
		{
			enabled = false;
			return;
		}
		
		float deltaTime											= !_useRealTime ? Time.deltaTime : Time.unscaledDeltaTime;
		
		if ( _fadeDuration < _fadeTotalDuration )
		{
			_fadeDuration										+= deltaTime;
			_currentVolume										= Mathf.Lerp( _previusVolume, m_volumeMod, _fadeDuration / _fadeTotalDuration );
		}
		else
		{
			_currentVolume										= m_volumeMod;
		}

		if(m_activeAudio == null)
		{
			return;
		}

		// Indices are collected while walking backward, so the list is in descending order and
		// removing them in order never shifts an index still waiting.
		List<int> pendingRemoval								= new List<int>();
		int i;
		ClipInfo clipInfo;
		float fadeAmount;
		for(i = m_activeAudio.Count - 1; i >= 0; --i)
		{
			if (i >= m_activeAudio.Count || i < 0)
			{
				Debug.LogError("Not enugh audios " + m_activeAudio.Count + " Index:" + i);
			}

			clipInfo											= m_activeAudio[i];
			if (clipInfo.source == null)
			{
				pendingRemoval.Add(i);
			}
			else
			{
				fadeAmount										= 1.0f;
				// A fade out lowers the factor linearly: totalDuration 2 and duration 0.5 give
				// 0.75. Past the end, the source is destroyed and its entry is removed on a later
				// call; a totalDuration of 0 stops the sound on the first frame.
				if (m_activeAudio[i].fadeOut)
				{
					m_activeAudio[i].duration					+= deltaTime;
					if (m_activeAudio[i].duration > m_activeAudio[i].totalDuration)
					{
						m_activeAudio[i].fadeOut				= false;
						m_activeAudio[i].duration				= 0.0f;
						//destroy sound if fade is complete
						StopSound(m_activeAudio[i].source, true);
						
						continue;
					}
					
					fadeAmount									= 1.0f - (m_activeAudio[i].duration / m_activeAudio[i].totalDuration);
				}
				else
				if (m_activeAudio[i].fadeIn)
				{
					m_activeAudio[i].duration					+= deltaTime;
					if (m_activeAudio[i].duration < m_activeAudio[i].totalDuration)
					{
						fadeAmount								= Mathf.Clamp01(m_activeAudio[i].duration / m_activeAudio[i].totalDuration);
					}
				}

				clipInfo.source.volume							= GetVolume(clipInfo.defaultVolume, clipInfo.category) * fadeAmount;
			}
		}
		
		int j;
		ClipInfo clipInfoEnv;
		
		// Ambient sounds use CATEGORY_UNDEFINED, so they only get the master sound volume, or also
		// _currentVolume while currentCategory is CATEGORY_UI.
		for(j = 0; j < m_environmentActiveAudio.Count; j++)
		{
			clipInfoEnv											= m_environmentActiveAudio[j];
			if(clipInfoEnv.source == null)
			{
				m_environmentActiveAudio.RemoveAt(j);
				j--;
			}
			else
			{
				clipInfoEnv.source.volume						= GetVolume(clipInfoEnv.defaultVolume, clipInfoEnv.category);
			}
		}
		
		int index;
		for(i = 0; i < pendingRemoval.Count; ++i)
		{
			index												= pendingRemoval[i];
			if(index < m_activeAudio.Count)
			{
				m_activeAudio.RemoveAt(index);
			}
		}
	}
	
	/// <summary>
	/// Registers an outside source at full unscaled volume with type NONE and category left at its
	/// default value; the next UpdateActiveAudio replaces this first volume with the GetVolume
	/// result.
	/// </summary>
	public void Add3dSound(AudioSource a3dSound)
	{
		m_activeAudio.Add(new ClipInfo{ source = a3dSound, defaultVolume = 1.0f, soundType = SoundType.NONE, fadeIn = false, fadeOut = false, duration = 0.0f, totalDuration = 0.0f});
		m_activeAudio[m_activeAudio.Count - 1].source.volume	= m_activeAudio[m_activeAudio.Count - 1].defaultVolume * _currentVolume;
	}
	
	public void PauseFx()
	{
		if(m_activeAudio != null)
		{
			foreach(var clipInfo in m_activeAudio)
			{
				if(clipInfo != null && clipInfo.source != m_activeMusic)
				{
				}
			}
		}
	}

	/// <summary>
	/// Calls Play on each tracked live source that is not playing, first re-applying the reverb
	/// zone bypass for UI and music.
	/// </summary>
	public void UnpauseFx()
	{
		if(m_activeAudio != null)
		{
			foreach(var clipInfo in m_activeAudio)
			{
				if(clipInfo != null && clipInfo.source != null && clipInfo.source.isPlaying == false)
				{
					if ( clipInfo.category == SoundCategory.CATEGORY_UI ||
					     clipInfo.category == SoundCategory.CATEGORY_MUSIC )
					{
						clipInfo.source.bypassReverbZones		= true;
					}
					clipInfo.source.Play();
				}
			}
		}
	}

	/// <summary>
	/// Destroys every tracked sound object, clears the sound data registered for each type and
	/// empties the list in one pass.
	/// </summary>
	public void DestroyPlayingSounds()
	{
		for (int i = 0; i < m_activeAudio.Count; ++i)
		{
			Destroy(m_activeAudio[i].source.gameObject);
			m_activeAudio[i].source								= null;
			
			SoundData soundData									= SoundManager.GetInstance.GetSoundData(m_activeAudio[i].soundType);
			if(soundData != null)
			{
				soundData.myAudioSource							= null;
			}
		}
		
		m_activeAudio.Clear();
	}
	
	public float GetCurrentVolume()
	{
		return _currentVolume;
	}
	
	public float GetFadeDuration()
	{
		return _fadeDuration;
	}
	
	public float GetTotalFadeDuration()
	{
		return _fadeTotalDuration;
	}
	
	/// <summary>
	/// Returns 1 when no sound values are loaded.
	/// </summary>
	public float GetVolumeFor(SoundValues.SOUND_VALUE_NAMES aSoundType)
	{
		if ( m_soundValues == null )
		{
			return 1.0f;
		}
		return m_soundValues.GetValue ( aSoundType );
	}
	
	/// <summary>
	/// Starts a new global fade from the current, possibly mid-fade, level so the volume does not
	/// jump; it lasts Master_Fade_Duration seconds, or 1 second without sound values.
	/// </summary>
	public void SetVolumeModifier(float newValue)
	{
		if (m_soundValues != null)
		{
			_fadeTotalDuration									= m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Master_Fade_Duration);
		}
		else
		{
			_fadeTotalDuration									= 1.0f;
		}
		
		_fadeDuration											= 0.0f;
		_previusVolume											= _currentVolume;
		m_volumeMod												= newValue;
	}

	/// <summary>
	/// Jumps the global level to currentVolume, then fades to newVolume; a newDuration of 0 makes
	/// the next UpdateActiveAudio apply newVolume at once.
	/// </summary>
	public void ForceSetVolumeModifier(float currentVolume, float newVolume, float newDuration)
	{
		_fadeTotalDuration										= newDuration;
		_fadeDuration											= 0.0f;
		_currentVolume											= currentVolume;
		_previusVolume											= currentVolume;
		m_volumeMod												= newVolume;
	}

	/// <summary>
	/// Same as the overload above, but with the fade length given by the caller.
	/// </summary>
	public void SetVolumeModifier(float newValue, float newDuration)
	{
		_fadeTotalDuration										= newDuration;
		_fadeDuration											= 0.0f;
		_previusVolume											= _currentVolume;
		m_volumeMod												= newValue;
	}
	
	/// <summary>
	/// Starts a fade on every entry of the type and returns whether any matched. Reversing a
	/// running fade out keeps the level: out at duration 0.5 of 2 (level 0.75) turned into a 1
	/// second fade in gets duration 0.75, so the fade in starts at 0.75.
	/// </summary>
	public bool Fade(bool fadeOut, SoundType aSoundType, float aDuration)
	{
		bool isFading											= false;
		for (int i = 0; i < m_activeAudio.Count; ++i)
		{
			if (m_activeAudio[i].soundType == aSoundType)
			{
				if ( m_activeAudio[i].fadeOut ) // crossfading
				{
					m_activeAudio[i].fadeOut					= fadeOut;
					m_activeAudio[i].fadeIn						= !fadeOut;
					m_activeAudio[i].duration					= aDuration * (1.0f - m_activeAudio[i].duration / m_activeAudio[i].totalDuration);
					m_activeAudio[i].totalDuration				= aDuration;
				}
				else
				{
					m_activeAudio[i].fadeOut					= fadeOut;
					m_activeAudio[i].fadeIn						= !fadeOut;
					m_activeAudio[i].duration					= 0;
					m_activeAudio[i].totalDuration				= aDuration;
				}
				
				isFading											= true;
			}
		}
		
		return isFading;
	}

	/// <summary>
	/// Restarts the fade from zero on entries with this exact source; an untracked non-null source
	/// is adopted as a new entry already fading out from its current volume, and then the result is
	/// still false.
	/// </summary>
	public bool Fade(bool fadeOut, AudioSource aSource, SoundType aSoundType, float aDuration, SoundCategory aCategory)
	{
		bool isFading											= false;
		for (int i = 0; i < m_activeAudio.Count; ++i)
		{
			if (m_activeAudio[i].source == aSource)
			{
				m_activeAudio[i].fadeOut						= fadeOut;
				m_activeAudio[i].fadeIn							= !fadeOut;
				m_activeAudio[i].duration						= 0.0f;
				m_activeAudio[i].totalDuration					= aDuration;
				isFading										= true;
			}
		}

		if (isFading == false && aSource != null)
		{
			m_activeAudio.Add(new ClipInfo{ source = aSource, defaultVolume = aSource.volume, soundType = aSoundType, fadeIn = false, fadeOut = true, duration = 0.0f, totalDuration = aDuration, category = aCategory});
		}
		
		return isFading;
	}

	/// <summary>
	/// A negative duration, the default, holds the fade until RemoveCutsceneFade; a positive one
	/// keeps the longer of it and the time left, so 2 seconds asked with 3 left stays 3. The
	/// direction flags compare the new targets with the current levels.
	/// </summary>
	public void CutsceneFade(float muscFadeTo, float soundFadeTo, float musicFadeSpeed = 1.0f, float soundFadeSpeed = 1.0f, float duration = -1.0f)
	{
		cutsceneMusicFade										= muscFadeTo;
		cutsceneSoundFade										= soundFadeTo;
		cutsceneFadeActive										= true;
		lastsUntilEndOfCutscene									= duration < 0.0f;
		if ( lastsUntilEndOfCutscene )
		{
			cutsceneFadeDuration								= duration;
		}
		else
		{
			cutsceneFadeDuration								= Mathf.Max ( duration, cutsceneFadeDuration );
		}

		cutsceneFadeDownMusic									= cutsceneMusicFade < cutsceneCurrentMusicFade;
		cutsceneFadeDownSound									= cutsceneSoundFade < cutsceneCurrentSoundFade;

		musicCutsceneFadeSpeed									= musicFadeSpeed;
		soundCutsceneFadeSpeed									= soundFadeSpeed;
	}

	/// <summary>
	/// Adds seconds to the remaining countdown; it has no effect on a held fade because that fade
	/// is not counted down.
	/// </summary>
	public void ExtendCutsceneFade(float duration)
	{
		cutsceneFadeDuration									+= duration;
	}

	/// <summary>
	/// While set, UpdateCinematicFade does nothing as long as any CelebrationPopup under the UI
	/// controller is active, freezing cutscene levels and the countdown; the flag clears itself
	/// once none is active.
	/// </summary>
	public void WaitForPopups(bool wait)
	{
		cutsceneWaitForPopup									= wait;
	}

	/// <summary>
	/// Sets both targets back to 1 and switches UpdateCinematicFade to its end phase, which steps
	/// the levels up at the last given speeds.
	/// </summary>
	public void RemoveCutsceneFade()
	{
		cutsceneEndFade											= true;
		cutsceneFadeActive										= false;
		cutsceneMusicFade										= 1.0f;
		cutsceneSoundFade										= 1.0f;
		cutsceneFadeDownMusic									= cutsceneMusicFade < cutsceneCurrentMusicFade;
		cutsceneFadeDownSound									= cutsceneSoundFade < cutsceneCurrentSoundFade;
	}

	/// <summary>
	/// Needs a parent; moves the player under the FollowGameCamera object found below that parent
	/// and resets its local position.
	/// </summary>
	private void PlaceUnderFollower()
	{
		FollowGameCamera cameraToFollow							= transform.parent.GetComponentInChildren<FollowGameCamera>();
		if ( cameraToFollow != null )
		{
			transform.parent									= cameraToFollow.gameObject.transform;
			transform.localPosition								= new Vector3 ( 0f, 0f, 0f );
			_placeUnderFollower									= false;
		}
	}

	/// <summary>
	/// Affects only the global fade and the per-sound fades in UpdateActiveAudio; cutscene fades,
	/// the fade-and-destroy list and the master music fade use scaled time.
	/// </summary>
	public void UseRealTime(bool aUseRealTime)
	{
		_useRealTime = aUseRealTime;
	}

	public void SetSoundCategory(SoundCategory newCategory)
	{
		currentCategory											= newCategory;
	}

	/// <summary>
	/// Music is scaled by the music master volume and the cutscene music level, other sounds by the
	/// sound master volume. In UI mode, UI sounds stop there and all others take _currentVolume;
	/// otherwise only music takes _currentVolume and the master music fade. For example, volume
	/// 0.8, master 0.5 and a fade halfway from 1 to 0 give 0.2.
	/// </summary>
	public float GetVolume(float originalVolume, SoundCategory category)
	{
		originalVolume											*= 	category == SoundCategory.CATEGORY_MUSIC ? musicMasterVolume * cutsceneCurrentMusicFade : 
																	useUICutsceneFade ? soundMasterVolume * cutsceneCurrentSoundFade : soundMasterVolume;

		if (currentCategory == SoundCategory.CATEGORY_UI)
		{
			if ( category == SoundCategory.CATEGORY_UI )
			{
				return originalVolume;
			}
			else
			{
				return originalVolume * _currentVolume;
			}
		}
		else if ( category == SoundCategory.CATEGORY_MUSIC )
		{
			float fade											= 1.0f;
			// Before any master music fade has a nonzero duration the factor is 1; Lerp clamps its
			// t, so after the fade ends the factor stays at the target.
			if ( masterMusicFadeDuration != 0.0f )
			{
				fade	= Mathf.Lerp ( masterMusicFadePrevius, masterMusicFade, masterMusicFadeTime / masterMusicFadeDuration );
			}

			return originalVolume * ( _currentVolume * fade );
		}
		else
		{
			return originalVolume;
		}
	}

	/// <summary>
	/// Applies the new master volume to every tracked source right away instead of waiting for the
	/// next frame.
	/// </summary>
	public void SetMusicMasterVolume(float musicVolume)
	{
		musicMasterVolume										= musicVolume;
		UpdateActiveAudio();
	}

	public void SetSoundMasterVolume(float soundVolume)
	{
		soundMasterVolume										= soundVolume;
		UpdateActiveAudio();
	}

	public float GetMusicMasterVolume()
	{
		return musicMasterVolume;
	}

	public float GetSoundMasterVolume()
	{
		return soundMasterVolume;
	}

	/// <summary>
	/// The new fade starts from the level the previous fade has reached, so an interrupted fade
	/// continues without a jump.
	/// </summary>
	public void FadeMasterMusic(float soundFade, float soundFadeDuration)
	{
		masterMusicFadePrevius									= Mathf.Lerp ( masterMusicFadePrevius, masterMusicFade, masterMusicFadeTime / masterMusicFadeDuration );
		masterMusicFade											= soundFade;
		masterMusicFadeDuration									= soundFadeDuration;
		masterMusicFadeTime										= 0.0f;
	}

	/// <summary>
	/// Rebuilds the ambient list from every active scene AudioSource whose clip name contains "env"
	/// in any case, skipping clips already being faded out; the source's current volume becomes its
	/// unscaled volume.
	/// </summary>
	public void UpdateAmbientSounds()
	{
		m_environmentActiveAudio.Clear();
		AudioSource[] audioSources								= FindObjectsOfType<AudioSource>();
		if (audioSources != null)
		{
			for (int i = 0; i < audioSources.Length; ++i)
			{
				if (audioSources[i].clip != null)
				{
					if(audioSources[i].clip.name.ToLower().Contains("env"))
					{
						bool found = false;
						for(int j = 0; j < m_fadeAndDestroy.Count; j++)
						{
							if(m_fadeAndDestroy[j] != null && m_fadeAndDestroy[j].source.clip == audioSources[i].clip )
							{
								found = true;
								break;
							}
						}
						
						if(!found)
						m_environmentActiveAudio.Add(new ClipInfo{ source = audioSources[i], defaultVolume = audioSources[i].volume, soundType = SoundType.NONE, fadeIn = false, fadeOut = false, duration = 0.0f, totalDuration = 0.0f, category = SoundCategory.CATEGORY_UNDEFINED});									
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the top of this player's hierarchy; tracked sources outside it are moved under the
	/// persistent listener, renamed, copied into the fade-and-destroy list and removed from the
	/// active list, so Update fades them out across the scene change.
	/// </summary>
	public void OnSceneChange()
	{
		//Move any active audio that is not children of the new scene root.
		Transform parent										= transform;
		while ( parent.parent != null )
		{
			parent												= parent.parent;
		}

		for(int i = 0; i < m_activeAudio.Count; ++i)
		{
			if(m_activeAudio[i] != null && m_activeAudio[i].source != null)
			{
				if(m_activeAudio[i].source.transform.IsChildOf(parent) == false)
				{
					// DontDestroyOnLoad is applied only to parentless objects, before they move
					// under the persistent listener.
					if(m_activeAudio[i].source.gameObject.transform.parent == null)
					{
						DontDestroyOnLoad(m_activeAudio[i].source.gameObject);
					}
					
					m_activeAudio[i].source.gameObject.transform.parent = _audioListener;
					m_activeAudio[i].source.gameObject.name	= m_activeAudio[i].source.gameObject.name + "_Destroy_After_Fade";
					m_fadeAndDestroy.Add(new ClipInfo{ source = m_activeAudio[i].source, defaultVolume = m_activeAudio[i].defaultVolume, soundType = m_activeAudio[i].soundType, fadeIn = m_activeAudio[i].fadeIn, fadeOut = m_activeAudio[i].fadeOut, duration = m_activeAudio[i].duration, totalDuration = m_activeAudio[i].totalDuration, category = m_activeAudio[i].category});
					m_activeAudio[i].source					= null;
					m_activeAudio.RemoveAt(i);
					// Stepping back after RemoveAt keeps the next entry from being skipped.
					i--;
				}
			}
		}
		//Remove any fading sound that are also playing as environment sounds.
		for(int i = 0 ; i < m_fadeAndDestroy.Count; i++)
		{
			// Sources that are also ambient entries leave the ambient list, so UpdateActiveAudio
			// stops resetting their volume while Update fades them down.
			for(int j = 0; j < m_environmentActiveAudio.Count; j++)
			{
				if(m_fadeAndDestroy[i].source == m_environmentActiveAudio[j].source)
				{
					m_environmentActiveAudio.RemoveAt(j);
					j--;
				}
			}
		}
	}
	
	/// <summary>
	/// True once every handed-off source has faded to zero and been destroyed.
	/// </summary>
	public bool HasFadedOut()
	{
		return m_fadeAndDestroy.Count == 0;
	}

	public float GetCutsceneMusicFade()
	{
		return cutsceneCurrentMusicFade;
	}

	public float GetCutsceneSoundFade()
	{
		return cutsceneCurrentSoundFade;
	}

	/// <summary>
	/// Steps the cutscene music and sound levels toward their targets by deltaTime divided by the
	/// speed, clamped at the target: from 1 to 0.2 at speed 0.5 moves 2 per second and takes 0.4
	/// seconds. In the end phase the same stepping runs until both levels are within 0.0001 of
	/// their targets.
	/// </summary>
	private void UpdateCinematicFade()
	{
		if ( cutsceneWaitForPopup )
		{
			if ( UIController.instance != null )
			{
				Seltalio.UI.CelebrationPopup[] popups				= UIController.instance.transform.GetComponentsInChildren<Seltalio.UI.CelebrationPopup>(true);
				if ( popups != null )
				{
					for ( int i = 0; i < popups.Length; ++i )
					{
						if ( popups[i] != null && popups[i].gameObject.activeSelf )
						{
							return;
						}
					}
				}
			}
			cutsceneWaitForPopup								= false;
		}

		if ( cutsceneFadeActive )
		{
			if ( !lastsUntilEndOfCutscene )
			{
				cutsceneFadeDuration							-= Time.deltaTime;
				if ( cutsceneFadeDuration < 0.0f )
				{
					// The rest of this frame still steps, now toward the targets of 1 that
					// RemoveCutsceneFade sets.
					RemoveCutsceneFade();
				}
			}

			if ( cutsceneFadeDownMusic )
			{
				cutsceneCurrentMusicFade						= Mathf.Max ( cutsceneMusicFade, cutsceneCurrentMusicFade - (Time.deltaTime / musicCutsceneFadeSpeed) );
			}
			else
			{
				cutsceneCurrentMusicFade						= Mathf.Min ( cutsceneMusicFade, cutsceneCurrentMusicFade + (Time.deltaTime / musicCutsceneFadeSpeed) );
			}

			if ( cutsceneFadeDownSound )
			{
				cutsceneCurrentSoundFade						= Mathf.Max ( cutsceneSoundFade, cutsceneCurrentSoundFade - (Time.deltaTime / soundCutsceneFadeSpeed) );
			}
			else
			{
				cutsceneCurrentSoundFade						= Mathf.Min ( cutsceneSoundFade, cutsceneCurrentSoundFade + (Time.deltaTime / soundCutsceneFadeSpeed) );
			}
		}
		else 
		if ( cutsceneEndFade )
		{
			if ( cutsceneFadeDownMusic )
			{
				cutsceneCurrentMusicFade						= Mathf.Max ( cutsceneMusicFade, cutsceneCurrentMusicFade - (Time.deltaTime / musicCutsceneFadeSpeed) );
			}
			else
			{
				cutsceneCurrentMusicFade						= Mathf.Min ( cutsceneMusicFade, cutsceneCurrentMusicFade + (Time.deltaTime / musicCutsceneFadeSpeed) );
			}
			
			if ( cutsceneFadeDownSound )
			{
				cutsceneCurrentSoundFade						= Mathf.Max ( cutsceneSoundFade, cutsceneCurrentSoundFade - (Time.deltaTime / soundCutsceneFadeSpeed) );
			}
			else
			{
				cutsceneCurrentSoundFade						= Mathf.Min ( cutsceneSoundFade, cutsceneCurrentSoundFade + (Time.deltaTime / soundCutsceneFadeSpeed) );
			}
			cutsceneEndFade										= !( cutsceneCurrentMusicFade >= cutsceneMusicFade - 0.0001f && cutsceneCurrentMusicFade <= cutsceneMusicFade + 0.0001f &&
				                                                         cutsceneCurrentSoundFade >= cutsceneSoundFade - 0.0001f && cutsceneCurrentSoundFade <= cutsceneSoundFade + 0.0001f );
			// The end phase's targets are 1, so both levels snap exactly to 1 once they are close
			// enough.
			if ( !cutsceneEndFade )
			{
				cutsceneCurrentMusicFade						= 1.0f;
				cutsceneCurrentSoundFade						= 1.0f;
			}
		}
	}
}
