/*
 * Plays a sprite-sheet animation by setting the offset and scale of propertyName on the renderer's
 * shared material every frame. That change affects every object using the material. Frames come
 * from Time.time at framesPerSecond across a uvAnimationTileX by uvAnimationTileY grid.
 */
using UnityEngine;




class TextureSheetAnimation : MonoBehaviour 
{
	
	int lastIndex;
	
	public string propertyName = "_MainTex";
	
	public int uvAnimationTileX = 24;
	
	public int uvAnimationTileY = 1;
	
	
	public float framesPerSecond = 10.0f;
	
	public int currentChannel = -1;

	
	// gets called once when instanciating
	void Start () {
		
		// currentChannel stays -1 until the first wrap, then cycles 0 to 3, one step each time the
		// frame index returns to 0.
		currentChannel = -1;
		lastIndex = 0;

	}
	
	// gets called every frame
	void Update () {
		
		int index = (int)(Time.time*framesPerSecond);
		
		index %= uvAnimationTileX*uvAnimationTileY;

		if(index==0 && lastIndex != index)
		{
			currentChannel++;
			
			if(currentChannel == 4)
			{
				currentChannel = 0;
			}

		}

		
		
		lastIndex = index;
		
		
		Vector2 size = new Vector2(1.0f/uvAnimationTileX , 1.0f/uvAnimationTileY);
		
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX ;
		
		// Rows run from the top down: with the 24x1 defaults, frame 5 gives offset (5/24, 0) and
		// scale (1/24, 1).
		Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset (propertyName, offset);
		GetComponent<Renderer>().sharedMaterial.SetTextureScale (propertyName, size);
		GetComponent<Renderer>().sharedMaterial.SetInt ("_CurrentChannel", currentChannel);


	}
}
