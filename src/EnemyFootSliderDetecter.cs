/*
 * Detects stomps and slides of a foot and plays a sound for each, using a ten-slot ring buffer of
 * past positions as a smoothed ground reference. Each Update compares the current position with
 * the buffer's mean and with last frame's position, moves between grounded, airborne and sliding
 * states, and then records the position. Updates are skipped while a combat action is targeting a
 * different enemy.
 */
using UnityEngine;

public class EnemyFootSliderDetecter : MonoBehaviour {
	
	Vector3[] _AvreagePositionList = new Vector3[10];

	private float HighToTriggerStomp = 0.1f;
	private float DeltaValueToTriggerSlide = 0.1f;
	
	private Vector3 _AvreagePosition;
	private Vector3 _AvreagePositionLastFame;
	
	private Transform _transform;
	
	private bool _inAir;
	private bool _isSliding;
	
	private float _StoredHightValueForTriggeringStomp;
	
	private int _CurrentIndexCounter;

	private GameObject _Enemy;

	void Start () {
		_transform = transform;
		for(int i = 0; i < 10; i++){
			// Filling every slot with the start position keeps the first averages from being
			// pulled toward the origin.
			_AvreagePositionList[i] = _transform.position;
		}
		_AvreagePosition = _transform.position;
		_AvreagePositionLastFame = _transform.position;

		try{
			// The object three levels up is taken as the enemy; if any parent is missing, the
			// exception is swallowed and _Enemy stays null.
			_Enemy = _transform.parent.parent.parent.gameObject;
		}catch{

		}

	}
	
	void Update () {

		if(CombatAction.GetInstance() != null && CombatAction.GetInstance().Enemy != _Enemy){
			return;
		}
		_AvreagePosition = CalculateAvreage();
		
		if(_inAir){
			
			if(_transform.position.y < _StoredHightValueForTriggeringStomp){
				Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_STOMP,false,false);
				_inAir = false;
				_StoredHightValueForTriggeringStomp = 0;
			}
			
		}else if(_isSliding){
			if(Vector3.Distance(_AvreagePositionLastFame, _transform.position) <= DeltaValueToTriggerSlide){
				_isSliding = false;
			}

		}else{
			
			// Example: with a mean y of 0 and the foot at 0.15, the rise exceeds 0.1, so the foot
			// counts as airborne and 0 is stored; the stomp plays once y drops below 0.
			if(_transform.position.y > _AvreagePosition.y + HighToTriggerStomp){
				_inAir = true;
				_StoredHightValueForTriggeringStomp = _AvreagePosition.y;
				
			}else if(Vector3.Distance(_AvreagePositionLastFame, _transform.position) > DeltaValueToTriggerSlide){
				//check if distance is only because of xz and not y
				if(Mathf.Abs(_AvreagePositionLastFame.y - _transform.position.y) < 0.1f){
					_isSliding = true;
					Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_SLIDE,false,false);
				}
				
				
			}
			
			
		}
		
		
		// The buffer stores raw positions, so the average smooths the foot's movement over
		// ten frames.
		_AvreagePositionList[_CurrentIndexCounter] = _transform.position;
		
		_CurrentIndexCounter++;
		if(_CurrentIndexCounter > 9)
			_CurrentIndexCounter = 0;
		
		_AvreagePositionLastFame = _transform.position;
		
	}
	
	private Vector3 CalculateAvreage(){
		
		Vector3 sum = new Vector3(0,0,0);
		
		for(int i = 0; i < 10; i++){
			sum += _AvreagePositionList[i];
		}
		
		
		return sum / 10;
		
	}

}
