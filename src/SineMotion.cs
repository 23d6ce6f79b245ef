/*
 * Bobs the object vertically around its start position by sin(time·speed)·distance. With the
 * defaults this is ±0.2 over a period of 2π seconds.
 */
using UnityEngine;

public class SineMotion : MonoBehaviour
{
    private Vector3 _originPosition;  // Originalposition, kan anvŠndas i Update-funktionen
    public float speed = 1.0f;
    public float distance = 0.2f;

    void Start()
    {
        _originPosition = transform.position;
    }
    void Update()
    {
        transform.position = _originPosition + Vector3.up * (Mathf.Sin(Time.time * speed) * distance);
    }
}
