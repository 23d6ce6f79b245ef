/*
 * Applies Speed to the named clip's state once at Start, only when that state exists; Update does
 * nothing.
 */
using UnityEngine;

public class ControlSpeed : MonoBehaviour
{
  public float Speed = 1.0f;
  public string AnimationName = string.Empty;

  #region Unity callbacks
  void Start()
  {
    if (this.GetComponent<Animation>()[AnimationName] != null)
      this.GetComponent<Animation>()[AnimationName].speed = Speed;
  }

  void Update()
  {
  }
  #endregion

}
