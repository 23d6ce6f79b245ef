using UnityEngine;
using System.Collections.Generic;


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
        // Parts that are not numbers are skipped. This throws if the first part is not numeric.
        string[] versionStrings = unityVersion.Split('.');

        List<int> versionsInts = new List<int>(0);
        for (int i = 0; i < versionStrings.Length; i++)
        {
            try
            {
                int versionInt = int.Parse(versionStrings[i]);
                versionsInts.Add(versionInt);
            }
            catch
            {
            }
        }

        // Only a major version above 5 returns false. Every other path returns true.
        if (versionsInts[0] > 5)
        {
            return false;
        }

        if (versionsInts.Count < 2)
        {
            return true;
        }

        return true;
    }
    
}
