/*
 * Each frame, compares the squared distance to the hero with PopupRange squared and sets a private
 * flag from that result and the flag's previous value.
 */
using Seltalio.data;
using UnityEngine;

public class NPCRange : MonoBehaviour
{
	private bool _inRange = false;
	public float PopupRange = 100.0f;
		
	private void Update ()
	{
		if( (transform.position - Hero.ingameModel.transform.position).sqrMagnitude < (PopupRange * PopupRange) && (!_inRange) ){
			_inRange = true;
		} else {
			_inRange = false;
		}
	}
}
