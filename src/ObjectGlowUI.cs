/*
 * Adds an ObjectGlowEffect on Awake, calls its FlashingOn with the colors and frequency every
 * frame while bumping GlowCameraOptimizer.ActiveGlows, and calls Die on it when destroyed.
 */
using UnityEngine;

public class ObjectGlowUI : MonoBehaviour {
	
	/*
	 Variables (not meant to be modified):
		bool isVisible
	*/
	
	public Color StartColor = Color.white;
	public Color EndColor = Color.white;
	public float Frequency = 0.5f;
	public float CullDistance = 35;
	
	protected ObjectGlowEffect ho;
	public bool isVisible;
	
	void Awake(){
		ho = gameObject.AddComponent<ObjectGlowEffect>();
	}
	
	void OnDestroy(){
		ho.Die();
	}
	
	void Update(){
		ho.FlashingOn(StartColor, EndColor, Frequency);
		GlowCameraOptimizer.ActiveGlows++;
	}

}
