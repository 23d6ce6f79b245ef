/*
 * Keeps this object at a fixed offset from the hero. During cinematics or in edit mode it finds
 * the hero by object name; otherwise it uses the game data's hero model. A frame that has no hero
 * only looks it up, and positioning starts on a later frame. The reference is cached and kept
 * across status changes.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets LateUpdate place the object in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class FollowHero : MonoBehaviour 
{
    #region public variables
    public float xOffset;
    public float yOffset;
    public float zOffset;
    #endregion
    #region private variables
    private GameObject _heroGo;
    #endregion

    #region public methods

	/// <summary>
	/// LateUpdate runs after every Update, so the hero's position for this frame is already
	/// settled.
	/// </summary>
	void LateUpdate () 
    {
		if(PlayerStatus.GetInstance().Status == StatusEnum.Cinematic || !Application.isPlaying)
		{
			if(_heroGo == null)
			{
				_heroGo = GameObject.Find("Hero_NewVersion(Clone)");
			}
			else
			{
				transform.position = new Vector3(_heroGo.transform.position.x + xOffset, _heroGo.transform.position.y + yOffset, _heroGo.transform.position.z + zOffset);
			}
		}
		else if(PlayerStatus.GetInstance().Status != StatusEnum.Cinematic || !Application.isPlaying)
		{
			if(_heroGo == null)
			{
				_heroGo = Seltalio.data.Hero.ingameModel;
			}
			else
			{
				transform.position = new Vector3(_heroGo.transform.position.x + xOffset, _heroGo.transform.position.y + yOffset, _heroGo.transform.position.z + zOffset);
			}
		}
	}
    #endregion
}
