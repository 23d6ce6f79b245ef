/*
 * Destroys its own GameObject immediately once the summed handler delta time passes duration
 * seconds.
 */
using UnityEngine;

public class EffectSatellite : MonoBehaviour 
{
	public float duration = 1;
	private float timer;
	
	void Update()
	{
		this.timer += TimeHandler.GetInstance().DeltaTime;
		if (timer > this.duration)
		{
			DestroyImmediate(gameObject);
		}
	}
}
