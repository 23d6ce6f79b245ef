using UnityEngine;

public class SwipeStop : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// The listener is added in Start but removed in OnDisable, so after the object is disabled
		// and enabled again it no longer gets swipes.
		Messenger<Vector2>.AddListener(Messenger.MessageType.SWIPE, HandleSwipeMessage);
	}

	public void OnDisable()
	{
		Messenger<Vector2>.RemoveListener(Messenger.MessageType.SWIPE, HandleSwipeMessage);
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void HandleSwipeMessage(Vector2 aSwipeDirection)
	{
	}
}
