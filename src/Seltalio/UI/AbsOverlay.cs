/*
 * Keeps the list of markers owned by one overlay. The non-generic AbsOverlay lets overlays of
 * different marker types report their count through one base type. Markers are added without any
 * duplicate check. Removing a marker fades its widget, and any sticky widget, to zero alpha over
 * half a second before destroying them. The marker leaves the list at once, while its objects
 * still exist until the fade ends.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Seltalio.UI
{
    public abstract class AbsOverlay : MonoBehaviour
    {
        public abstract int GetSize();
    }
    
    public class AbsOverlay <T> : AbsOverlay where T: MapPOI
    {		
		private const float POI_FADE_DURATION = 0.5f;
		
		public Action<T> onPoiTap;
		protected readonly List<T> _pois = new List<T>();
		
		/// <summary>
		/// Returns the live list and not a copy, so callers' changes affect the overlay directly.
		/// </summary>
		public List<T> pois
		{	
			get
			{
				return _pois;
			}
		}
		
		public virtual void AddPoi(T poi)
		{
			_pois.Add(poi);
		}
		
		public virtual void RemovePoi(T poi)
		{
			// Markers that are not in the list are ignored, so removing one twice has no effect.
			if (_pois.Contains(poi))
			{
				if (poi.gameObject != null)
				{
					var widget = poi.gameObject.GetComponent<UIWidget>();
					
					var tween = DOTween.To(alpha =>
						{
							widget.alpha = alpha;
						},
					widget.alpha, 0, POI_FADE_DURATION);
					
					tween.OnComplete(() =>
						{
							Destroy(poi.gameObject);
						});
				}
				
				if (poi.modelSticky != null)
				{
					var widget = poi.modelSticky.GetComponent<UIWidget>();
					
					var tween = DOTween.To(alpha =>
						{
							widget.alpha = alpha;
						},
					widget.alpha, 0, POI_FADE_DURATION);
					
					tween.OnComplete(() =>
						{
							Destroy(poi.modelSticky);
						});
				}

				// Runs straight away, before either fade finishes, so GetSize drops immediately.
				_pois.Remove(poi);
			}
		}
		
		public virtual void AddRange(IEnumerable<T> poiList)
		{
			_pois.AddRange(poiList);
		}

		public override int GetSize()
		{
			return _pois.Count;
		}

		public virtual List<T> GetPois()
		{
			return _pois;
		}
		
		public virtual void ClearPois()
		{
			// Walks backwards because RemovePoi shrinks _pois on each step. Going forwards would
			// skip every other marker.
			for (int i = _pois.Count - 1; i >= 0; i--)
			{
				T poi = _pois[i];
				RemovePoi(poi);
			}
		}
	}
}
