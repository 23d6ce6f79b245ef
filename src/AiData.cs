using UnityEngine;
using DG.Tweening;

public class AiData : MonoBehaviour
{

    private static AiData _AiDataSctipt;
    #region API
    public static AiData GetInstance()
    {
        if (_AiDataSctipt == null)
        {
            GameObject go = GameObject.Find("AiData");
            if (go != null)
            {
                _AiDataSctipt = (AiData)go.GetComponent<AiData>();
            }
            // Also reached when an object named AiData exists but lacks this component.
            if (_AiDataSctipt == null)
            {
                var asd = (GameObject)Instantiate(Resources.Load("DorteVan/Prefabs/TweekPrefabs/AiData"), new Vector3(0, 0, 0), Quaternion.identity);
                // Instantiate appends "(Clone)" to the name, so renaming lets the Find above
                // locate this object.
                asd.name = "AiData";
                _AiDataSctipt = (AiData)asd.GetComponent<AiData>();
            }
        }
        return _AiDataSctipt;
    }
    #endregion

}
