/*
 * Plays footstep particles at the left or right foot marker when OnLeftStep or OnRightStep is
 * called, and EnableFootsteps turns this on or off. Start instantiates two copies of the named
 * effect prefab, one per foot. Each step moves that foot's copy to its marker and restarts the
 * copy's particle system. Steps need Start to have run and both markers to be assigned.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    private GameObject _StepLeftObject;
    private GameObject _StepRightObject;

    public string SpawnThisEffect = string.Empty;
    public GameObject LeftSpawnObject;
    public GameObject RightSpawnObject;

    private bool _Enabled = true;
    // Use this for initialization
    void Start()
    {
        // Each foot gets its own instance, so a left and a right step can play at the same time.
        _StepLeftObject = (GameObject)Instantiate(Resources.Load("DorteVan/Prefabs/Effects/" + SpawnThisEffect));
        _StepLeftObject.name = "StepLeft";
        _StepRightObject = (GameObject)Instantiate(Resources.Load("DorteVan/Prefabs/Effects/" + SpawnThisEffect));
        _StepRightObject.name = "StepRight";
    }

    /// <summary>
    /// Resolves a dot-separated path one child level at a time from this transform; for example,
    /// "Hips.LeftLeg" finds the child Hips and then Hips' child LeftLeg. A missing segment makes
    /// FindChild return null, and the following .gameObject access throws.
    /// </summary>
    private GameObject FindSpawnChild(string path)
    {
        string[] result = path.Split(new[] { '.' });

        GameObject child = transform.FindChild(result[0]).gameObject;
        for (int i = 1; i < result.Length; i++)
        {
            child = child.transform.FindChild(result[i]).gameObject;
        }

        return child;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EnableFootsteps(bool enable)
    {
        _Enabled = enable;
    }

    public void OnLeftStep()
    {
        // While disabled, steps are ignored and the particle objects stay wherever they last
        // played.
        if (!_Enabled) return;
        _StepLeftObject.transform.position = new Vector3(LeftSpawnObject.transform.position.x, LeftSpawnObject.transform.position.y, LeftSpawnObject.transform.position.z);
        // Stopping before Play restarts the system from the beginning, even if the previous step
        // is still playing.
        _StepLeftObject.GetComponent<ParticleSystem>().Stop();
        _StepLeftObject.GetComponent<ParticleSystem>().Play();
    }

    public void OnRightStep()
    {
        if (!_Enabled) return;
        _StepRightObject.transform.position = new Vector3(RightSpawnObject.transform.position.x, RightSpawnObject.transform.position.y, RightSpawnObject.transform.position.z);
        _StepRightObject.GetComponent<ParticleSystem>().Stop();
        _StepRightObject.GetComponent<ParticleSystem>().Play();
    }
}
