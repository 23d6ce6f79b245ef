/*
 * Stores tunable sound settings in a float list indexed by the ordinal of SOUND_VALUE_NAMES, and
 * reports which clamp category applies to each setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundValues : ScriptableObject 
{
    public enum SOUND_VALUE_NAMES
    {
        UI_Volume,
        Combat_Volume,
        Explore_Volume,
        Fade_Duration,
        Master_Fade_Duration,
        Scene_Change_Fade_Out_Duration,
        Scene_Change_Fade_In_Duration,
        UI_Explore_Volume,
        SOUND_VALUES_TOTAL
    }

    public enum SOUND_VALUE_CAPS
    {
        Cap_01,
        Cap_Above_0,
        Cap_None,
        SOUND_VALUE_CAPS_TOTAL
    }

    /// <summary>
    /// Needs at least SOUND_VALUES_TOTAL (8) entries, because GetValue and SetValue index it
    /// directly and would throw on a shorter list.
    /// </summary>
    public List<float> soundValues = new List<float>();

    public SoundValues()
    {
      AddMissingValues();  
    }

    public void CopyDataFrom(SoundValues someSoundValues)
    {
        soundValues.Clear();

        if (someSoundValues != null)
        {
            // A longer source list keeps its extra entries; a shorter or null one is padded with
            // zeros below.
            soundValues.AddRange(someSoundValues.soundValues);
        }

        
        AddMissingValues();
    }

    public float GetValue(SOUND_VALUE_NAMES aSoundName)
    {
        return soundValues[(int)aSoundName];
    }

    public void SetValue(SOUND_VALUE_NAMES aSoundName, float aValue)
    {
        soundValues[(int)aSoundName] = aValue;

    }

    public void AddMissingValues()
    {
        // Pads with 0 from the current count, so 5 entries gain indices 5 to 7; a full list is
        // left as it is.
        for (int i = soundValues.Count; i < (int)SOUND_VALUE_NAMES.SOUND_VALUES_TOTAL;i++)
        {
            soundValues.Add(0.0f);
        }
    }

    public SOUND_VALUE_CAPS GetCaped(SOUND_VALUE_NAMES aSoundName)
    {
        if (aSoundName == SOUND_VALUE_NAMES.UI_Volume || 
            aSoundName == SOUND_VALUE_NAMES.Combat_Volume ||
            aSoundName == SOUND_VALUE_NAMES.Explore_Volume ||
            aSoundName == SOUND_VALUE_NAMES.UI_Explore_Volume
            )
        {
            return SOUND_VALUE_CAPS.Cap_01;
        }
        else if (aSoundName == SOUND_VALUE_NAMES.Fade_Duration  ||
            aSoundName == SOUND_VALUE_NAMES.Scene_Change_Fade_Out_Duration ||
            aSoundName == SOUND_VALUE_NAMES.Scene_Change_Fade_In_Duration
        )
        {
            return SOUND_VALUE_CAPS.Cap_Above_0;
        }

        // Master_Fade_Duration is in neither group and gets Cap_None.
        return SOUND_VALUE_CAPS.Cap_None;
    }
}
