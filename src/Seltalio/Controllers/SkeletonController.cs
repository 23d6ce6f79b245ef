/*
 * Shows the relic pieces of one guardian skeleton by switching seven child objects on and off.
 * InitSkeleton hides them all, then enables the pieces that GuardianData lists for the id. The
 * isComplete overloads read those active flags back, optionally counting a relic about to be
 * delivered as already placed. The Hero.OnRelicDelivered handler is added in OnEnable and removed
 * in OnDisable; with ExecuteInEditMode this also happens in the editor.
 */
namespace Seltalio.Controllers {
using System;
using Seltalio.data;
using UnityEngine;
using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class SkeletonController : MonoBehaviour {

  private void OnEnable(){
    Hero.OnRelicDelivered += ReceiveRelic;
  }

  private void OnDisable(){
    Hero.OnRelicDelivered -= ReceiveRelic;
  }

  /// <summary>
  /// Set by InitSkeleton and compared with a relic's skeletonId in isComplete and ReceiveRelic.
  /// </summary>
  [HideInInspector] private string skeletonId;

  /// <summary>
  /// Hiding every piece first keeps pieces from an earlier id, or left on in the scene, from
  /// showing. If Find returns null, the loop throws on guardianData.
  /// </summary>
  public void InitSkeleton(string id) {
    skeletonId = id;
    GuardianData.Guardian guardianData = GuardianData.datasource.Find( skeletonId );

    DisableSkeleton();
    foreach( Relic.Piece piece in guardianData.skeletonPieces ) {
      InsertPiece( piece );
    }
  }

  [SerializeField] private GameObject torso;
  [SerializeField] private GameObject leftLeg;
  [SerializeField] private GameObject rightLeg;

  [SerializeField] private GameObject leftArm;
  [SerializeField] private GameObject rightArm;

  [SerializeField] private GameObject weapon;

  [SerializeField] private GameObject skull;

  /// <summary>
  /// Any piece value outside the seven listed throws ArgumentOutOfRangeException.
  /// </summary>
  public GameObject GetRelicPieceGo( Relic relic ) {
    switch( relic.piece ){
      case Relic.Piece.Torso:
        return torso;
      case Relic.Piece.LeftLeg:
        return leftLeg;
      case Relic.Piece.RightLeg:
        return rightLeg;
      case Relic.Piece.LeftArm:
        return leftArm;
      case Relic.Piece.RightArm:
        return rightArm;
      case Relic.Piece.Weapon:
        return weapon;
      case Relic.Piece.Skull:
        return skull;
      default:
        throw new ArgumentOutOfRangeException("piece");
    }
  }

  /// <summary>
  /// For a relic of this skeleton, its own piece counts as present even while inactive. For
  /// example, six active pieces, an inactive skull and a skull relic for this id give true. A relic
  /// for another skeleton adds nothing, so all seven pieces must be active.
  /// </summary>
  public bool isComplete( Relic aRelicToInclude ) {
    bool complete = true;

    if( aRelicToInclude.skeletonId == skeletonId ) {
      complete = torso.activeSelf || aRelicToInclude.piece == Relic.Piece.Torso ? complete : false;
      complete = leftLeg.activeSelf || aRelicToInclude.piece == Relic.Piece.LeftLeg ? complete : false;
      complete = rightLeg.activeSelf || aRelicToInclude.piece == Relic.Piece.RightLeg ? complete : false;

      complete = leftArm.activeSelf || aRelicToInclude.piece == Relic.Piece.LeftArm ? complete : false;
      complete = rightArm.activeSelf || aRelicToInclude.piece == Relic.Piece.RightArm ? complete : false;

      complete = weapon.activeSelf || aRelicToInclude.piece == Relic.Piece.Weapon ? complete : false;
      complete = skull.activeSelf || aRelicToInclude.piece == Relic.Piece.Skull ? complete : false;
    } else { // If the relic doesn't belong to this skeleton
      complete = torso.activeSelf ? complete : false;
      complete = leftLeg.activeSelf ? complete : false;
      complete = rightLeg.activeSelf ? complete : false;

      complete = leftArm.activeSelf ? complete : false;
      complete = rightArm.activeSelf ? complete : false;

      complete = weapon.activeSelf ? complete : false;
      complete = skull.activeSelf ? complete : false;
    }

    return complete;
  }

  /// <summary>
  /// True only when all seven pieces are active.
  /// </summary>
  public bool isComplete() {
    bool complete = true;
    
    complete = torso.activeSelf ? complete : false;
    complete = leftLeg.activeSelf ? complete : false;
    complete = rightLeg.activeSelf ? complete : false;

    complete = leftArm.activeSelf ? complete : false;
    complete = rightArm.activeSelf ? complete : false;

    complete = weapon.activeSelf ? complete : false;
    complete = skull.activeSelf ? complete : false;

    return complete;
  }

  private void DisableSkeleton() {
    torso.SetActive( false );
    leftLeg.SetActive( false );
    rightLeg.SetActive( false );

    leftArm.SetActive( false );
    rightArm.SetActive( false );

    weapon.SetActive( false );

    skull.SetActive( false );
  }

  private void ReceiveRelic( Relic relic ) {
    if( relic.skeletonId == skeletonId ) {
    }
  }

  public void InsertPiece( Relic.Piece piece ) {
    SetPieceEnabled( piece, true );
  }

  public void RemovePiece( Relic.Piece piece ) {
    SetPieceEnabled( piece, false );
  }

  /// <summary>
  /// An unknown piece throws before any object is changed.
  /// </summary>
  private void SetPieceEnabled( Relic.Piece piece, bool on ) {
    GameObject go = null;

    switch( piece ) {
      case Relic.Piece.Torso:
        go = torso;
        break;
      case Relic.Piece.LeftLeg:
        go = leftLeg;
        break;
      case Relic.Piece.RightLeg:
        go = rightLeg;
        break;
      case Relic.Piece.LeftArm:
        go = leftArm;
        break;
      case Relic.Piece.RightArm:
        go = rightArm;
        break;
      case Relic.Piece.Weapon:
        go = weapon;
        break;
      case Relic.Piece.Skull:
        go = skull;
        break;
      default:
        throw new ArgumentOutOfRangeException("piece");
    }

    go.SetActive( on );
  }
}
}
