/*
 * Moves the door to its start position plus an offset, waits, then moves it back, one run at a
 * time. Execute starts the TriggerDoor coroutine only while idle, and the coroutine sets the state
 * back to idle at the end. While editing, selecting the door draws a translucent copy of its mesh
 * at the opened position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DorteVan
{
	public class Door : MonoBehaviour 
	{
		public Vector3 offsetPosition = Vector3.zero;
		public float transitionTime = 5.0f;
		public float resetTimer = 5.0f;
		Vector3 _origPos = Vector3.zero;
		Material _ghostMat;

		State _state;
		enum State
		{
			IDLE	= 0,
			RUNNING	= 1
		}

		/// <summary>
		/// Built on first use; OnDisable drops it so the next gizmo draw builds a new one.
		/// </summary>
		Material ghostMat
		{
			get
			{
				if(_ghostMat == null)
				{
					_ghostMat = new Material(Shader.Find("FinalSet/Particles/Alpha Blended"));
					_ghostMat.SetColor("_TintColor", new Color(0.25f, 0.5f, 0.5f, 0.4f));
				}
				return _ghostMat;
			}
		}

		void OnDisable()
		{
			if(_ghostMat != null)
			{
				_ghostMat.Destroy();
				_ghostMat = null;
			}
		}

		void OnDrawGizmosSelected()
		{
			if(!Application.isPlaying)
			{
				MeshFilter filter = gameObject.GetComponent<MeshFilter>();
				if(filter != null)
				{
					ghostMat.SetPass(0);
					Vector3 pos = offsetPosition;
					// Dividing by localScale cancels the scale in localToWorldMatrix, so the ghost
					// sits offsetPosition away along the door's own axes.
					pos[0] /= transform.localScale[0];
					pos[1] /= transform.localScale[1];
					pos[2] /= transform.localScale[2];
					Matrix4x4 m = Matrix4x4.identity;
					m.SetTRS(pos, Quaternion.identity, Vector3.one);
					Graphics.DrawMeshNow(filter.sharedMesh, transform.localToWorldMatrix*m);
				}
			}
		}

		void Start()
		{
			_origPos = transform.position;
		}

		public void Execute()
		{
			if(_state == State.IDLE)
			{
				_state = State.RUNNING;
				StartCoroutine(TriggerDoor());
			}
		}

		IEnumerator TriggerDoor()
		{
			float timeValue = 0.0f;	
			// Worked out once from the first frame's deltaTime. The wait phase counts up to
			// resetTimer in these same steps, so it lasts about resetTimer × transitionTime
			// seconds: 5 × 5 gives 25.
			float timeAcc = Time.deltaTime / transitionTime;
			while ((timeValue += timeAcc) < 1.0f)
			{
				// Lerping from the current position with a growing t eases the door toward the
				// target.
				transform.position = Vector3.Lerp(transform.position, _origPos + offsetPosition, timeValue);
				yield return 0;
			}
			timeValue = 0.0f;
			while ((timeValue += timeAcc) < resetTimer)
			{
				yield return 0;
			}
			timeValue = 0.0f;
			while ((timeValue += timeAcc) < 1.0f)
			{
				transform.position = Vector3.Lerp(transform.position, _origPos, timeValue);
				yield return 0;
			}
			_state = State.IDLE;
			yield return 1;
		}
	}
}
