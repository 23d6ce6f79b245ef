/*
 * Holds a list of sound entries and looks them up by SoundType or by soundName through two
 * dictionaries built lazily from that list. CopyDataFrom fills the lists with copies, and
 * GetSoundData rebuilds the dictionaries through GenerateDictionary when they look stale, then
 * returns the match or null. SoundData carries one entry's clips and playback settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundDataList :  ScriptableObject
{
    public List<SoundData> soundDatas = new List<SoundData>(0);
    /// <summary>
    /// Not serialized, so after loading this list starts empty and the first lookup refills it from
    /// soundDatas.
    /// </summary>
    [System.NonSerializedAttribute]
    public List<SoundData> soundDatasWithoutNones = new List<SoundData>(0);
    /// <summary>
    /// Unity does not serialize dictionaries, so both start empty after loading and are filled by
    /// GenerateDictionary.
    /// </summary>
    public Dictionary<SoundType, SoundData> soundData = new Dictionary<SoundType, SoundData>(0);
    public Dictionary<string, SoundData> animationEventSoundData = new Dictionary<string, SoundData>(0);

    /// <summary>
    /// Entries of type NONE are copied into soundDatas only; every other entry is also appended to
    /// soundDatasWithoutNones.
    /// </summary>
    public void CopyDataFrom(SoundDataList aSoundDataList)
    {
        soundDatas.Clear();

        for (int i = 0; i < aSoundDataList.soundDatas.Count; i++)
        {
            if (aSoundDataList.soundDatas[i].type != SoundType.NONE)
            {
                soundDatasWithoutNones.Add(new SoundData(aSoundDataList.soundDatas[i]));
            }
            soundDatas.Add(new SoundData(aSoundDataList.soundDatas[i]));
        }
    }

    public void GenerateDictionary()
    {
        soundData.Clear();
        animationEventSoundData.Clear();

        for (int i = 0; i < soundDatas.Count; i++)
        {
            if (soundDatas[i].type != SoundType.NONE)
            {
                // Dictionary.Add throws ArgumentException if two entries share a non-NONE type,
                // and the next line does the same if two entries share a soundName.
                soundData.Add(soundDatas[i].type, soundDatas[i]);
            }
            animationEventSoundData.Add(soundDatas[i].soundName, soundDatas[i]);
        }

        // The filtered list is filled here only when it is empty, which covers the state right
        // after loading.
        if (soundDatasWithoutNones.Count == 0)
        {
            for (int i = 0; i < soundDatas.Count; i++)
            {
                if (soundDatas[i].type != SoundType.NONE)
                {
                    soundDatasWithoutNones.Add(soundDatas[i]);
                }
            }
        }
    }

    public SoundData GetSoundData(SoundType aType)
    {
        // Rebuilds when the two counts differ or the list is empty; if every entry is NONE the
        // list stays empty, so each lookup rebuilds.
        if (soundData.Count != soundDatasWithoutNones.Count || soundDatasWithoutNones.Count == 0)
        {
            GenerateDictionary();
        }

        if (soundData.ContainsKey(aType))
        {
            return soundData[aType];
        }

        return null;


    }

    public SoundData GetSoundData(string aName)
    {
        if (soundData.Count != soundDatasWithoutNones.Count || soundDatasWithoutNones.Count == 0)
        {
            GenerateDictionary();
        }

        if (animationEventSoundData.ContainsKey(aName))
        {
            return animationEventSoundData[aName];
        }

        return null;
    }
}

[System.Serializable]
public class SoundData
{
    public SoundType type = SoundType.NONE;

    public string soundName = string.Empty;
    public string path = string.Empty;

    public SoundCategory PlayCatergory = SoundCategory.CATEGORY_UNDEFINED;

    public PlayTypeEnum PlayType;

    public List<AudioClip> SoundsList;

    public int SoundListIndex;

    /// <summary>
    /// Percent scale: where it is applied to an AudioSource it is divided by 100, so 100 plays at
    /// volume 1.
    /// </summary>
    public float Volume = 100;

    public bool FadeIn;
    public bool FadeOut;

    public float Offset;
    public bool RandomPitch = false;

    public float RandomStartValue;
    public float RandomDelayValue;

    public AudioSource myAudioSource;

    public SoundData()
    {
        SoundsList = new List<AudioClip>();
    }

    public SoundData(SoundData aSoundData)
    {
        this.soundName = aSoundData.soundName;
        this.path = aSoundData.path;
        this.type = aSoundData.type;
        // The clip list is shared with the source entry, not duplicated, and myAudioSource is not
        // copied.
        this.SoundsList = aSoundData.SoundsList;
        this.FadeIn = aSoundData.FadeIn;
        this.FadeOut = aSoundData.FadeOut;
        this.Volume = aSoundData.Volume;
        this.Offset = aSoundData.Offset;
        this.RandomPitch = aSoundData.RandomPitch;
        this.SoundListIndex = aSoundData.SoundListIndex;
        this.RandomStartValue = aSoundData.RandomStartValue;
        this.PlayType = aSoundData.PlayType;
        this.PlayCatergory = aSoundData.PlayCatergory;
        this.RandomDelayValue = aSoundData.RandomDelayValue;
    }

}
