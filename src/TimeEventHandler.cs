/*
 * Singleton countdown that stops the hero once when it runs out. TriggerLootGuiEvent sets the
 * timer, and Update must be called from outside each frame; it subtracts TimeHandler's DeltaTime.
 */
using UnityEngine;

public class TimeEventHandler
{
    static TimeEventHandler instance = null;
    private float _timer;

    private TimeEventHandler() { }

    public static TimeEventHandler GetInstance()
    {
        lock(typeof(TimeEventHandler))
        {
            if (instance == null)
            {
                instance = new TimeEventHandler();
            }

            return instance;
        }
    }

    void Start()
    {
    }

    public void Update()
    {
        // A timer at or below zero is idle; a new TriggerLootGuiEvent call restarts it.
        if (_timer > 0)
        {
            _timer -= TimeHandler.GetInstance().DeltaTime;

            if (_timer <= 0)
            {
                GameInterface.StopHero();
            }
        }
    }


    public void TriggerLootGuiEvent(float aTime, GameObject aChestObject, bool aIsChest)
    {
        _timer = aTime;
    }
}
