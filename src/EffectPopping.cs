using UnityEngine;

public class EffectPopping : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void instantiateEffect(float xCoord, float yCoord, string effectName)
	{
		// effectName is a path under Resources/ui/modules. A name that loads nothing makes
		// Instantiate throw.
		GameObject effectPopping = Instantiate(Resources.Load("ui/modules/" + effectName, typeof(GameObject))) as GameObject;
		effectPopping.transform.localPosition = new Vector3(xCoord, yCoord, 0);
	}
}
