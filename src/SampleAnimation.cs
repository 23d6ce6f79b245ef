/*
 * Scrubs a clip in the editor. animationTime is clamped to 0..10 and mapped onto the clip, so 10
 * is the end and 5 is the midpoint.
 */
using UnityEngine;

public class SampleAnimation : MonoBehaviour
{
    public AnimationClip animationClip = null;

    public new Animation animation = null;

    public float animationTime = 0.0f;
	
    private float _animTime = -1.0f;
	
	void OnDrawGizmos() 
    {
        animationTime = Mathf.Clamp(animationTime, 0.0f, 10.0f);
		
        // Resamples only when the value differs from _animTime.
        if (Mathf.Abs(_animTime - animationTime) > Mathf.Epsilon)
            Sample();
	}

    public void Sample()
    {
        // Needs both the Animation and the clip assigned; otherwise nothing is sampled.
        if (animation != null && animationClip != null)
        {
            animationClip.SampleAnimation(gameObject, animationTime * 0.1f * animationClip.length);
        }
    }
}
