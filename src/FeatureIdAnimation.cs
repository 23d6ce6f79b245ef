/*
 * At Start, poses an Animation at setAnimationTime, without leaving it playing, depending on a
 * feature's unlock state. WHEN_LOCKED applies the pose when the feature is unlocked, and
 * WHEN_UNLOCKED when it is locked. An empty featureId is handled only if setIfStringIsEmpty is
 * true.
 */
using UnityEngine;

public class FeatureIdAnimation : MonoBehaviour
{
    public enum State
    {
        WHEN_LOCKED,
        WHEN_UNLOCKED,
    }

    public State set;
    public string featureId = string.Empty;
    public Animation animationComponent;
    public string animationName = string.Empty;
    public float setAnimationTime;
    public bool setIfStringIsEmpty;
    
    void Start()
    {
        //bad, but no beter way found
        if (this.animationComponent != null)
        {
            if (featureId != string.Empty || setIfStringIsEmpty == true)
            {
                if (animationName != string.Empty)
                {
                    bool setAnimation = false;
                    // An empty id counts as locked, so with setIfStringIsEmpty only WHEN_UNLOCKED
                    // applies the pose.
                    bool unlocked = (featureId == string.Empty) ? false : FeatureUnlockSystem.IsGameFeatureUnlocked(featureId);
                    
                    if (set == State.WHEN_LOCKED)
                    {
                        if (unlocked == true)
                        {
                            setAnimation = true;                            
                        }
                    }
                    if (set == State.WHEN_UNLOCKED)
                    {
                        if(unlocked == false)
                        {
                            setAnimation = true;
                        }
                    }
                    if (setAnimation)
                    {
                        // Setting the time and then calling Play, Sample and Stop applies the pose
                        // at setAnimationTime without leaving the animation running.
                        AnimationState state = animationComponent[animationName];
                        // A clip name missing from the component gives a null state, and the pose
                        // is skipped.
                        if (state != null)
                        {
                            state.time = setAnimationTime;
                            animationComponent.Play(animationName);
                            animationComponent.Sample();
                            animationComponent.Stop();
                        }
                    }
                }
            }
        }
    }    
}
