using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Runs in edit mode so the hide flags are set while editing, and the object is switched off in
/// play.
/// </summary>
[ExecuteInEditMode]
public class DontBuildMe : MonoBehaviour {

	void Start () {
        if (Application.isPlaying)
        {
            gameObject.SetActive(false);
        }
	}

    void OnEnable()
    {
        gameObject.hideFlags = GetDontBuildHideFlag();
    }

    public static HideFlags GetDontBuildHideFlag()
    {
        // Unity versions older than 5.2.2 get DontUnloadUnusedAsset and newer ones get
        // DontSaveInBuild.
        return UnityVersionLessThan522() ? HideFlags.DontUnloadUnusedAsset
                                           : HideFlags.DontSaveInBuild;
    }

    
    public static bool UnityVersionLessThan522()
    {
        string unityVersion = Application.unityVersion;
        // Each part counts by its leading digits ("2f1" is 2); parts without any are skipped. This
        // throws if the first part has none.
        string[] versionStrings = unityVersion.Split('.');

        List<int> versionsInts = new List<int>(0);
        for (int i = 0; i < versionStrings.Length; i++)
        {
            try
            {
                int versionInt = int.Parse(new string(versionStrings[i].TakeWhile(char.IsDigit).ToArray()));
                versionsInts.Add(versionInt);
            }
            catch
            {
            }
        }

        // Major, then minor, then patch decide: 5.6 is newer, 5.2.1 older, 5.2.2 not older.
        if (versionsInts[0] != 5)
        {
            return versionsInts[0] < 5;
        }

        if (versionsInts.Count < 2)
        {
            return true;
        }

        if (versionsInts[1] != 2)
        {
            return versionsInts[1] < 2;
        }

        return versionsInts.Count < 3 || versionsInts[2] < 2;
    }
    
}
