/*
 * Carries the hero model upward with this object while the hero stands within its footprint.
 */
using UnityEngine;

namespace DorteVan
{
	public class Platform : MonoBehaviour 
	{
		Vector3 _prevPos = Vector3.zero;

		void Start()
		{
			_prevPos = transform.position;
		}

		void OnDrawGizmosSelected()
		{
			Gizmos.DrawWireCube(transform.position + Vector3.up, transform.localScale);
		}

		void Update()
		{
			GameObject go = Seltalio.data.Hero.ingameModel;
			Vector2 dist = Vector2.zero;
			dist.x = Mathf.Abs(go.transform.position.x - transform.position.x);
			dist.y = Mathf.Abs(go.transform.position.z - transform.position.z);
			// The footprint spans twice the local scale on x and z around the object's centre, and
			// height is ignored.
			if(dist.x < transform.localScale.x * 2.0f && dist.y < transform.localScale.z * 2.0f)
			{
				Vector3 movement = transform.position - _prevPos;
				// Going down or moving only sideways gives 0, so the hero is not carried. A rise
				// of 0.1 gives a factor of 0.1, so the hero moves by 0.25 × movement.
				float riseFactor = Mathf.Clamp01(movement.y);
				go.transform.position += movement * 2.5f * riseFactor;
			}
			_prevPos = transform.position;
		}
	}
}
