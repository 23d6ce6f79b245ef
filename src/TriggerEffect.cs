using UnityEngine;

public class TriggerEffect : MonoBehaviour
{
	public Vector3 offset;
	public Vector3 rotation;
	public bool useLocalSpace;
	public string effectToPlay				= string.Empty;

	private void Start()
	{
		
	}

	private void PlayEffect()
	{
		Vector3 effectPosition = offset;

		if (useLocalSpace)
			effectPosition += transform.position; // Position is relative to its parent, set it to be global now
		
		GameObject effect = Singleton<EffectManager>.GetInstance.PlayEffect(effectToPlay, effectPosition, rotation, false);
		if (effect != null)
		{
			// reposition it back to relative
			Transform originalParent = effect.transform.parent;
			// Parenting briefly makes offset and rotation local to this object. Restoring the
			// parent keeps the resulting world pose and scale.
			effect.transform.parent = transform;
			effect.transform.localScale = Vector3.one;
			effect.transform.localPosition = offset;
			effect.transform.localRotation = new Quaternion() { eulerAngles = rotation };
			effect.transform.parent = originalParent;
		}
	}
}
