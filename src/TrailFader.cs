/*
 * Once TimeUntilFade seconds have passed, lowers the trail material's tint alpha by Speed per
 * second; with Speed 2, alpha falls from 1 to 0 in half a second.
 */
using UnityEngine;

public class TrailFader : MonoBehaviour
{

	public float TimeUntilFade;
	private TrailRenderer _Trail;
	public float Speed;

	void Start () {
		_Trail = gameObject.GetComponent<TrailRenderer>();
	}
	
	void Update () {
	
		TimeUntilFade -= Time.deltaTime;
		if (TimeUntilFade <= 0)
		{
			Color _Color = _Trail.material.GetColor("_TintColor");			
			_Trail.material.SetColor("_TintColor", new Color(_Color.r, _Color.g, _Color.b, _Color.a-Time.deltaTime*Speed));
		}
	}
}
