/*
 * Computes one world-space box around the renderers of this object and its active children, and
 * stores its ground size and minimum x/z as zoneSize and zoneOrigin. Start computes it once. Gizmo
 * drawing recomputes it on every draw, so edits in the editor show at once, and visualizeBounds
 * picks which gizmo callback draws it.
 */
using UnityEngine;

namespace DorteVan.Utility
{
    [ExecuteInEditMode]
    public class TotalBounds : MonoBehaviour
    {
        public enum VisualizationMode
        {
            Never,
            WhenSelected,
            Always
        };

        public Vector2 zoneSize = Vector2.zero;

        public Vector2 zoneOrigin = Vector2.zero;

        public VisualizationMode visualizeBounds = VisualizationMode.WhenSelected;

        Bounds _TotalBounds = new Bounds();
        void Start()
        {
            CalculateBounds();
        }

        public Bounds GetBounds()
        {
            return _TotalBounds;
        }

        public void CalculateBounds()
        {
            // The box is reset to inverted extremes before the walk, so it is built from the
            // renderer bounds added afterwards.
            _TotalBounds.SetMinMax(new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), new Vector3(float.MinValue, float.MinValue, float.MinValue));
            AddBounds(transform);

            // Example: bounds spanning x -2..6 and z 1..5 give zoneSize (8,4) and zoneOrigin
            // (-2,1).
            zoneSize = new Vector2(_TotalBounds.extents.x * 2, _TotalBounds.extents.z * 2);
            zoneOrigin = new Vector2(_TotalBounds.min.x, _TotalBounds.min.z);
        }

        void DrawGizmos()
        {
            CalculateBounds();

            Gizmos.color = Color.white;
            Gizmos.DrawWireCube(_TotalBounds.center, _TotalBounds.size);
        }

        void OnDrawGizmosSelected()
        {
            // Never matches neither this check nor the one in OnDrawGizmos, so nothing is drawn.
            if (visualizeBounds == VisualizationMode.WhenSelected)
            {
                DrawGizmos();
            }
        }

        void OnDrawGizmos()
        {
            if (visualizeBounds == VisualizationMode.Always)
            {
                DrawGizmos();
            }
        }

        private void AddBounds(Transform root)
        {
            // The root's own renderer counts whether or not it is active; only children are
            // filtered.
            if (root.GetComponent<Renderer>())
            {
                // Adding both corners of the renderer's world bounds grows the box to cover that
                // renderer.
                _TotalBounds.Encapsulate(root.GetComponent<Renderer>().bounds.min);
                _TotalBounds.Encapsulate(root.GetComponent<Renderer>().bounds.max);
            }

            // search childs
            foreach (Transform childTransform in root)
            {
                if (childTransform.gameObject.activeInHierarchy == false)
                    continue;

                // Skipping here prunes the whole subtree below a TotalBoundsIgnore child.
                if (childTransform.GetComponent<TotalBoundsIgnore>() != null)
                    continue;

                AddBounds(childTransform);
            }
        }
    }
}
