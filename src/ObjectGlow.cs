/*
 * Shows a pulsing glow on this object only while the hero is near, on screen and in an unblocked
 * line of sight, and keeps a shared count of lit glows. Awake adds the glow effect component that
 * every later call drives, and OnDestroy tells it to die. Each frame, Update either forces the
 * glow off during combat outside finishing mode, or casts a ray from this object toward the hero.
 * It then switches the effect on or off and adjusts GlowCameraOptimizer.ActiveGlows as it does.
 */
using UnityEngine;

public class ObjectGlow : MonoBehaviour {

	public Color StartColor = Color.white;
	public Color EndColor = Color.white;
	public float Frequency = 0.5f;
	public float CullDistance = 35;
	protected ObjectGlowEffect ho;
	/// <summary>
	/// Starts true, so the first frame that finds no sight line still calls FlashingOff and leaves
	/// the effect in a known off state.
	/// </summary>
	private bool _Flashing = true;
	private bool _Counted = false;
	public bool isVisible;
	private GameObject _Knight;

	void Awake() {
		// add the desired effect to the game object
		ho = gameObject.AddComponent<ObjectGlowEffect>();
	} // end Awake

	void OnDestroy() {
		ho.Die();
	}
	
	void Update(){

		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat && !PlayerStatus.GetInstance().IsInFinishingMode) {
			if (_Flashing) {
				_Flashing = false;
				ho.FlashingOff();
			}
		} else {
			
			if (_Knight == null) {
				_Knight = Seltalio.data.Hero.ingameModel;
			} 
			GameObject knight = _Knight;

			if (Vector3.Distance(knight.transform.position, transform.position) < CullDistance && gameObject.GetComponent<Renderer>().isVisible) {
				// Both ends are raised by one unit (Vector3.up.y is 1), so the ray runs above the
				// ground rather than along it.
				Vector3 heroAdjustedPosition = new Vector3(knight.transform.position.x, knight.transform.position.y + Vector3.up.y, knight.transform.position.z);
				Vector3 thisAdjustedPosition = new Vector3(transform.position.x, transform.position.y + Vector3.up.y, transform.position.z);
				Vector3 direction = heroAdjustedPosition-thisAdjustedPosition;
				
				RaycastHit hit;
				
				// Does the ray intersect any objects
				bool hitSomething = Physics.Raycast(thisAdjustedPosition,direction,out hit,CullDistance);
				bool hittingKnight = false;
				if (hitSomething)
				{
					// Only a closest hit on the hero model counts as sight; any other collider in
					// between keeps the glow off.
					if (hit.transform.gameObject == Seltalio.data.Hero.ingameModel) {
						Debug.DrawRay(thisAdjustedPosition,direction,Color.green);
						hittingKnight = true;
					} else {
						Debug.DrawRay(thisAdjustedPosition,direction,Color.red);
						hittingKnight = false;
					}
				}
				
				
				if (!_Flashing) {
					if (hittingKnight) {
						ho.FlashingOn(StartColor, EndColor, Frequency);
						_Flashing = true;
						isVisible = true;
						GlowCameraOptimizer.ActiveGlows++;
						_Counted = true;
					}
				}
				if ( (_Flashing) && (!hittingKnight) ) {
					ho.FlashingOff();
					if (_Counted) GlowCameraOptimizer.ActiveGlows--;
					_Flashing = false;
					isVisible = false;
				}
			
			
			} else {		
				if (_Flashing) {
			        ho.FlashingOff();
					_Flashing = false;
					isVisible = false;
					if (_Counted) GlowCameraOptimizer.ActiveGlows--;
				}
			}
		}
	} // end Update

} // end ObjectGlow
