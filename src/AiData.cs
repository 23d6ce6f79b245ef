/*
 * Lazily supplies one shared AiData, reusing a scene object named "AiData" or, failing that,
 * spawning a prefab from Resources.
 */
using UnityEngine;
using DG.Tweening;

public class AiData : MonoBehaviour
{

    private static AiData _instance;
    #region API
    public static AiData GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = GameObject.Find("AiData");
            if (go != null)
            {
                _instance = go.GetComponent<AiData>();
            }
            // Covers both no "AiData" object and one lacking the component.
            if (_instance == null)
            {
                var aiDataObject = (GameObject)Instantiate(Resources.Load("DorteVan/Prefabs/TweekPrefabs/AiData"), new Vector3(0, 0, 0), Quaternion.identity);
                // Instantiate appends "(Clone)", so renaming lets later Find calls match.
                aiDataObject.name = "AiData";
                _instance = aiDataObject.GetComponent<AiData>();
            }
        }
        return _instance;
    }
    #endregion

}
