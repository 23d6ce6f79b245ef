/*
 * Drives a show-and-fade effect for two wing meshes by pushing one dissolve value into both
 * renderers' materials. ShowWings, ShowWingsNoRig or releasing Space restart the wrath animations,
 * reset the value to 0, show the renderers, spawn spark effects and set direction to 1. Update
 * then eases the value up and holds it for Delay seconds. After that it stops if lastForever is
 * set, or otherwise eases the value back down and hides the renderers.
 */
using UnityEngine;

public class AngelWingsController : MonoBehaviour 
{
	public GameObject wings;
	public GameObject wings2;
	public GameObject rig;
	
	private float dissolveValue;
	
	private float dissolveValueLastFrame;
	
	public float SpeedUp=1;
	public float SpeedDown=1;
	
	public float ReturnPoint=0.05f;
	
	/// <summary>
	/// Phase of the effect: 1 rising, -1 falling, 0 idle; Update only moves dissolveValue while
	/// this is non-zero.
	/// </summary>
	private int direction;
	
	public Renderer wing1Renderer;
	public Renderer wing2Renderer;
	
	public float Delay;
	
	public bool lastForever;
	
	private float delayTimer;
	
	// Use this for initialization
	void Start () 
	{
		dissolveValue = 0;
		wing1Renderer.material.SetFloat("_DissolveValue", dissolveValue);
		wing2Renderer.material.SetFloat("_DissolveValue", dissolveValue);
		wing1Renderer.enabled = false;
		wing2Renderer.enabled = false;
	}

	public void ShowWings()
	{
		rig.GetComponent<Animation>().Play("wrath");
		wings.GetComponent<Animation>().Play("wrath");
		wings2.GetComponent<Animation>().Play("wrath");
		
		wings.GetComponent<Animation>()["wrath"].time = 0;		
		wings2.GetComponent<Animation>()["wrath"].time = 0;		
		
		
		dissolveValue = 0;
		wing1Renderer.material.SetFloat("_DissolveValue", dissolveValue);
		wing2Renderer.material.SetFloat("_DissolveValue", dissolveValue);

		direction = 1;
		
		wing1Renderer.enabled = true;
		wing2Renderer.enabled = true;


		EffectManager.GetInstance.PlayPooledEffect("Wrath Wings Sparks", wings.transform);
		EffectManager.GetInstance.PlayPooledEffect("Wrath Wings Sparks", wings2.transform);

	}

	public void ShowWingsNoRig()
	{
		
		wings.GetComponent<Animation>().Play("wrath");
		wings2.GetComponent<Animation>().Play("wrath");
		
		wings.GetComponent<Animation>()["wrath"].time = 0;		
		wings2.GetComponent<Animation>()["wrath"].time = 0;		
		
		
		dissolveValue = 0;
		wing1Renderer.material.SetFloat("_DissolveValue", dissolveValue);
		wing2Renderer.material.SetFloat("_DissolveValue", dissolveValue);
		
		
		direction = 1;
		
		// Keeps the wings at full value after the hold; no method in this class clears the flag,
		// so later calls to ShowWings also stay shown.
		lastForever = true;
		
		wing1Renderer.enabled = true;
		wing2Renderer.enabled = true;

		EffectManager.GetInstance.PlayPooledEffect("Wrath Wings Sparks", wings.transform);
		EffectManager.GetInstance.PlayPooledEffect("Wrath Wings Sparks", wings2.transform);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input2.GetKeyUp(KeyCode.Space))
		{
            EffectManager.GetInstance.AngelRage(true);
			rig.GetComponent<Animation>().Play("wrath");
			wings.GetComponent<Animation>().Play("wrath");
			wings2.GetComponent<Animation>().Play("wrath");
			
			wings.GetComponent<Animation>()["wrath"].time = 0;		
			wings2.GetComponent<Animation>()["wrath"].time = 0;	
			
			dissolveValue = 0;			
			wing1Renderer.material.SetFloat("_DissolveValue", dissolveValue);
			wing2Renderer.material.SetFloat("_DissolveValue", dissolveValue);

			direction = 1;
			
			wing1Renderer.enabled = true;
			wing2Renderer.enabled = true;

			EffectManager.GetInstance.PlayPooledEffect("Wrath Wings Sparks", wings.transform);
			EffectManager.GetInstance.PlayPooledEffect("Wrath Wings Sparks", wings2.transform);
		}
		
		if (direction == -1)
		{
			// Mathf.Lerp with t = deltaTime × SpeedDown removes that share of the remaining value
			// each frame, so the value only approaches 0; the ReturnPoint cutoff is what ends the
			// fade and hides the renderers.
			dissolveValue = Mathf.Lerp(dissolveValue, 0, Time.deltaTime * SpeedDown);
			if (dissolveValue < ReturnPoint)
			{
				dissolveValue = 0;
				direction = 0;
				wing1Renderer.enabled = false;
				wing2Renderer.enabled = false;
			}
		}
		
		if (direction == 1)
		{
			// Same easing toward 1: with SpeedUp 1 and deltaTime 0.02 the value goes 0, 0.02,
			// 0.0396 and so on; a t of 1 or more jumps straight to 1, since Mathf.Lerp clamps t.
			dissolveValue = Mathf.Lerp(dissolveValue, 1, Time.deltaTime * SpeedUp);
			if (dissolveValue > (1-ReturnPoint))
			{
				
				// The hold timer runs only once the value passes 1 − ReturnPoint (0.95 by
				// default), so Delay counts from near-full, not from the start of the rise.
				delayTimer += Time.deltaTime;
				
				if (delayTimer > Delay)
				{
					dissolveValue = 1;
					if (lastForever)
					{
						direction = 0;
					}
					else
					{
						direction = -1;
					}
					delayTimer = 0;
				}

			}
		}
		
		// Material writes are skipped on frames where the value did not move, such as while idle.
		if (dissolveValue != dissolveValueLastFrame)
		{
			wing1Renderer.material.SetFloat("_DissolveValue", dissolveValue);
			wing2Renderer.material.SetFloat("_DissolveValue", dissolveValue);
		}
		
	
		dissolveValueLastFrame = dissolveValue;
	}
}
