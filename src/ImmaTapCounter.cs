/*
 * Counts Tap calls, stopping the hero on each one, and shows the count in an OnGUI label.
 */
using UnityEngine;

public class ImmaTapCounter : MonoBehaviour 
{
    public int tapCounter;

    void Tap()
    {
        GameInterface.StopHero();
       
        tapCounter++;

    }

    void OnGUI()
    {
        GUILayout.Label("TAP COUNTER: " + tapCounter );
    }
}
