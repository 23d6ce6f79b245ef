/*
 * Adds or removes extra animation clips on an enemy's Animation component. At Start, devices on
 * the super-low preset with 1024 MB or less of memory remove the clips listed in AnimationsToLoad.
 */
using System.Collections.Generic;
using Seltalio.Common.Utility;
using DorteVan;
using UnityEngine;

public class DynamicAnimationLoading : MonoBehaviour
{
  public List<string> AnimationsToLoad = new List<string>();

  void Start()
  {
    if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
    {
      UnloadAnimations();
    }		
  }

  public void LoadAnimations()
  {
    // Finds the character by the EnemyController's enemy type and tribe and adds every clip from
    // the AnimationStorage it names, each under its own clip name.
    CharacterPackage.CharacterData character = CharacterPackage.package.GetCharacter(GetComponent<EnemyController>().enemy.type, GetComponent<EnemyController>().enemy.tribe);

    AnimationStorage clips = Resources.Load(character.DynamicAnimationsLoading) as AnimationStorage;

    Animation anim = GetComponent<Animation>();

    for (int i = 0; i < clips.Animations.Count; i++)
    {
      anim.AddClip(clips.Animations[i], clips.Animations[i].name);
    }
  }

  public void UnloadAnimations()
  {
    Animation anim = GetComponent<Animation>();

    for (int i = 0; i < AnimationsToLoad.Count; i++)
    {
      anim.RemoveClip(AnimationsToLoad[i]);
    }

    RZExtensions.UnloadUnusedAssetsOnLowEnd();
  }
}
