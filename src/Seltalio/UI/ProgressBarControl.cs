/*
 * Shows a 0–1 fill value on a mesh through the material's "_ClippingAmount", and can slide an edge
 * object across the mesh's x bounds. Awake caches the renderer and the x extent from the mesh
 * bounds, and SetValue depends on both.
 */
using Seltalio.Common.Extensions;

using UnityEngine;

namespace Seltalio.UI
{
	public class ProgressBarControl : MonoBehaviour
	{
		private MeshRenderer _renderer;

		[SerializeField] private bool _testActive = false;
		[SerializeField] private Transform _edge;

		private float _xMin;
		private float _xMax = 1f;
		[SerializeField] private float _topEdgeLimit = 1f;

		[SerializeField] private float _testValue = 0.5f;

		private void Awake()
		{
			_renderer = GetComponent<MeshRenderer>();

			var bounds = GetComponent<MeshFilter>().mesh.bounds;
			_xMin = bounds.min.x;
			_xMax = bounds.max.x;
		}

		public void SetValue(float value)
		{
			value = Mathf.Clamp01(value);
			_renderer.material.SetFloat("_ClippingAmount", Mathf.Clamp01(value));
			if (_edge != null)
			{
				// The edge moves from _xMax at 0 toward _xMin, capped at _topEdgeLimit. With
				// bounds -1..1 and a value of 0.25, x is 0.5.
				_edge.SetLocalPosX(Mathf.Lerp(_xMax, _xMin, Mathf.Clamp(value, 0f, _topEdgeLimit)));
				// "_Fade" is 0 above 0.94 and 1 otherwise.
				_edge.GetComponent<Renderer>().material.SetFloat("_Fade", value > 0.94f ? 0f : 1f);
			}
		}

		private void Update()
		{
			if (_testActive)
			{
				// A negative test value cycles instead: time mod 2, halved, ramps from 0 to just
				// under 1 every 2 s.
				if (_testValue >= 0)
				{
					SetValue(_testValue);
				} else
				{
					float val = Time.realtimeSinceStartup % 2f;
					SetValue(val / 2f);
				}
			}
		}
	}
}
