/*
 * Links a throne in the scene to its skeleton. Each time the throne is enabled it rebuilds the
 * skeleton display for skeletonId. A click delivers a relic for that id and turns the glow off.
 * SkeletonComplete asks the skeleton whether it is complete, optionally counting a given relic,
 * and returns false when no SkeletonController is set.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Seltalio.data;
using Seltalio.Controllers;

public class SkeletonThroneController : MonoBehaviour {
  
  public string skeletonId = string.Empty;

  public Zone.ZoneId zone;
  public Zone.RegionId regionId;

  public int selectedGuardianIndex;

  [SerializeField] public GameObject _glowFx;
  [SerializeField] public SkeletonController skeletonController;
  [SerializeField] public GameObject npcAnchor;

  public bool isPartOfCompletedRoom;

  private void OnEnable() {
    if( skeletonController!=null ){
        skeletonController.InitSkeleton( skeletonId );
    }
  }


  public void ThroneClick() {
      Hero.DeliverRelic(skeletonId);
      EnableThroneGlow(false);
  }

  public void EnableThroneGlow(bool enable) {
    _glowFx.SetActive( enable );
  }

  public bool SkeletonComplete(Relic piceToInclude = null) {
    if(skeletonController != null) {
      
     if( piceToInclude == null ) {
      return skeletonController.isComplete();
     }
       
     return skeletonController.isComplete( piceToInclude );
    }
    return false;
  }
}
