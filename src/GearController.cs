/*
 * Places a gear object relative to its serialized in-game pivot and swaps the material of its
 * first mesh renderer, caching that renderer after the first successful lookup.
 */
using UnityEngine;
using Seltalio.Common;
using Seltalio.Common.Extensions;

public class GearController : MonoBehaviour
{
	private Renderer _renderer = null;

    [SerializeField]
    private Transform _ingamePivot;	

    public void OffsetToPivot()
    {
        // Negating the pivot's local position moves the pivot point onto the parent's origin; e.g.
        // a pivot at (0,1,0) puts the gear at (0,-1,0).
        if (_ingamePivot != null)
            this.transform.localPosition = -_ingamePivot.localPosition;
    }

    public void RotateToPivot()
    {
        if (_ingamePivot != null)
            this.transform.localRotation = _ingamePivot.localRotation;
    }

	public void SetMaterial(Material mat)
	{
		if (_renderer == null)
		{
			// Passing true includes inactive children, so a hidden gear can still find its
			// renderer.
			MeshRenderer[] renderers = this.GetComponentsInChildren<MeshRenderer>(true);
			if(renderers.Length > 0)
				_renderer = renderers[0];
			
			if(_renderer == null)
			{
				Log.Error("{0}'s material wasn't updated because no mesh renderers were found on it".Populate(this.gameObject.name), null);
				return;
			}
		}
			
		_renderer.material = mat;
	}
}
