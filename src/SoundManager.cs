/*
 * Plays, stops, fades and sets the volume of game audio by looking up sound definitions in a
 * SoundDataList asset, chosen once from the device's sound-quality preset, and sending the work to
 * a single SoundPlayer component. Init must run with a persistent root object before anything can
 * play. The Play, PlaySoundEvent and Stop(string) paths call Init(null), which succeeds only when
 * initialisation has already happened. Each SoundData holds a clip-list cursor and the AudioSource
 * of its last loop, so the clip lookups, the play methods and the stop and fade methods all read
 * and advance the same per-sound state. Delayed fade-ins and plays are queued as SoundEvents and
 * fired from Update, which also counts down a pending scene-music fade-in.
 */
using UnityEngine;
using Seltalio.data;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{

    private const string SCENE_LIST_PATH = "Data/soundData"; //Note resource looks automatically in resources folder
    private const string SCENE_LIST_PATH_LOW = "Data/soundDataLow"; //Note resource looks automatically in resources folder

    /// <summary>
    /// Lazily loads and caches the sound list the first time it is read. LOW and SUPER_LOW quality
    /// use the reduced asset, and every other preset uses the full one. Because the result is
    /// cached in a static field, changing the quality setting later does not swap assets.
    /// </summary>
    private static SoundDataList soundDataList
    {
        get
        {
            if (_SoundDataList == null)
            {
                // The HIGH branch and the final else load the same path, so only the two low
                // presets make a difference here.
                if (MobileDeviceManager.CurrentSettings.soundQuality == MobileDeviceManager.PresetType.LOW ||
                    MobileDeviceManager.CurrentSettings.soundQuality == MobileDeviceManager.PresetType.SUPER_LOW)
                {
                    _SoundDataList = Resources.Load(SCENE_LIST_PATH_LOW) as SoundDataList;
                }
                else if (MobileDeviceManager.CurrentSettings.soundQuality == MobileDeviceManager.PresetType.HIGH)
                {
                    _SoundDataList = Resources.Load(SCENE_LIST_PATH) as SoundDataList;
                }
                else
                {
                    _SoundDataList = Resources.Load(SCENE_LIST_PATH) as SoundDataList;
                }
            }
            return _SoundDataList;
        }
    }

    /// <summary>
    /// When false, the Play, PlaySoundEvent and Stop(string) methods return early without doing
    /// anything; SetActive and ReInit are what change it.
    /// </summary>
    public bool Active = true;

    private SoundPlayer _SoundPlayer;

    private bool _Initialised = false;

    /// <summary>
    /// Both fields are read in Update. A negative startMusicDelay means no music fade-in is
    /// pending, and delayedRandomStartPos is passed on to FadeInMusic when the countdown ends.
    /// </summary>
    private bool delayedRandomStartPos = false;
    private float startMusicDelay = -1f;

    /// <summary>
    /// One queued sound action for a sound type: the Time.time at which it fires, whether it is a
    /// fade-in, and the fade duration to use.
    /// </summary>
    public class SoundEvents
    {
        public SoundType mySoundType;
        public float myTime;
        public bool myIsFadingIn = false;
        public bool myIsFadingOut = false;
        public float myDuration = 0f;
    }
    /// <summary>
    /// Holds at most one pending event per sound type, because AddDelayedSound reschedules an
    /// existing entry instead of adding a second one.
    /// </summary>
    private List<SoundEvents> mySoundsEvents = new List<SoundEvents>();

    private static SoundDataList _SoundDataList;

    // STATIC METHODS

    public static AudioClip GetAudioClip(string aSoundName)
    {
        // Returns null when the name has no entry, or when the entry has no usable clip.
        SoundData tempSoundData = soundDataList.GetSoundData(aSoundName);
        if (tempSoundData != null)
        {
            return GetAudioClip(tempSoundData);
        }
        else
        {
            return null;
        }
    }

    public static AudioClip GetAudioClip(SoundType aSoundType)
    {
        SoundData tempSoundData = soundDataList.GetSoundData(aSoundType);
        if (tempSoundData != null)
        {
            return GetAudioClip(tempSoundData);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Picks one clip from a definition, skipping null entries. A SoundListIndex of -1 means a
    /// random pick. Any other value works as a round-robin cursor stored on the SoundData itself,
    /// so it is shared with Play and PlaySoundEvent, which advance the same counter.
    /// </summary>
    private static AudioClip GetAudioClip(SoundData tempSoundData)
    {
        List<AudioClip> tempAudioClips = tempSoundData.SoundsList;
        if (tempAudioClips.Count > 0)
        {
            List<AudioClip> tempRealSounds = new List<AudioClip>(0);
            for (int b = 0; b < tempAudioClips.Count; b++)
            {
                if (tempAudioClips[b] != null)
                {
                    tempRealSounds.Add(tempAudioClips[b]);
                }
            }

            // Every listed clip was null, so there is nothing to return.
            if (tempRealSounds.Count == 0)
            {
                return null;
            }
            int tempSoundListIndex = 0;
            if (tempSoundData.SoundListIndex == -1){
                tempSoundListIndex = Random.Range(0, tempRealSounds.Count);
            }else{
                tempSoundListIndex = tempSoundData.SoundListIndex;
                // The cursor wraps back to 0 once it passes the last real clip. Example: with 3
                // non-null clips and SoundListIndex 2, clip 2 is returned, the cursor becomes 3,
                // which is greater than 2, so it resets to 0.
                tempSoundData.SoundListIndex++;
                if (tempSoundData.SoundListIndex > tempRealSounds.Count - 1)
                {
                    tempSoundData.SoundListIndex = 0;
                }
            }
            return tempRealSounds[tempSoundListIndex];
        }
        else
        {
            return null;
        }
    }

    // PUBLIC METHODS

    public bool HasInited()
    {
        return _Initialised;
    }

    /// <summary>
    /// Returns true immediately if already initialised, and false for a null root, so Init(null)
    /// can only confirm an earlier successful Init. The dictionary is built before the player is
    /// looked up, so name and type lookups work as soon as this returns true.
    /// </summary>
    public bool Init(GameObject aPersistantRoot)
    {
        if (_Initialised)
        {
            return true;
        }
        if (aPersistantRoot == null)
        {           
            return false;
        }
        soundDataList.GenerateDictionary();

        if (_SoundPlayer == null)
        {
            // Finds the player in this order: a child of the root, then a scene object named
            // "__SoundPlayer", then a newly created one that survives scene loads.
            // SoundPlayer.Init is called only when the player was not found under the root.
            _SoundPlayer = aPersistantRoot.GetComponentInChildren<SoundPlayer>();
            if (_SoundPlayer == null)
            {
                GameObject tempSoundPlayer = GameObject.Find("__SoundPlayer");
                if (tempSoundPlayer != null)
                {
                    _SoundPlayer = tempSoundPlayer.GetComponent<SoundPlayer>();
                }
                if (_SoundPlayer == null)
                {
                    _SoundPlayer = new GameObject("__SoundPlayer").AddComponent<SoundPlayer>();
                    DontDestroyOnLoad(_SoundPlayer);
                }
                _SoundPlayer.Init(aPersistantRoot);
            }
        }
        else
        {
            // This is reached after ReInit, when a player already exists. Initialisation still
            // completes and reuses that player.
            Debug.LogError("Tryed to make several sound players");
        }
        _Initialised = true;
        return true;
    }

    public SoundPlayer GetSoundPlayer()
    {
        return _SoundPlayer;
    }

    /// <summary>
    /// Clears the initialised flag so the next Init call rebuilds the dictionary. If sound had been
    /// turned off with SetActive(false), the volume modifier is restored to 1 and Active is set
    /// back to true.
    /// </summary>
    public void ReInit()
    {
        _Initialised = false;
        if (!Active && _SoundPlayer != null)
        {
            _SoundPlayer.SetVolumeModifier(1f);
        }
        Active = true;
    }

    public void Update()
    {
        // Counts down the delay set by FadeInMusic(float, bool). Example: a delay of 0.5 at 60 fps
        // fires about 30 frames later. A delay of 0 fires on the next Update, because subtracting
        // deltaTime makes it negative, and the value then stays negative, so this fires only once.
        if (startMusicDelay >= 0f)
        {
            startMusicDelay -= Time.deltaTime;
            if (startMusicDelay < 0f)
            {
                FadeInMusic(delayedRandomStartPos);
            }
        }

        // Fires every due event and removes it. The i-- keeps the next entry from being skipped
        // after RemoveAt shifts the list down.
        for (int i = 0; i < mySoundsEvents.Count; i++)
        {
            if (mySoundsEvents[i].myTime <= Time.time)
            {
                if (mySoundsEvents[i].myIsFadingIn)
                {
                    // Passing a delay of 0 makes AddDelayedSound return false inside FadeIn, so
                    // the fade starts at once instead of being queued again.
                    FadeIn(mySoundsEvents[i].mySoundType, mySoundsEvents[i].myDuration, 0f);
                    mySoundsEvents.RemoveAt(i);
                    i--;
                }
                else
                {
                    // Events without the fade-in flag are played directly, and are skipped if that
                    // type is already playing.
                    Play(mySoundsEvents[i].mySoundType, true);
                    mySoundsEvents.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Plays the event at the game camera's current position.
    /// </summary>
    public void PlaySoundEvent(string aEvent, bool ignoreIfPlaying = true, bool loopSound = false, GameObject is3dSound = null)
    {
        PlaySoundEvent(aEvent, DorteVan.GameCamera.camera.transform.position, ignoreIfPlaying, loopSound, is3dSound);
    }

    public void PlaySoundEvent(string aEvent, Vector3 aPosition, bool ignoreIfPlaying = true, bool loopSound = false, GameObject is3dSound = null, bool startRandomly = false)
    {
        // A missing player forces re-initialisation. Because Init(null) fails unless Init already
        // succeeded, nothing plays until Init has been called with a root.
        if (_SoundPlayer == null)
        {
            _Initialised = false;
        }
        if (!_Initialised && !Init(null))
        {
            return;
        }
        if (!Active)
        {
            return;
        }
        SoundData tempSoundData = soundDataList.GetSoundData(aEvent);
        if (tempSoundData != null)
        {
            List<AudioClip> tempAudioClips = tempSoundData.SoundsList;
            if (tempAudioClips.Count > 0)
            {
                int tempSoundListIndex = 0;
                // The same selection and cursor advance as the static GetAudioClip, but the index
                // is taken from the unfiltered clip list.
                if (tempSoundData.SoundListIndex == -1)
                {
                    tempSoundListIndex = Random.Range(0, tempAudioClips.Count);
                }
                else
                {
                    tempSoundListIndex = tempSoundData.SoundListIndex;
                    tempSoundData.SoundListIndex++;
                    if (tempSoundData.SoundListIndex > tempAudioClips.Count - 1)
                    {
                        tempSoundData.SoundListIndex = 0;
                    }
                }
                bool doNoPlay = false;

                // With ignoreIfPlaying, the sound is skipped if the chosen clip is already playing
                // in the player, or if the AudioSource stored from an earlier loop of this event
                // is still playing.
                if (ignoreIfPlaying)
                {
                    if (_SoundPlayer.CheckIfPlaying(tempAudioClips[tempSoundListIndex]))
                    {
                        doNoPlay = true;
                    }
                    if (tempSoundData.myAudioSource != null && tempSoundData.myAudioSource.isPlaying)
                    {
                        doNoPlay = true;
                    }
                }
                if (!doNoPlay)
                {
                    if (loopSound)
                    {
                        // The returned source is stored on the SoundData so that Stop(string) and
                        // later ignoreIfPlaying checks can find this loop. SoundType.NONE is
                        // passed because events are keyed by name.
                        tempSoundData.myAudioSource = _SoundPlayer.PlayLoop(tempAudioClips[tempSoundListIndex], tempSoundData.Volume / 100f, tempSoundData.RandomStartValue, SoundType.NONE, tempSoundData.PlayCatergory);
                    }
                    else
                    {
                        // Volume is kept on a 0–100 scale and divided by 100 here, so 80 becomes
                        // 0.8. With startRandomly, the start time is a random point within the
                        // clip instead of the configured start value.
                        float tempStartValue = tempSoundData.RandomStartValue;
                        if (startRandomly)
                        {
                            tempStartValue = Random.Range(0f, tempAudioClips[tempSoundListIndex].length);
                        }
                        _SoundPlayer.Play(tempAudioClips[tempSoundListIndex], tempSoundData.Volume / 100f, aPosition, tempSoundData.Offset, tempSoundData.RandomPitch, SoundType.NONE, tempStartValue, tempSoundData.PlayCatergory, is3dSound);
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the type at the game camera's position and returns the clip length in seconds, or 0.
    /// </summary>
    public float Play(SoundType aSoundType, bool ignoreIfPlaying = false, bool startRandomly = false)
    {
        return Play(aSoundType, DorteVan.GameCamera.camera.transform.position, ignoreIfPlaying, null, startRandomly);
    }

    /// <summary>
    /// Returns the chosen clip's length so callers can time follow-up actions. It returns 0 when
    /// not initialised, inactive, or when there is no entry, no clip, or a null clip. When the
    /// sound is skipped because it is already playing, the length is still returned.
    /// </summary>
    public float Play(SoundType aSoundType, Vector3 aPosition, bool ignoreIfPlaying = false, GameObject is3dSound = null, bool startRandomly = false)
    {
        if (_SoundPlayer == null)
        {
            _Initialised = false;
        }
        if (!_Initialised && !Init(null))
        {
            return 0f;
        }
        if (!Active)
        {
            return 0f;
        }

        SoundData tempSoundData = soundDataList.GetSoundData(aSoundType);
        if (tempSoundData != null)
        {
            List<AudioClip> tempAudioClips = tempSoundData.SoundsList;
            if (tempAudioClips.Count > 0)
            {
                int tempSoundListIndex = 0;
                if (tempSoundData.SoundListIndex == -1)
                {
                    tempSoundListIndex = Random.Range(0, tempAudioClips.Count);
                }
                else
                {
                    tempSoundListIndex = tempSoundData.SoundListIndex;
                    tempSoundData.SoundListIndex++;
                    if (tempSoundData.SoundListIndex > tempAudioClips.Count - 1)
                    {
                        tempSoundData.SoundListIndex = 0;
                    }
                }

                // Sound types ordered at or after LOOP in the enum are treated as loops. Any loop
                // already stored for this type is stopped first, so only one copy runs per type.
                if (aSoundType >= SoundType.LOOP)
                {
                    if (tempSoundData.myAudioSource != null)
                    {
                        _SoundPlayer.StopSound(tempSoundData.myAudioSource);
                    }
                    tempSoundData.myAudioSource = _SoundPlayer.PlayLoop(tempAudioClips[tempSoundListIndex], tempSoundData.Volume / 100f,
                        tempSoundData.RandomStartValue, aSoundType, tempSoundData.PlayCatergory);

                    // The playback position is set after PlayLoop returns: a random point in the
                    // clip when startRandomly is set, otherwise the start of the clip.
                    float tempStartValue = 0f;
                    if (startRandomly && tempAudioClips[tempSoundListIndex] != null)
                    {
                        tempStartValue = Random.Range(0f, tempAudioClips[tempSoundListIndex].length);
                    }
                    if (tempSoundData.myAudioSource != null)
                    {
                        tempSoundData.myAudioSource.time = tempStartValue;
                    }
                }
                else
                {
                    bool doNoPlay = false;
                    // One-shots check by sound type, not by clip, so another clip of the same type
                    // also counts as already playing.
                    if (ignoreIfPlaying && _SoundPlayer.CheckIfPlaying(aSoundType))
                    {
                        doNoPlay = true;
                    }
                    float tempStartValue = tempSoundData.RandomStartValue;
                    if (startRandomly)
                    {
                        tempStartValue = Random.Range(0f, tempAudioClips[tempSoundListIndex].length);
                    }
                    if (!doNoPlay)
                    {
                        _SoundPlayer.Play(tempAudioClips[tempSoundListIndex], tempSoundData.Volume / 100f, aPosition, tempSoundData.Offset, tempSoundData.RandomPitch,
                            aSoundType, tempStartValue, tempSoundData.PlayCatergory, is3dSound, startRandomly);
                    }
                }
                if (tempSoundListIndex < 0)
                {
                    tempSoundListIndex = 0;
                }
                if (tempAudioClips[tempSoundListIndex] == null)
                {
                    return 0f;
                }
                return tempAudioClips[tempSoundListIndex].length;
            }
        }
        return 0f;
    }

    /// <summary>
    /// Does nothing until initialised and, unlike Stop(string), ignores Active. It stops both the
    /// stored loop source for this type and any sounds the player tracks under the type.
    /// </summary>
    public void Stop(SoundType aSoundType)
    {
        if (!_Initialised)
        {
            return;
        }
        SoundData tempSoundData = soundDataList.GetSoundData(aSoundType);
        if (tempSoundData != null && tempSoundData.myAudioSource != null)
        {
            _SoundPlayer.StopSound(tempSoundData.myAudioSource);
        }
        _SoundPlayer.StopSound(aSoundType);
    }

    /// <summary>
    /// Stops only the AudioSource stored on the event's SoundData, which PlaySoundEvent sets only
    /// for looped events.
    /// </summary>
    public void Stop(string aEvent)
    {
        if (_SoundPlayer == null)
        {
            _Initialised = false;
        }
        if (!_Initialised && !Init(null))
        {
            return;
        }
        if (!Active)
        {
            return;
        }

        SoundData tempSoundData = soundDataList.GetSoundData(aEvent);
        if (tempSoundData != null && tempSoundData.myAudioSource != null)
        {
            _SoundPlayer.StopSound(tempSoundData.myAudioSource);
        }
    }

    /// <summary>
    /// Tries to fade the type through the player first. Only if the player reports that nothing was
    /// faded does it fall back to the stored loop source, using the given category.
    /// </summary>
    public void FadeOut(SoundType aSoundType, float duration, SoundCategory aCategory)
    {
        if (!_Initialised)
        {
            return;
        }
        if (!_SoundPlayer.Fade(true, aSoundType, duration))
        {
            SoundData tempSoundData = soundDataList.GetSoundData(aSoundType);
            if (tempSoundData != null && tempSoundData.myAudioSource != null)
            {
                _SoundPlayer.Fade(true, tempSoundData.myAudioSource, aSoundType, duration, aCategory);
            }
        }
    }

    public void FadeOutMusic(float overrideDuration = -1f)
    {
        // The default duration comes from the player's Fade_Duration value. Any overrideDuration
        // of 0 or more replaces it, so 0 gives an immediate fade, while the default -1 keeps the
        // configured value.
        float duration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);
        if (overrideDuration >= 0f)
        {
            duration = overrideDuration;
        }
        // Fades out every zone and dungeon ambient and music type, plus exploration ambient,
        // whether or not each one is playing, so callers do not need to know the current zone.
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_FOREST_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_FOREST_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_WINTER_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_WINTER_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_SWAMP_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_SWAMP_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_INNERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_INNERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_OUTERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_OUTERSANCTUM_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_DUNGEON_LAVA_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_DUNGEON_LAVA_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_DUNGEON_RUIN_0, duration, SoundCategory.CATEGORY_MUSIC);
        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_DUNGEON_RUIN_0, duration, SoundCategory.CATEGORY_MUSIC);

        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.EXPLORATION_AMBIENT, duration, SoundCategory.CATEGORY_MUSIC);
    }

    /// <summary>
    /// A positive delay queues the fade-in and returns. Otherwise the sound is started first if its
    /// stored source is missing or silent, then faded in. When a loop is already playing it is only
    /// faded, not restarted.
    /// </summary>
    public void FadeIn(SoundType aSoundType, float duration, float aDelay = 0, bool startRandomly = false)
    {
        if (!AddDelayedSound(true, false, duration, aDelay, aSoundType))
        {
            SoundData tempSoundData = soundDataList.GetSoundData(aSoundType);
            if (tempSoundData == null || tempSoundData.myAudioSource == null || !tempSoundData.myAudioSource.isPlaying)
            {
                Play(aSoundType, false, startRandomly);
                _SoundPlayer.Fade(false, aSoundType, duration);
            }
            else
            {
                _SoundPlayer.Fade(false, aSoundType, duration);
            }
        }
    }
    
    /// <summary>
    /// Only schedules the fade-in: Update counts startDelay down and then calls FadeInMusic(bool).
    /// Calling this again replaces any pending delay and random-start flag.
    /// </summary>
    public void FadeInMusic(float startDelay, bool fadeFromRandomTime = false)
    {
        startMusicDelay = startDelay;
        delayedRandomStartPos = fadeFromRandomTime;
    }
    
    public void FadeInMusic(bool fadeFromRandomTime = false)
    {
        // The duration comes from the Scene_Change_Fade_In_Duration value. In the "Startup" scene,
        // the outer-sanctum pair plays. Elsewhere, the current dungeon's theme takes precedence
        // over the zone id.
        float duration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Scene_Change_Fade_In_Duration);
        if (SceneManager.GetActiveScene().name != "Startup") {
            if (GameController.world.currentZone.currentDungeon != null)
            {
                if (GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Lava)
                {
                    FadeIn(SoundType.AMBIENT_DUNGEON_LAVA_0, duration, 0f, fadeFromRandomTime);
                    FadeIn(SoundType.MUSIC_DUNGEON_LAVA_0, duration, 0f, fadeFromRandomTime);
                }
                else if (GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Ruin)
                {
                    FadeIn(SoundType.AMBIENT_DUNGEON_RUIN_0, duration, 0f, fadeFromRandomTime);
                    FadeIn(SoundType.MUSIC_DUNGEON_RUIN_0, duration, 0f, fadeFromRandomTime);
                }
                else
                {
                    // For a dungeon theme other than Lava or Ruin, only a warning is logged and no
                    // music starts.
                    Debug.LogWarning("Cant find dungeon theme to play right music/ambient");
                }
            }
            else
            {
                if (GameController.world.currentZone.zoneId == Zone.ZoneId.Forest1)
                {
                    FadeIn(SoundType.AMBIENT_FOREST_0, duration, 0f, fadeFromRandomTime);
                    FadeIn(SoundType.MUSIC_FOREST_0, duration, 0f, fadeFromRandomTime);
                }
                else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Mountain1)
                {
                    FadeIn(SoundType.AMBIENT_WINTER_0, duration, 0f, fadeFromRandomTime);
                    FadeIn(SoundType.MUSIC_WINTER_0, duration, 0f, fadeFromRandomTime);
                }
                else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Swamp1)
                {
                    FadeIn(SoundType.AMBIENT_SWAMP_0, duration, 0f, fadeFromRandomTime);
                    FadeIn(SoundType.MUSIC_SWAMP_0, duration, 0f, fadeFromRandomTime);
                }
                else if (GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum)
                {
                    FadeIn(SoundType.AMBIENT_INNERSANCTUM_0, duration, 0f, fadeFromRandomTime);
                    FadeIn(SoundType.MUSIC_INNERSANCTUM_0, duration, 0f, fadeFromRandomTime);
                }
                else if (GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum)
                {
                    FadeIn(SoundType.AMBIENT_OUTERSANCTUM_0, duration, 0f, fadeFromRandomTime);
                    FadeIn(SoundType.MUSIC_OUTERSANCTUM_0, duration, 0f, fadeFromRandomTime);
                }
                else
                {
                    // Zones without their own pair get only the exploration ambient, with no music
                    // track.
                    FadeIn(SoundType.EXPLORATION_AMBIENT, duration, 0f, fadeFromRandomTime);
                }
            }
        }
        else
        {
            FadeIn(SoundType.AMBIENT_OUTERSANCTUM_0, duration, 0f, fadeFromRandomTime);
            FadeIn(SoundType.MUSIC_OUTERSANCTUM_0, duration, 0f, fadeFromRandomTime);
        }
    }

    public void Add3dSound(AudioSource a3dSound)
    {
        _SoundPlayer.Add3dSound(a3dSound);
    }

    /// <summary>
    /// Does nothing before initialisation. Turning off sets the player's volume modifier to 0 and
    /// clears Active, which also stops new sounds from starting. Turning on restores the modifier
    /// to 1.
    /// </summary>
    public void SetActive(bool aState)
    {
        if (!_Initialised)
        {
            return;
        }
        if (aState)
        {
            _SoundPlayer.SetVolumeModifier(1f);
        }
        else
        {
            _SoundPlayer.SetVolumeModifier(0f);
        }
        Active = aState;
    }

    /// <summary>
    /// The SetVolume overloads leave Active unchanged, and each one calls UpdateActiveAudio after
    /// changing the modifier so the new level reaches sounds already playing.
    /// </summary>
    public void SetVolume(float aValue)
    {
        if (_SoundPlayer != null)
        {         
            _SoundPlayer.SetVolumeModifier(aValue);
            _SoundPlayer.UpdateActiveAudio();
        }
    }

    /// <summary>
    /// Starts the modifier at currentValue and moves it to the value named by volumeStrength over
    /// the duration named by endValue.
    /// </summary>
    public void ForceSetVolume(SoundValues.SOUND_VALUE_NAMES volumeStrength, float currentValue, SoundValues.SOUND_VALUE_NAMES endValue)
    {
        if (_SoundPlayer != null)
        {
            float newValue = _SoundPlayer.m_soundValues.GetValue(volumeStrength);
            float duration = _SoundPlayer.m_soundValues.GetValue(endValue);
            _SoundPlayer.ForceSetVolumeModifier(currentValue, newValue, duration);
            _SoundPlayer.UpdateActiveAudio();
        }
    }

    public void SetVolume(SoundValues.SOUND_VALUE_NAMES aType)
    {
        if (_SoundPlayer != null)
        {
            float newValue = _SoundPlayer.m_soundValues.GetValue(aType);
            _SoundPlayer.SetVolumeModifier(newValue);
            _SoundPlayer.UpdateActiveAudio();
        }
    }

    /// <summary>
    /// Both the target level and the transition time are read from the player's named sound values.
    /// </summary>
    public void SetVolume(SoundValues.SOUND_VALUE_NAMES aType, SoundValues.SOUND_VALUE_NAMES aDuration)
    {
        if (_SoundPlayer != null)
        {
            float newValue = _SoundPlayer.m_soundValues.GetValue(aType);
            float duration = _SoundPlayer.m_soundValues.GetValue(aDuration);
            _SoundPlayer.SetVolumeModifier(newValue, duration);
            _SoundPlayer.UpdateActiveAudio();
        }
    }

    public void SetVolume(float aValue, SoundValues.SOUND_VALUE_NAMES aDuration)
    {
        if (_SoundPlayer != null)
        {
            float newValue = aValue;
            float duration = _SoundPlayer.m_soundValues.GetValue(aDuration);
            _SoundPlayer.SetVolumeModifier(newValue, duration);
            _SoundPlayer.UpdateActiveAudio();
        }
    }

    /// <summary>
    /// Deactivates first so nothing new starts. Playback stays off until SetActive(true) or ReInit
    /// is called.
    /// </summary>
    public void DestroyPlayingSounds()
    {
        if (!_Initialised)
        {
            return;
        }
        SetActive(false);
        _SoundPlayer.DestroyPlayingSounds();
    }

    public SoundData GetSoundData(string aSoundEventName)
    {
        return soundDataList.GetSoundData(aSoundEventName);
    }

    public SoundData GetSoundData(SoundType aSoundType)
    {
        return soundDataList.GetSoundData(aSoundType);
    }

    /// <summary>
    /// While loading, the player is switched to real time, so its timing does not depend on game
    /// time.
    /// </summary>
    public void IsLoading(bool isLoading)
    {
        _SoundPlayer.UseRealTime(isLoading);
    }

    public void TurnMusic(bool aFlag)
    {
        if (_SoundPlayer != null)
        {
            // Master volumes are only switched between 0 and 1; the finer levels come from the
            // SetVolume methods.
            _SoundPlayer.SetMusicMasterVolume(!aFlag ? 0 : 1);
        }
    }

    public void TurnSounds(bool aFlag)
    {
        if (_SoundPlayer != null)
        {
            _SoundPlayer.SetSoundMasterVolume(!aFlag ? 0 : 1);
        }
    }

    /// <summary>
    /// Returns false for a delay of 0 or less, so the caller carries out the action immediately.
    /// Otherwise it returns true and queues the action. An existing entry for the same type is
    /// rescheduled and overwritten instead of duplicated. Example: at Time.time 10 with a delay of
    /// 2, the event fires on the first Update where Time.time is at least 12.
    /// </summary>
    public bool AddDelayedSound(bool aIsFadingIn, bool aIsFadingOut, float aDuration, float aDelay, SoundType aSoundType)
    {
        if (aDelay > 0f)
        {
            bool newEvent = true;
            for (int i = 0; i < mySoundsEvents.Count; i++)
            {
                if (mySoundsEvents[i].mySoundType == aSoundType)
                {
                    mySoundsEvents[i].myTime = Time.time + aDelay;
                    mySoundsEvents[i].myIsFadingIn = aIsFadingIn;
                    mySoundsEvents[i].myIsFadingOut = aIsFadingOut;
                    mySoundsEvents[i].myDuration = aDuration;
                    newEvent = false;
                }
            }

            if (newEvent)
            {
                mySoundsEvents.Add(new SoundEvents());
                mySoundsEvents[mySoundsEvents.Count - 1].myTime = Time.time + aDelay;
                mySoundsEvents[mySoundsEvents.Count - 1].mySoundType = aSoundType;
                mySoundsEvents[mySoundsEvents.Count - 1].myIsFadingIn = aIsFadingIn;
                mySoundsEvents[mySoundsEvents.Count - 1].myIsFadingOut = aIsFadingOut;
                mySoundsEvents[mySoundsEvents.Count - 1].myDuration = aDuration;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes the pending event for the type and reports whether one was found. Stopping at the
    /// first match is enough because AddDelayedSound keeps at most one entry per type.
    /// </summary>
    public bool RemoveDelayedSound(SoundType aSoundType)
    {
        for (int i = 0; i < mySoundsEvents.Count; i++)
        {
            if (mySoundsEvents[i].mySoundType == aSoundType)
            {
                mySoundsEvents.RemoveAt(i);
                return true;
            }
        }

        return false;
    }
}
