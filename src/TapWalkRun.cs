/*
 * Counts the time since the last tap outside combat and, on PLAYER_STOP, resets the target
 * position and restores the player's maximum speeds.
 */
using UnityEngine;
using Seltalio;
public class TapWalkRun : MonoBehaviour 
{
	private Vector3 _TargetPosition;
	private RaycastHit _Hit;
	private GameObject _TargetIndicator;
	private float _TimeSinceLastTap;
	public float DeterminCloseVariable = 1.5f;
	public float DeterminCloseVariableToStartWalking = 4;
	private int _LayerMask = 1 << 8;
	private Vector2 _LastTapPostion = new Vector2(0,0);
	
	private void Start () 
	{
		_TargetIndicator = GameObject.Find("TargetLight");

		_TargetPosition = transform.position;	
	}
	
	private void OnEnable()
	{
		Messenger<Vector2>.AddListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
		// Registration follows the enable state: handlers are added in OnEnable and removed in
		// OnDisable.
		Messenger.AddListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
	}
	
	private void OnDisable()
	{
		Messenger<Vector2>.RemoveListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
		Messenger.RemoveListener(Messenger.MessageType.PLAYER_STOP, StopMessage);	
	}
	
	private void Update () 
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
			return;
		
		// Counts with TimeHandler's delta and pauses during combat.
		_TimeSinceLastTap += TimeHandler.GetInstance().DeltaTime;
	}
	
	private void TouchReleasedMessage(Vector2 aScreenPos)
	{
	}	
	
	/// <summary>
	/// Ignored while jumping. Otherwise the target becomes the current position, CurrentSpeed ends
	/// at MaxCurrentSpeed, and rotation speed returns to MaxRotationSpeed.
	/// </summary>
	private void StopMessage()
	{	
		if (PlayerStatus.GetInstance().Status == StatusEnum.Jumping)
			return;
		
		PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxWalkingSpeed;
		_TargetPosition = transform.position;
		
		PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxCurrentSpeed;
		PlayerStatus.GetInstance().CurrentRotationSpeed = PlayerStatus.GetInstance().MaxRotationSpeed;

	}
}
