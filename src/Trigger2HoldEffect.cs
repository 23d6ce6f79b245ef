/*
 * Keeps the visual state for a hold-to-trigger effect attached to a Trigger2. Start caches the
 * first child's Renderer and a type-dependent completion ParticleSystem. It also records the
 * renderer's scale and disables this component. Reset restores the scale, hides the renderer and
 * puts the linked trigger's button state back to UP so it accepts a new press.
 */
using UnityEngine;

public class Trigger2HoldEffect : MonoBehaviour {
	public DorteVan.Trigger2 _TriggerScript;
	Renderer theEffect;
	
	// for when done
	ParticleSystem theDoneEffect;
	
	Vector3 _OriginalScale;
	
	bool _IsActive = true;
	
	public bool ShouldReset;
	
	public enum IkonType{
		CHEST,
		URN,
	}
	public IkonType Type;
	
	public enum TriggerEffectType
	{
		GROWING_AROUND_FINGER,
		GROWING_FROM_MIDDLE,
		GROWING_IKON,
	}
	public TriggerEffectType EffectType;
	
	// for growing ikon
	public GameObject TriggerObject;
	
	// Use this for initialization
	void Start () {
		// A first child with a Renderer is required, since theEffect is used without a null check
		// below.
		if( transform.childCount >= 1 )
		{
			theEffect = transform.GetChild(0).GetComponent<Renderer>();
		}
		if( EffectType != TriggerEffectType.GROWING_IKON )
		{
			theEffect.enabled = false;
		}
		
		if( EffectType == TriggerEffectType.GROWING_AROUND_FINGER && transform.childCount >= 2 )
		{
			theDoneEffect = transform.GetChild(1).GetComponent<ParticleSystem>();
		}
		
		if( EffectType == TriggerEffectType.GROWING_FROM_MIDDLE  && transform.childCount >= 1 && transform.GetChild(0).childCount >= 1 )
		{
			theDoneEffect = transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
		}	
		
		if( EffectType == TriggerEffectType.GROWING_IKON  && transform.childCount >= 2 )
		{
			theDoneEffect = transform.GetChild(1).GetComponent<ParticleSystem>();
		}
		
		_OriginalScale = theEffect.transform.localScale;
		this.enabled = false;
	}
	    
	/// <summary>
	/// Must run after Start, which records _OriginalScale. Setting UP lets the linked trigger
	/// accept presses again.
	/// </summary>
	public void Reset () {
		theEffect.transform.localScale = _OriginalScale;
		_IsActive = true;
		theEffect.enabled = false;
		_TriggerScript.TriggerButtonStateValue = DorteVan.Trigger2.TriggerButtonState.UP;
	}
}
