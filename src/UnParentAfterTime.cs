using UnityEngine;

/// <summary>
/// After TimeUntilUnParent seconds of game time, the object is detached from its parent, and this
/// component then removes itself.
/// </summary>
public class UnParentAfterTime : MonoBehaviour 
{
    float timer;
    public float TimeUntilUnParent = 2f;

	// Use this for initialization
	void Start () 
	{
	    timer = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
        // TimeHandler's delta is used here rather than Time.deltaTime, so this timer follows that
        // handler's clock.
        timer += TimeHandler.GetInstance().DeltaTime;
        if (timer > TimeUntilUnParent)
        {
            gameObject.transform.parent = null;
            Destroy(this);
        }
	}
}
