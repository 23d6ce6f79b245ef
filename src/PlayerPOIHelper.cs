/*
 * Holds the arrow sprite that PlayerPOI rotates and fades.
 */
using UnityEngine;

public class PlayerPOIHelper : MonoBehaviour
{
    public UISprite arrow;
}
