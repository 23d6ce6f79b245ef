using UnityEngine;

using Seltalio.data;



/// <summary>
/// Map debug module, which has no behaviour yet.
/// </summary>
public class MapDebugScreen : UIDebugScreen
{
	private void Start()
	{
		
			
	}

	// Update is called once per frame
	void Update () {
	
	}
}
