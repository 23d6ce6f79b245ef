/*
 * Hides or shows an assigned sword object by toggling its active state.
 */
using UnityEngine;

public class NemesisCinematicController : MonoBehaviour {
	
	public GameObject swordObject;
	
	public void HideSword()
	{
		swordObject.SetActive(false);
	}
	
	public void ShowSword()
	{
		swordObject.SetActive(true);
	}
}
