/*
 * Opens the NPC menu at the end of the frame in which any collider enters this trigger. inRange
 * blocks repeats until some collider leaves, after which the next entry opens the menu again.
 */
using UnityEngine;
using System.Collections;

namespace ZoneSystem.Trigger
{
	public class NPCTrigger : MonoBehaviour 
	{
		private bool inRange;

		// Use this for initialization
		void Start () 
		{
		
		}
	
		// Update is called once per frame
		void Update () 
		{
		}

		void OnTriggerEnter(Collider other)
		{
			if( !inRange ) {
				inRange = true;
				StartCoroutine( EndOfFrame() );
			}
		}

		void OnTriggerExit(Collider other)
		{
			inRange = false;
		}

		private IEnumerator EndOfFrame()
		{
			yield return new WaitForEndOfFrame();
			UIInterface.DisplayNPCMenu();
		}
	}
}
