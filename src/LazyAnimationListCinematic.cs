/*
 * Drives the legacy Animation component of a target object (Target, or this object if unset) and
 * loads each missing clip from a resource pool before most calls act on it. A play or crossfade
 * can attach an AnimationTimer with events; while time is not paused, Update ticks the timers,
 * drops those whose Update returns false, and ages a list of recent call names that the timers
 * receive by reference. Update also freezes all states during pause and runs two timed slowdowns
 * on one animation, a dip-and-recover curve and a fixed speed, restoring the captured speed when
 * each ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class LazyAnimationListCinematic : MonoBehaviour {
	[ContextMenu ("Select Animations")]
	public void SelectAllAnimation(){
	}

	private string _LastPlayedAnimation = string.Empty;
	public string LastPlayedAnimation{
		set{
			// Setting the name also refreshes the public lowercase copy; the two stay in step only
			// when the name is assigned through this property.
			_LastPlayedAnimation = value; 
			LastPlayedAnimationLow = _LastPlayedAnimation.ToLower();
		}
		get{
			return _LastPlayedAnimation;
		}
	}

	public string LastPlayedAnimationLow = string.Empty;

	const string RESOURCE_PATH 	   = "Assets/Resources/";
	const string ANIMATION_PATH    = "DorteVan/Animations/";
	public const bool USE_LAZY_LOAD = true;

	const bool ErrorOnMissingAnimations = true;

	/// <summary>
	/// Falls back to this object and stores it, so calls made before Start runs still use a target.
	/// </summary>
	public GameObject _TargetGameObject{
		get{
			if(Target == null)
				Target = gameObject;
			return Target;
		}
	}

	public GameObject Target;

	List<AnimationTimer> _AnimationTimers = new List<AnimationTimer>();
	bool _isPaused;

	void Start(){
		if(Target == null)
			Target = gameObject;
	}

	void Update(){
		bool isPause = TimeHandler.GetInstance().isPause;

		/*
		 * Update Animation call prevention system
		 */
		for(int i = 0; i < _RecentCallDurations.Count; i++){
			// Expired entries are removed from both parallel lists at the same index, and i steps
			// back so the entry shifted into slot i is not skipped; live entries lose this frame's
			// delta time.
			if(_RecentCallDurations[i] <= 0){
				_RecentCalls.RemoveAt(i);
				_RecentCallDurations.RemoveAt(i);
				i--;
			}else{
				_RecentCallDurations[i] -= Time.deltaTime;
			}
		}

		if(_TargetGameObject.GetComponent<Animation>() != null){
			// Speeds are written only when the pause state changes, so speeds set elsewhere are
			// not overwritten every frame; resuming sets every state to 1.
			if(isPause != _isPaused){
				if(isPause){
					foreach(AnimationState aniState in _TargetGameObject.GetComponent<Animation>()){
						aniState.speed = 0;
					}
				}else{
					foreach(AnimationState aniState in _TargetGameObject.GetComponent<Animation>()){
						aniState.speed = 1;
					}
				}
				_isPaused = isPause;
			}
		}

		if(!TimeHandler.GetInstance().isPause){
			for (int i = _AnimationTimers.Count - 1;  i >= 0; --i){
				bool hasSpawned = _AnimationTimers[i].Update(ref _RecentCalls, ref _RecentCallDurations);
				if (!hasSpawned)
					_AnimationTimers.RemoveAt(i);
			}
		}

		if(_SlowDownResetTimer != -1 && !isPause){


			_SlowDownResetTimer -= Time.deltaTime;

			// The countdown splits at midpoint m, which is half the duration plus the offset:
			// above m the speed falls from the original toward zero, and below m it climbs back.
			// Example with duration 2, offset 0 and original speed 1: m is 1, a timer of 1.5 gives
			// 0.5/1 = 0.5, a timer of 0.5 gives 1 - 0.5 = 0.5, and near m the speed is held at the
			// 0.05 floor.
			float tempSlowDownHalfTime = _SlowDownHalfTime + _OffsetMidPoint;
			float tempSlowDownTime = _SlowDownHalfTime * 2;

			if(_SlowDownResetTimer > tempSlowDownHalfTime){
				float tempTimeValue = tempSlowDownTime - tempSlowDownHalfTime;
				
				float normValue = (_SlowDownResetTimer - tempSlowDownHalfTime) / ( tempTimeValue );

				float currentSpeed = _CurrentAnimationOriginalSpeed * normValue;
				if(currentSpeed < 0.05){
					currentSpeed = 0.05f;
				}
				_TargetGameObject.GetComponent<Animation>()[_CurrentAnimationName].speed = currentSpeed;
			}else{

				float normValue = _SlowDownResetTimer/ (tempSlowDownHalfTime);

				

				float currentSpeed = _CurrentAnimationOriginalSpeed * (1f - normValue);
				if(currentSpeed < 0.05){
					currentSpeed = 0.05f;
				}
				_TargetGameObject.GetComponent<Animation>()[_CurrentAnimationName].speed = currentSpeed;
			}
			
			// Name and original speed are cleared only if the linear slowdown is idle, because
			// both slowdowns share them.
			if(_SlowDownResetTimer < 0){
				_TargetGameObject.GetComponent<Animation>()[_CurrentAnimationName].speed = _CurrentAnimationOriginalSpeed;
				_SlowDownResetTimer = -1;
				
				if(_SlowDownResetTimerLinear == -1){
					_CurrentAnimationOriginalSpeed = 0;
					_CurrentAnimationName = string.Empty;
				}
				
			}
		}
		
		if(_SlowDownResetTimerLinear != -1 && !isPause){

			_SlowDownResetTimerLinear -= Time.deltaTime;
			_TargetGameObject.GetComponent<Animation>()[_CurrentAnimationName].speed = _SlowDownSpeed;
			
			if(_SlowDownResetTimerLinear < 0){
				_TargetGameObject.GetComponent<Animation>()[_CurrentAnimationName].speed = _CurrentAnimationOriginalSpeed;
				_SlowDownResetTimerLinear = -1;
				
				if(_SlowDownResetTimer == -1){
					_CurrentAnimationOriginalSpeed = 0;
					_CurrentAnimationName = string.Empty;
				}
				_SlowDownSpeed = 1f;
			}
		}
	}

	private float _CurrentAnimationOriginalSpeed = 0.8f;
	
	/// <summary>
	/// -1 marks a slowdown as inactive; Update checks this before doing any work.
	/// </summary>
	private float _SlowDownResetTimer = -1;
	private float _SlowDownHalfTime = -1;
	private float _OffsetMidPoint = -1;

	private float _SlowDownResetTimerLinear = -1;
	private float _SlowDownSpeed;

	private string _CurrentAnimationName = string.Empty;
	
	/// <summary>
	/// A zero duration is ignored. The original speed is captured only when no slowdown is running
	/// or the animation changes, so a restart in mid-slowdown does not capture an already reduced
	/// speed.
	/// </summary>
	public void SlowDownAnimationForTime(string aAnimationName, float aSpeed, float aSlowdownTime, float aOffsetMidPoint){

		if(aSlowdownTime == 0)
			return;

		if((_SlowDownResetTimer == -1 && _SlowDownResetTimerLinear == -1) || _CurrentAnimationName != aAnimationName)
			_CurrentAnimationOriginalSpeed = _TargetGameObject.GetComponent<Animation>()[aAnimationName].speed;
		_CurrentAnimationName = aAnimationName;

		_SlowDownResetTimer = aSlowdownTime;
		_SlowDownHalfTime = aSlowdownTime / 2;
		_OffsetMidPoint = aOffsetMidPoint;
	}

	/// <summary>
	/// Holds the animation at aSpeed for the duration; it captures the original speed under the
	/// same rule, so both slowdowns can overlap on one animation.
	/// </summary>
	public void SlowDownAnimationForTimeLinear(string aAnimationName, float aSpeed, float aSlowdownTime){
		if(aSlowdownTime == 0)
			return;

		_SlowDownSpeed = aSpeed;
		if((_SlowDownResetTimer == -1 && _SlowDownResetTimerLinear == -1) || _CurrentAnimationName != aAnimationName)
			_CurrentAnimationOriginalSpeed = _TargetGameObject.GetComponent<Animation>()[aAnimationName].speed;
		_CurrentAnimationName = aAnimationName;
	
		_SlowDownResetTimerLinear = aSlowdownTime;
		_SlowDownHalfTime = aSlowdownTime / 2;
	}

	/// <summary>
	/// The list is cleared first, so afterwards exactly one timer exists, for aAnimationName.
	/// </summary>
	public void AddToAnimationTimer(string aAnimationName, List<LzAnimationEvent> someEvents) {
		_AnimationTimers.Clear();
		
		if (IsPlaying(aAnimationName)) {
			for (int i = _AnimationTimers.Count - 1; i >= 0; --i) {
				if (_AnimationTimers[i].AnimationName == aAnimationName)
					_AnimationTimers.RemoveAt(i);
			}
		}
		AnimationTimer animationTimer = new AnimationTimer(aAnimationName, someEvents, _TargetGameObject);
		_AnimationTimers.Add(animationTimer);
	}

	/// <summary>
	/// Replaces only the first finished timer of an animation that is still playing.
	/// </summary>
	public void UpdateAnimationTimer(string aAnimationName, List<LzAnimationEvent> someEvents) {
		if (IsPlaying(aAnimationName)) {
			for (int i = _AnimationTimers.Count - 1; i >= 0; --i) {
				if (_AnimationTimers[i].AnimationName == aAnimationName && _AnimationTimers[i].IsDone()) {
					_AnimationTimers.RemoveAt(i);
					AnimationTimer animationTimer = new AnimationTimer(aAnimationName, someEvents, _TargetGameObject);
					_AnimationTimers.Add(animationTimer);
					break;
				}
			}
		}
	}

	public bool NeedsNewAnimations() {
		return _AnimationTimers.Count == 0;
	}


	/// <summary>
	/// These are parallel lists: a call name and its remaining seconds share an index.
	/// </summary>
	private List<string> _RecentCalls = new List<string>();
	private List<float> _RecentCallDurations = new List<float>();
	
	public void AddToAnimationTimer(string aAnimationName) {
		AddToAnimationTimer(aAnimationName, new List<LzAnimationEvent>());
	}

	public AnimationState this[string id] {
		get{
			if (AssertClip(id))
				return _TargetGameObject.GetComponent<Animation>()[id];
			return null;
		}
	}

	public AnimationClip GetClip(string id) {
		if (AssertClip(id)) {
			return _TargetGameObject.GetComponent<Animation>()[id].clip;
		}
		return null;
	}

	public bool Exists(string id) {
		if (_TargetGameObject.GetComponent<Animation>()[id] == null) 
			return false;
		return true;
	}

	/// <summary>
	/// A missing clip is looked up by mapping the id through keys/values to a resource under
	/// Animations, then added under the id. If the resource is absent, the method logs and returns
	/// false, and callers then do nothing.
	/// </summary>
	public bool AssertClip(string id) {
		if (_TargetGameObject.GetComponent<Animation>()[id] == null){
			// resource handling
			AnimationClip clip = ResourcePool.Load("Animations", GetValue(id)) as AnimationClip;
			if(clip != null){
				SetClip(id, clip);
			}

			else{
				Debug.LogError("Failed to load animation "+ id);
				return false;
			}

			if (_TargetGameObject.GetComponent<Animation>()[id] == null)
				return false;
		}
		return true;
	}

	public void SetClip(string id, AnimationClip clip) {
		Animation anim = _TargetGameObject.GetComponent<Animation>();
		// Nothing is added when a state already exists under the clip's own name; otherwise the
		// clip is first given to a CinematicAnimations component, which is created if absent.
		if (!anim[clip.name]) {
			CinematicAnimations script = _TargetGameObject.GetComponent<CinematicAnimations>();
			if (script == null)
				script = _TargetGameObject.AddComponent<CinematicAnimations>();
			
			script.AddAnimation(clip, anim);
			anim.AddClip(clip, id);
		}
	}

	public List<AnimationTimer> GetAnimationTimers() {
		return _AnimationTimers;
	}
	
	public bool isPlaying{
		get{
			return _TargetGameObject.GetComponent<Animation>().isPlaying;
		}
	}

	public bool IsPlaying(string id) {
		return AssertClip(id) && _TargetGameObject.GetComponent<Animation>().IsPlaying(id);
	}

	public void Play() {
		if (_TargetGameObject.GetComponent<Animation>().clip != null) {
			_TargetGameObject.GetComponent<Animation>().Play();
			AddToAnimationTimer(_TargetGameObject.GetComponent<Animation>().clip.name);
		}
	}

	public void Play(string id, List<LzAnimationEvent> someEvents) {
		if (AssertClip(id)) {
			_TargetGameObject.GetComponent<Animation>().Play(id);
			AddToAnimationTimer(id, someEvents);
			LastPlayedAnimation = id;
		}
	}

	public void Play(string id) {
		if (AssertClip(id)) {
			_TargetGameObject.GetComponent<Animation>().Play(id);
			AddToAnimationTimer(id);
			LastPlayedAnimation = id;
		}
	}
	public void Load(string animId){
		if (!AssertClip(animId)) {
			Debug.LogError("Faild to load animation " + animId.ToString() );
		} 

	}

	public void CrossFade(string id, List<LzAnimationEvent> someEvents, float aFadeTime, bool keepAnimationTimers = false) {

		// With keepAnimationTimers set, existing timers stay and none are added for this clip.
		if (!keepAnimationTimers) {
			_AnimationTimers.Clear();
		}
		if (AssertClip(id)) {
			
			_TargetGameObject.GetComponent<Animation>().CrossFade(id, aFadeTime);
			if (!keepAnimationTimers) {
				AddToAnimationTimer(id, someEvents);
			}
			// A clip whose id contains "parried" is rewound to its start, so a repeated parry
			// replays from the beginning.
			if (id.Contains("parried")) {
				_TargetGameObject.GetComponent<Animation>()[id].time = 0;
			}
			LastPlayedAnimation = id;
		}
	}
	
	/// <summary>
	/// Acts only when id was the last animation played; it adds a timer if none remain, or
	/// otherwise refreshes a finished one.
	/// </summary>
	public void UpdateCrossFade(string id, List<LzAnimationEvent> someEvents) {
		if (LastPlayedAnimation == id) {
			if (NeedsNewAnimations())
				AddToAnimationTimer(id, someEvents);
			else
				UpdateAnimationTimer(id, someEvents);
		}
	}
	
	public void CrossFade(string id, float fadeLength, bool keepAnimationTimers = false) {
		
		if (!keepAnimationTimers) {
			_AnimationTimers.Clear();
		}
		if (AssertClip(id)) {
			_TargetGameObject.GetComponent<Animation>().CrossFade(id, fadeLength);
			if (!keepAnimationTimers) {
				AddToAnimationTimer(id);
			}
			LastPlayedAnimation = id;
		}
	}

	public void CrossFadeQueued(string id) {
		_AnimationTimers.Clear();

		if (AssertClip(id)) {
			_TargetGameObject.GetComponent<Animation>().CrossFadeQueued(id);
			LastPlayedAnimation = id;
		}
	}

	public void CrossFade(string id) {
		_AnimationTimers.Clear();
		
		if (AssertClip(id)) {
			_TargetGameObject.GetComponent<Animation>().CrossFade(id);
			AddToAnimationTimer(id);
			LastPlayedAnimation = id;
		}
	}

	public void Blend(string animationName, float weight, float fadeLen) {
		_AnimationTimers.Clear();

		if (AssertClip(animationName)) {
			_TargetGameObject.GetComponent<Animation>().Blend(animationName, weight, fadeLen);
		}
	}

	public void Stop(string id) {
		if (AssertClip(id)) {
			_TargetGameObject.GetComponent<Animation>().Stop(id);
			for (int i = _AnimationTimers.Count - 1; i >= 0; --i) {
				if (_AnimationTimers[i].AnimationName == id)
					_AnimationTimers.RemoveAt(i);
			}
		}
	}

	public void Stop() {
		_TargetGameObject.GetComponent<Animation>().Stop();
		// Only timers for the component's default clip are removed.
		for (int i = _AnimationTimers.Count - 1; i >= 0; --i) {
			if (_TargetGameObject.GetComponent<Animation>().clip != null && _AnimationTimers[i].AnimationName == _TargetGameObject.GetComponent<Animation>().clip.name)
				_AnimationTimers.RemoveAt(i);
		}
	}

	public void StopAll() {

		foreach (AnimationState animState in _TargetGameObject.GetComponent<Animation>()) {
			if (AssertClip(animState.name))
				_TargetGameObject.GetComponent<Animation>().Stop(animState.clip.name);
		}
	}
	

	public void SetAnimationSpeed(string id, float speed) {
		if (AssertClip(id)) {		
			AnimationState animState = _TargetGameObject.GetComponent<Animation>()[id];
			animState.speed = speed;
		}
	}

	[ContextMenu ("Copy From Animations")]
	private void CopyFromAnimations(){
	}

	public void AddClip2(AnimationClip clip){


	}

	public void AddClip(AnimationClip clip) {

	}

	

	public List<string> keys = new List<string>();
	public List<string> values = new List<string>();

	private void AddValue(string id, string item) {
		TupleFunctions<string, string>.Add(ref keys, ref values, id, item);
	}

	/// <summary>
	/// An unknown id falls back to the first value. Example: with keys [a, b] and values [x, y], b
	/// gives y and c gives x.
	/// </summary>
	public string GetValue(string id) {
		int index = keys.IndexOf(id);
		if (index < 0 || index >= values.Count)
			return values[0];
		return values[index];
	}
}
