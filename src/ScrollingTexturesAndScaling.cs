/*
 * Shows two wing objects, plays their animation, fades their tint alpha to zero and then hides
 * them. Show can be called by other code or by releasing U, and it starts a run only when none is
 * already fading. Update then waits 0.7 seconds of TimeHandler time and lowers alpha by 1.7 per
 * second, so the fade itself takes about 0.59 seconds.
 */
using UnityEngine;

public class ScrollingTexturesAndScaling : MonoBehaviour
{
	public GameObject Wing1;
	public GameObject Wing2;
	
	private Color WingColor;
	
	private bool isFading;
	
	private float CurrentAlpha = 1f;
	private float Speed = 1.7f;
	private float _DelayTimer;
	
	void Start ()
	{
		Wing1.SetActive(false);
		Wing2.SetActive(false);
		
		// Only Wing1's tint is read; both wings get this colour, with only its alpha changed
		// during the fade.
		WingColor = Wing1.transform.FindChild("Plane001").GetComponent<Renderer>().material.GetColor("_TintColor");
	}
	
	void Update ()
	{
		
		
		if (Input.GetKeyUp(KeyCode.U))
		{
			Show ();
		}
		
		if (_DelayTimer > 0)
		{
			_DelayTimer -= TimeHandler.GetInstance().DeltaTime;
		}
		
		if (isFading)
		{
			if (_DelayTimer <= 0)
			{
				CurrentAlpha -= Time.deltaTime*Speed;
				WingColor.a = CurrentAlpha;

				Wing1.transform.FindChild("Plane001").GetComponent<Renderer>().material.SetColor("_TintColor", WingColor);
				Wing2.transform.FindChild("Plane001").GetComponent<Renderer>().material.SetColor("_TintColor", WingColor);	
				
				if (CurrentAlpha <= 0)
				{
					Wing1.SetActive(false);
					Wing2.SetActive(false);
					isFading = false;
				}
			}
		}
	}
	
	public void Show ()
	{
		if (!isFading)
		{
			Wing1.SetActive(true);
			Wing2.SetActive(true);
			
			CurrentAlpha = 1;
			WingColor.a = CurrentAlpha;
			
			Wing1.transform.FindChild("Plane001").GetComponent<Renderer>().material.SetColor("_TintColor", WingColor);
			Wing2.transform.FindChild("Plane001").GetComponent<Renderer>().material.SetColor("_TintColor", WingColor);
			
			Wing1.GetComponent<Animation>().Stop();
			Wing2.GetComponent<Animation>().Stop();
			
			Wing1.GetComponent<Animation>().Play("Take 001");
			Wing2.GetComponent<Animation>().Play("Take 001");
			
			isFading = true;
			_DelayTimer = 0.7f;
		}
	}


}
