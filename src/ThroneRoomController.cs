/*
 * Shows either completedRoom or incompleteRoom, by whether featureId is unlocked. The state is
 * read on each enable and updated by matching lock or unlock events, which are subscribed only
 * while the component is enabled.
 */
using UnityEngine;

public class ThroneRoomController : MonoBehaviour 
{
    public GameObject incompleteRoom;
    public GameObject completedRoom;

    [FeatureId]
    public string featureId = "c552a2a4-71bd-46e3-8459-66f64bb160c4";
    public Seltalio.data.Zone.RegionId regionId = Seltalio.data.Zone.RegionId.InnerSanctumRoom1;

    enum State
    {
        WAIT_FOR_SELTALIO_INIT,
        START,
        UPDATE,
        ENDED
    }

    State _state;
    bool _roomCompleted;

	void OnEnable()
	{
        // Read again on each enable, so changes made while the component was disabled are picked
        // up.
        _roomCompleted = FeatureUnlockSystem.IsGameFeatureUnlocked(featureId);

        FeatureUnlockSystem.onFeatureUnlock += Unlock;
        FeatureUnlockSystem.onFeatureLock += Lock;

        completedRoom.SetActive(_roomCompleted);
        incompleteRoom.SetActive(!_roomCompleted);
	}

	void OnDisable()
	{
        FeatureUnlockSystem.onFeatureUnlock -= Unlock;
        FeatureUnlockSystem.onFeatureLock -= Lock;
	}

    private void Unlock(string unlockedId)
    {
        // Events for other feature ids are ignored.
        if (unlockedId == featureId)
        {
            _roomCompleted = true;
            completedRoom.SetActive(_roomCompleted);
            incompleteRoom.SetActive(!_roomCompleted);
        }
    }

    private void Lock(string lockedId)
    {
        if (lockedId == featureId)
        {
            _roomCompleted = false;
            completedRoom.SetActive(_roomCompleted);
            incompleteRoom.SetActive(!_roomCompleted);
        }
    }
}
