/*
 * Tracks animation clips added at runtime to an Animation component and detaches them when this
 * component is destroyed. On the SUPER_LOW preset with at most 1024 MB of system memory, it also
 * unloads them from the resource pool. Only the owner from the last AddAnimation call is kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class CinematicAnimations : MonoBehaviour
{
    private Animation owningAnimation;
    private List<AnimationClip> extraLoadedAnimations = new List<AnimationClip>();

    private void OnDestroy()
    {
        for(int clipIDX = 0; clipIDX < extraLoadedAnimations.Count; ++clipIDX)
        {
            if(extraLoadedAnimations[clipIDX] != null)
            {
                // The name lookup skips clips that the owner no longer holds or never held.
                if(owningAnimation != null && owningAnimation[extraLoadedAnimations[clipIDX].name] != null)
                {
                    owningAnimation.RemoveClip(extraLoadedAnimations[clipIDX]);
                }

                if(MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
                {
                    ResourcePool.Unload("Animations", extraLoadedAnimations[clipIDX]);
                }

                extraLoadedAnimations[clipIDX] = null;
            }
        }
    }

    public void AddAnimation(AnimationClip clip, Animation owner)
    {
        // Each call overwrites the owner, so every clip is later removed from whichever owner was
        // passed last.
        this.owningAnimation = owner;
        this.extraLoadedAnimations.Add(clip);
    }
}
