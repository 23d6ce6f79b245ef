/*
 * Logs an error every frame for as long as this component is enabled.
 */
using UnityEngine;

namespace DorteVan
{
	public class Trigger : MonoBehaviour 
	{
		void Update()
		{
			Debug.LogError("A Trigger is still in the game! Remove it!", gameObject);
		}
	}
}
