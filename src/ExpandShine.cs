/*
 * Plays a one-shot shine. Over duration seconds the object grows from its start scale to
 * targetScale times that scale while the _TintColor alpha fades to zero; after that the tint stays
 * fully transparent.
 */
using UnityEngine;

public class ExpandShine : MonoBehaviour
{
    public float duration = 1f;
    public float targetScale = 3f;

    private float _progress;
    private Vector3 _initialSize;
    private float _initialAlpha;
    private Material _mat;

    void Start()
    {
        _initialSize = transform.localScale;
        _mat = this.GetComponent<Renderer>().material;
        _initialAlpha = _mat.GetColor("_TintColor").a;
    }

    void Update ()
    {
        if (_progress <= duration)
        {
            var color = _mat.GetColor("_TintColor");
            color.a = (1f - _progress / duration) * _initialAlpha;
            _mat.SetColor("_TintColor", color);
            // With targetScale 3, halfway through, the scale is twice the start and the alpha is
            // half the start.
            transform.localScale = _initialSize * (1 + (targetScale - 1) * _progress / duration);
            _progress += Time.deltaTime;
        }
        else
        {
            _mat.SetColor("_TintColor", new Color(0, 0, 0, 0));
        }
    }
}
