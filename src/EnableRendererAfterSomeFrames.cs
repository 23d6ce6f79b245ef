using UnityEngine;

public class EnableRendererAfterSomeFrames : MonoBehaviour
{
	private int _Counter;
	// Use this for initialization
	void Start()
	{
		_Counter = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		_Counter++;
		// The renderer turns on during the eleventh Update, then this component removes itself.
		if (_Counter > 10)
		{
			GetComponent<Renderer>().enabled = true;
			Destroy(this);
		}
	}
}
