/*
 * Switches a door between open and closed looks by toggling a particle object and swapping the
 * renderer material. Start keeps the starting material as the closed look, then applies Open.
 */
using UnityEngine;

public class DungeonOnOff : MonoBehaviour
{	public bool Open = false;
	public GameObject myPraticle;
	public Material myDoorOpen;
	private Material myDoorClosed;
	
	void Start ()
	{
		myDoorClosed = gameObject.GetComponent<Renderer>().material;
		if (Open)
		{
			OpenDoor();		
		}
		else
		{
			CloseDoor();
		}
		
	}
	
	public void OpenDoor()
	{
		myPraticle.SetActive(true);
		gameObject.GetComponent<Renderer>().material = myDoorOpen;		
	}
	
	public void CloseDoor()
	{
		myPraticle.SetActive(false);
		gameObject.GetComponent<Renderer>().material = myDoorClosed;
	}
	
	void Update () 
	{		
	}
}
