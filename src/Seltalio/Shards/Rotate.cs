/*
 * Spins the object about its local Y axis at Rotate_Speed degrees per second.
 */
using UnityEngine;

namespace Seltalio.Shards
{
	public class Rotate : MonoBehaviour 
	{
		#region Properties

		public float Rotate_Speed = 15;

		#endregion
		
		#region Unity callbacks

		void Update () 
		{
			transform.Rotate (Vector3.up * Time.deltaTime * Rotate_Speed);
		}
		#endregion
	}
}
