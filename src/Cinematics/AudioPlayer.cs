/*
 * Plays cinematic sounds through one shared AudioPlayer on a root object, giving each sound its
 * own hidden child object with one AudioSource. Play goes through PlayNewSound, which scales
 * volume by the master sound or music level and can register a fade-in; Update then drives all
 * fades each frame and destroys containers whose source has stopped or reached zero volume. While
 * a celebration popup is visible, new requests are queued instead of played and are replayed once
 * no popup remains. Sounds are found later by container name, which is either the caller's id or
 * two underscores plus the sound name.
 */
using UnityEngine;
using System.Collections.Generic;
using Cinematics;
using Seltalio.UI;

namespace Cinematics
{
	[ExecuteInEditMode]
	public class AudioPlayer : MonoBehaviour
	{
		/// <summary>
		/// Snapshot of every PlayNewSound argument, kept so a request held back during a popup can
		/// be replayed unchanged.
		/// </summary>
		private class SoundInfo
		{
			public Cutscene cutscene;
			public string id;
			public string soundName;
			public bool playIfPlaying;
			public float volume;
			public float stereo;
			public float pitch;
			public bool fadeOtherSounds;
			public float musicFadeVal;
			public float soundFadeVal;
			public bool loopSound;
			public float fadeInDuration;
		}
		
		/// <summary>
		/// Static, so every caller reaches the same root and AudioPlayer through
		/// GetAudioPlayerParent.
		/// </summary>
		static GameObject _audioParent = null;
		/// <summary>
		/// _audioPlayers and _audioSources are appended together in PlayNewSound and never removed
		/// from, so index i in one matches index i in the other; destroyed entries stay in place
		/// and then compare equal to null.
		/// </summary>
		List<GameObject> _audioPlayers = new List<GameObject>(0);
		List<AudioSource> _audioSources = new List<AudioSource>(0);
		List<AudioSource> _fadingSounds = new List<AudioSource>(0);
		List<AudioSource> _fadeInSounds = new List<AudioSource>(0);
		/// <summary>
		/// The five _fadeIn lists are parallel: entry i of each describes one fade-in, so every add
		/// and remove must touch all five at the same index.
		/// </summary>
		List<SoundCategory> _fadeInSoundCategoryss = new List<SoundCategory>(0);
		List<float> _fadeInTarget = new List<float>();
		List<float> _fadeInDuration = new List<float>();
		List<float> _fadeInTime = new List<float>();
		/// <summary>
		/// Set by CheckForPopups while a celebration popup is visible; while true, PlayNewSound
		/// queues requests into delayedSounds.
		/// </summary>
		bool delaySounds = false;
	
		List<SoundInfo> delayedSounds = new List<SoundInfo>();

		/// <summary>
		/// Faders started by either FadeOutSound overload; each lerps its source's volume from its
		/// start value down to zero.
		/// </summary>
		List<AudioPlayerFader> _uniqueSoundFading = new List<AudioPlayerFader>(0);
		
		public static bool isGameObjectLoaded { get { return _audioParent != null; } }
		/// <summary>
		/// Lazily resolves the root: reuses an object already named __CineAudioParent in the scene,
		/// otherwise creates one with an AudioPlayer and keeps it across scene loads.
		/// </summary>
		public static GameObject GetAudioPlayerParent()
		{			
			if (_audioParent == null)
			{
				_audioParent = GameObject.Find("__CineAudioParent");
				if (_audioParent != null)
				{
					_audioParent.hideFlags = HideFlags.None;
					
					GameObject tmp = new GameObject("GameObject");
					DestroyImmediate(tmp);
				}
			}
			
			if (_audioParent == null)
			{
				_audioParent = new GameObject("__CineAudioParent");
				_audioParent.AddComponent<AudioPlayer>();
				DontDestroyOnLoad(_audioParent);
			}
			
			return _audioParent;
		}
		
		public static AudioPlayer GetAudioPlayer()
		{
			return GetAudioPlayerParent().GetComponent<AudioPlayer>();
		}
		
		/// <summary>
		/// Static entry point. It returns null when the sound name is empty, when the sound is
		/// unknown to the SoundManager, while sounds are held back for a popup, or when the sound
		/// already plays and playIfPlaying is false.
		/// </summary>
		public static GameObject Play(Cutscene cutscene, string id, string soundName, bool playIfPlaying = true, float volume = 1f, float stereo = 0f, float pitch = 1f,
                                     bool fadeOtherSounds = false, float musicFadeVal = 1, float soundFadeVal = 1, bool loopSound = false, float fadeInDuration = -1)
		{
			return GetAudioPlayer().PlayNewSound(cutscene, id, soundName, playIfPlaying, volume, stereo, pitch, fadeOtherSounds, musicFadeVal, soundFadeVal, loopSound, fadeInDuration);	
		}
		
        /// <summary>
        /// Takes "name|seconds". Example: "rain|3" fades each tracked source whose object name
        /// contains "rain" from its current volume to zero over 3 s. Without a "|" the duration is
        /// 0, the lerp fraction becomes infinite and is clamped to 1, so matches drop to silence on
        /// the next update; a duration that is not a whole number returns without fading anything.
        /// </summary>
        public static void FadeOutSound(string soundName)
        {
            string[] splitName = soundName.Split('|');
            int fade = 0;
            if (splitName.Length >= 2)
            {
                if (!int.TryParse(splitName[1], out fade))
                {
                    return;
                }
            }

            bool foundSound = false;
            if (GetAudioPlayer() != null)
            {
                for (int i = 0; i < GetAudioPlayer()._audioSources.Count; i++)
                {
                    if (GetAudioPlayer()._audioSources[i] == null)
                    {
                        continue;
                    }
                    // Substring match, so one call can fade several containers.
                    if (GetAudioPlayer()._audioSources[i].name.Contains(splitName[0]))
                    {
                        AudioPlayerFader fader = new AudioPlayerFader();
                        fader.audio = GetAudioPlayer()._audioSources[i];
                        fader.fadeSpeed = fade;
                        fader.fadeStartVolume = fader.audio.volume;

                        GetAudioPlayer()._uniqueSoundFading.Add(fader);
                        foundSound = true;
                    }
                }
            }
            if (!foundSound)
            {
                Debug.LogError("Failed to find sound to fade out");
            }
		}
		
		/// <summary>
		/// Linear search returning the first container with that exact name; with playIfPlaying
		/// true several containers can share a name.
		/// </summary>
		public static GameObject FindById(string id)
		{
			AudioPlayer player = GetAudioPlayer();
			if (player._audioPlayers != null && player._audioPlayers.Count > 0)
			{
				for (int i = 0; i < player._audioPlayers.Count; ++i)
				{
					if (player._audioPlayers[i] != null && player._audioPlayers[i].name == id)
					{
						return player._audioPlayers[i];
					}
				}
			}
		
			return null;
		}
		
		/// <summary>
		/// Destroys every container; the lists keep their entries, which Update and the fade loops
		/// then skip as null. In play mode Destroy takes effect at the end of the frame; in edit
		/// mode, where this component also runs, DestroyImmediate is used.
		/// </summary>
		public static void StopAllSounds()
		{
			List<GameObject> audioPlayers = GetAudioPlayer()._audioPlayers;
			if (audioPlayers != null && audioPlayers.Count > 0)
			{
				for (int i = 0; i < audioPlayers.Count; ++i)
				{
					if (Application.isPlaying)
					{
						Destroy(audioPlayers[i]);
					}
					else
					{
						DestroyImmediate(audioPlayers[i]);
					}
				}
			}
		}
		
		void Update()
		{
			// Popup checks run during a cinematic, and outside one while sounds are held, so held
			// sounds are released once no popup remains.
			if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic || delaySounds)
				CheckForPopups();

			// Fades are applied before the cleanup pass, so a fader that reaches zero this frame
			// has its container destroyed in the same Update.
			UpdateFadeValues();
			
			for (int i = 0; i < _audioSources.Count; ++i)
			{
				// A source that has stopped or sits at zero volume counts as finished; this
				// includes sounds started while the master level is 0, since GetVolume then yields
				// 0. Looping sounds keep playing, so they are removed only once faded or stopped.
				if (_audioSources[i] != null && (_audioSources[i].isPlaying == false || _audioSources[i].volume <= 0))
				{
					if (_fadingSounds.Contains(_audioSources[i]))
					{
						_fadingSounds.Remove(_audioSources[i]);
					}
					
					if (Application.isPlaying)
					{
						// Index i is valid for _audioPlayers because both lists grow together.
						Destroy(_audioPlayers[i]);
					}
					else
					{
						DestroyImmediate(_audioPlayers[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Runs three passes: fade-ins, the linear fades queued by FadeOutSound(GameObject, float),
		/// and the lerped faders. Each loop that removes an entry steps i back so the next entry is
		/// not skipped.
		/// </summary>
		public void UpdateFadeValues()
		{
			for (int i = 0; i < _fadeInSounds.Count; ++i)
			{
				if (_fadeInSounds[i] == null)
				{
					_fadeInSounds.RemoveAt(i);
					_fadeInDuration.RemoveAt(i);
					_fadeInTarget.RemoveAt(i);
					_fadeInTime.RemoveAt(i);
					_fadeInSoundCategoryss.RemoveAt(i);
					--i;
				}
				else
				{
					// _fadeInDuration holds elapsed seconds and _fadeInTime the fade length. The
					// target goes through GetVolume each frame, so master level changes apply
					// during the fade. Example: length 2 s, target 0.8, sound master 1: after 1 s
					// the volume is 0.4.
					_fadeInDuration[i] += Time.deltaTime;
					
					_fadeInSounds[i].volume = Mathf.Lerp(0, GetVolume(_fadeInTarget[i], _fadeInSoundCategoryss[i]), Mathf.Min(_fadeInDuration[i] / _fadeInTime[i], 1));;
				
					// The fade is dropped once elapsed time passes its length; that frame already
					// set the full target volume because the fraction is capped at 1.
					if (_fadeInTime[i] < _fadeInDuration[i])
					{
						_fadeInSounds.RemoveAt(i);
						_fadeInDuration.RemoveAt(i);
						_fadeInTarget.RemoveAt(i);
						_fadeInTime.RemoveAt(i);
						_fadeInSoundCategoryss.RemoveAt(i);
						--i;
					}	
				}
			}
			for (int i = 0; i < _fadingSounds.Count; ++i)
			{
				if (_fadingSounds[i] == null)
				{
					_fadingSounds.RemoveAt(i--);
				}
				else
				{
					// Volume falls by one full unit per second, so a source at 0.5 stops after
					// about half a second.
					_fadingSounds[i].volume -= Time.deltaTime;
				
					if (_fadingSounds[i].volume <= 0)
					{
						_fadingSounds[i].Stop();
						_fadingSounds.RemoveAt(i--);
					}
				}
			}

			for (int i = 0; i < _uniqueSoundFading.Count; ++i)
			{
                if (_uniqueSoundFading[i] == null || _uniqueSoundFading[i].audio == null)
                {
                    _uniqueSoundFading.RemoveAt(i--);
                }
                else
                {
				    _uniqueSoundFading[i].fadeTimer += Time.deltaTime;
				    // fadeSpeed is a duration in seconds. Example: start 0.8, fadeSpeed 2: after 1
				    // s the volume is 0.4, and it stops at 2 s.
				    _uniqueSoundFading[i].audio.volume = Mathf.Lerp(_uniqueSoundFading[i].fadeStartVolume, 0, _uniqueSoundFading[i].fadeTimer / _uniqueSoundFading[i].fadeSpeed);
				
				    if (_uniqueSoundFading[i].audio.volume <= 0)
				    {
					    _uniqueSoundFading[i].audio.Stop();
					    _uniqueSoundFading.RemoveAt(i--);
				    }
                }
			}
		}
		
		/// <summary>
		/// In the editor, destroying the component also destroys its host object immediately.
		/// </summary>
		void OnDestroy()
		{
			if (Application.isEditor)
			{
				DestroyImmediate(gameObject);
			}
		}
		
		public GameObject PlayNewSound(Cutscene cutscene, string id, string soundName, bool playIfPlaying = true, float volume = 1f, float stereo = 0f, float pitch = 1f,
                                        bool fadeOtherSounds = false, float musicFadeVal = 1, float soundFadeVal = 1, bool loopSound = false, float fadeInDuration = -1)
		{	
			// Empty or unknown names are rejected before the popup check, so only sounds the
			// SoundManager knows are ever queued.
			if (string.IsNullOrEmpty(soundName))
			{
				return null;
			}
			SoundData soundData = Singleton<SoundManager>.GetInstance.GetSoundData(soundName);
			if (soundData == null)
			{
				return null;
			}
			
			if (delaySounds)
			{
				SoundInfo soundInfo = new SoundInfo();
				soundInfo.cutscene = cutscene;
				soundInfo.id = id;
				soundInfo.soundName = soundName;
				soundInfo.playIfPlaying = playIfPlaying;
				soundInfo.volume = volume;
				soundInfo.stereo = stereo;
				soundInfo.pitch = pitch;
				soundInfo.fadeOtherSounds =fadeOtherSounds;
				soundInfo.musicFadeVal = musicFadeVal;
				soundInfo.soundFadeVal = soundFadeVal;
				soundInfo.loopSound = loopSound;
				soundInfo.fadeInDuration = fadeInDuration;
				
				delayedSounds.Add(soundInfo);
				return null;
			}
			
			// This name is the handle later used by FindById and the name-based FadeOutSound.
			string containerName = (string.IsNullOrEmpty(id) == false) ? id : ("__" + soundData.soundName);
			// Without playIfPlaying, a sound whose object still plays is not started a second time.
			GameObject playing = FindById(containerName);
			if (!playIfPlaying && playing != null && playing.GetComponent<AudioSource>().isPlaying)
			{
				return null;
			}
			// Hidden from the hierarchy and parented under the shared root.
			GameObject soundContainer = new GameObject(containerName);
			soundContainer.hideFlags = HideFlags.HideInHierarchy;
			soundContainer.transform.parent = GetAudioPlayerParent().transform;
			
			AudioSource audio = soundContainer.AddComponent<AudioSource>();
			audio.clip = SoundManager.GetAudioClip(soundName);
			// Starting volume is the requested volume times the master sound or music level, per
			// GetVolume.
			audio.volume = GetVolume(volume, soundData.PlayCatergory);
			audio.panStereo = stereo;
			audio.pitch = pitch;
			audio.loop = loopSound;
			_audioPlayers.Add(soundContainer);
			_audioSources.Add(audio);
			
			// A positive fadeInDuration registers the source in the five parallel fade-in lists; 0
			// or the default -1 leaves it at the scaled volume from the start.
			if (fadeInDuration > 0)
			{
				_fadeInSounds.Add(audio);
				_fadeInTarget.Add(volume);
				_fadeInTime.Add(fadeInDuration);
				_fadeInDuration.Add(0);
				_fadeInSoundCategoryss.Add(soundData.PlayCatergory);
			}
			
			audio.Play();
			if (cutscene != null)
			{
				if (fadeOtherSounds)
				{
					// Ducking of other music and sounds uses the cutscene's fade durations, or 1 s
					// each without a cutscene; the last argument is the clip length, or -1 for a
					// looping sound.
					Singleton<SoundManager>.GetInstance.GetSoundPlayer().CutsceneFade(musicFadeVal, soundFadeVal, cutscene.musicFadeDuration, cutscene.soundFadeDuration, (audio.loop == false) ? audio.clip.length : -1);
				}	
			}
			else if (fadeOtherSounds)
			{
				Singleton<SoundManager>.GetInstance.GetSoundPlayer().CutsceneFade(musicFadeVal, soundFadeVal, 1, 1, (audio.loop == false) ? audio.clip.length : -1);
			}

			return soundContainer;
		}
		
		public void FadeOutSound(GameObject sound, float fadeDuration)
		{
			// Clamping to 0.01 s keeps the lerp divisor above zero.
			fadeDuration = Mathf.Max(fadeDuration, 0.01f);
			
			// The source leaves any fade-in, joins the per-frame decrement in _fadingSounds, and
			// also gets a fader below, so two passes of UpdateFadeValues act on it.
			AudioSource source = sound.GetComponent<AudioSource>();
			
			if (source != null)
			{
				if (_fadeInSounds.Contains(source))
				{
					// Removing by the same index keeps the five fade-in lists aligned.
					int index = _fadeInSounds.IndexOf(source);
					_fadeInTarget.RemoveAt(index);
					_fadeInDuration.RemoveAt(index);
					_fadeInTime.RemoveAt(index);
					_fadeInSounds.Remove(source);
					_fadeInSoundCategoryss.RemoveAt(index);
				}
				
				_fadingSounds.Add(source);
			}
			
			
			for (int i = 0; i < _audioSources.Count; ++i)
			{
				if (_audioSources[i] == null)
				{
					continue;
				}
				AudioSource candidate = _audioSources[i];
				if (candidate.gameObject == sound)
				{
					AudioPlayerFader fader = new AudioPlayerFader();
					fader.audio = GetAudioPlayer()._audioSources[i];
					fader.fadeSpeed = fadeDuration;
					fader.fadeStartVolume = fader.audio.volume;
					
					GetAudioPlayer()._uniqueSoundFading.Add(fader);
				}
			}
		}
		
		/// <summary>
		/// Searches the UI root's children, inactive ones included, for a CelebrationPopup whose
		/// own active flag is set. Finding one holds new sounds; finding none after holding
		/// releases the queue.
		/// </summary>
		public void CheckForPopups()
		{
			bool foundPopup = false;
			if (UIController.instance != null)
			{
				CelebrationPopup[] popups = UIController.instance.transform.GetComponentsInChildren<CelebrationPopup>(true);
				if (popups != null)
				{
					for (int index = 0; index < popups.Length; index++)
					{
						if (popups[index] != null && popups[index].gameObject.activeSelf)
						{
							foundPopup = true;
							break;
						}
					}
				}
			}
			
			if (foundPopup)
			{
				delaySounds = true;
			}
			else
			{
				if (delaySounds)
				{
					// Cleared before replaying so PlayNewSound plays the queued requests instead
					// of queueing them again.
					delaySounds = false;
					
					StartDelayedSounds();
				}
			}
		}
		
		/// <summary>
		/// Music uses the music master level, every other category the sound master level; without
		/// a SoundManager or sound player the volume is returned unscaled. Example: 0.5 with sound
		/// master 0.6 gives 0.3.
		/// </summary>
		public float GetVolume(float originalVolume, SoundCategory category)
		{
			if (Singleton<SoundManager>.GetInstance == null || Singleton<SoundManager>.GetInstance.GetSoundPlayer() == null)
			{
				return originalVolume;
			}
			else
			{
				return originalVolume * ((category != SoundCategory.CATEGORY_MUSIC) ? Singleton<SoundManager>.GetInstance.GetSoundPlayer().GetSoundMasterVolume() : Singleton<SoundManager>.GetInstance.GetSoundPlayer().GetMusicMasterVolume());
			}
		}
		
		/// <summary>
		/// Replays queued requests through PlayNewSound and registers each result with its
		/// cutscene's disposables, looping sounds separately. Entries without a cutscene are not
		/// played and are discarded by the final Clear.
		/// </summary>
		void StartDelayedSounds()
		{
			for (int index = 0; index < delayedSounds.Count; index++)
			{
				if (delayedSounds[index].cutscene != null)
				{
					GameObject soundGO = PlayNewSound(delayedSounds[index].cutscene, delayedSounds[index].id, delayedSounds[index].soundName, delayedSounds[index].playIfPlaying, delayedSounds[index].volume,
						delayedSounds[index].stereo, delayedSounds[index].pitch, delayedSounds[index].fadeOtherSounds, delayedSounds[index].musicFadeVal, delayedSounds[index].soundFadeVal, delayedSounds[index].loopSound, delayedSounds[index].fadeInDuration);
					
					if (delayedSounds[index].cutscene.disposables != null)
					{
						if (delayedSounds[index].loopSound)
						{
							delayedSounds[index].cutscene.disposables.AddSoundLoop(soundGO);		
						}
						else
						{
							delayedSounds[index].cutscene.disposables.AddSound(soundGO);
						}
					}
				}
			}
			delayedSounds.Clear();
		}
	}
}
