/*
 * Pulses the uniform scale between the starting size and MaxSize times that size, switching
 * direction every GrowingTime seconds of handler time.
 */
using UnityEngine;

public class GrowShrink : MonoBehaviour
{
    public float OrigninalSize;
    public float GrowRate = 0.4f;
    public float MaxSize = 2;
    private bool _IsGrowing = true;
    public float GrowingTime = 0.3f;
    private float _Timer;
    private Transform _Transform;

    // Use this for initialization
    void Start()
    {
        // Reads only the x scale, so a non-uniform starting scale becomes uniform.
        OrigninalSize = transform.localScale.x;
        _Transform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (_IsGrowing)
        {
            // Lerping from the current scale by delta times GrowRate eases toward the target. With
            // GrowRate 0.4 and 0.3 seconds per phase, the scale covers only about 11 percent of
            // the remaining gap before it turns.
            _Transform.localScale = Vector3.Lerp(_Transform.localScale, new Vector3(OrigninalSize * MaxSize, OrigninalSize * MaxSize, OrigninalSize * MaxSize), TimeHandler.GetInstance().DeltaTime * GrowRate);
        }
        if (!_IsGrowing)
        {
            _Transform.localScale = Vector3.Lerp(_Transform.localScale, new Vector3(OrigninalSize, OrigninalSize, OrigninalSize), TimeHandler.GetInstance().DeltaTime * GrowRate);
        }
        _Timer += TimeHandler.GetInstance().DeltaTime;
        if (_Timer > GrowingTime)
        {
            _IsGrowing = !_IsGrowing;
            _Timer = 0;
        }
    }
}
