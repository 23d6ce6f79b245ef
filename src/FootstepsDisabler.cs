using UnityEngine;

public class FootstepsDisabler : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Footstep effects are off while a Footsteps object is inside this trigger. Overlaps are not
    /// counted, so leaving any disabler turns them back on.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Footsteps fs = other.gameObject.GetComponent<Footsteps>();
        if (fs)
            fs.EnableFootsteps(false);
    }

    void OnTriggerExit(Collider other)
    {
        Footsteps fs = other.gameObject.GetComponent<Footsteps>();
        if (fs)
            fs.EnableFootsteps(true);
    }
}
