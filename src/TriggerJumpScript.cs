/*
 * Marks a collider for TriggerJump and sets the hop's height.
 */
using UnityEngine;

public class TriggerJumpScript : MonoBehaviour
{
    public float ObjectHeight;

    void Start()
    {
    
    }

    void Update()
    {
    
    }
}
