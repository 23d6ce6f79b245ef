using UnityEngine;

/// <summary>
/// Steps through a sprite-sheet grid over LifeTime while scaling and fading from curves.
/// </summary>
public class SpriteSheetMeshGrow : MonoBehaviour {
	
	public int uvAnimationTileX = 6; //Here you can place the number of columns of your sheet.
	public int uvAnimationTileY = 1;  //Here you can place the number of rows of your sheet.
	public float LifeTime = 1.0f;
	public float Cycles = 1.0f;
	private float _lifeTime;
	private float framesPerSecond = 10.0f;

	public AnimationCurve ScaleCurve;
	public Gradient AlphaCurve;

	private Vector3 _OriginalScale;

	public bool Preview;
	public bool PreviewLoop;

	private bool _isActive = true;

	void Start(){
		_OriginalScale = transform.localScale;
		Reset();
	}

	void Reset(){
		_isActive = true;
		_lifeTime = LifeTime;
		// Spreads Cycles passes of all tiles over LifeTime; 6x1 tiles, 1 s, 1 cycle gives 6 frames
		// per second.
		framesPerSecond = uvAnimationTileX * uvAnimationTileY / LifeTime * Cycles;

		// Curves are sampled with remaining-life ratio, so 1 is the start and 0 the end.
		if(_OriginalScale != Vector3.zero){
			float scale = ScaleCurve.Evaluate(_lifeTime/LifeTime);
			transform.localScale = _OriginalScale * scale;
		}
	}

	// Update is called once per frame
	void Update () {

		if(!_isActive){
			// After finishing, Preview replays once and PreviewLoop replays every time it ends.
			if(Preview || PreviewLoop){
				Reset();
				Preview = false;
			}

			return;
		}

		int frames = (int)((LifeTime-_lifeTime) * framesPerSecond);//fraction of seconds

		_lifeTime -= Time.deltaTime;

		if(_lifeTime <= 0){
			_isActive = false;
		}

		// Wraps the frame count so extra cycles repeat the sheet.
		frames%=uvAnimationTileX*uvAnimationTileY;//Reduces the long int, so it can be safely cast
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);//Size of every tile
		//Split into horizontal and vertical index
		int uIndex = frames % uvAnimationTileX;
		int vIndex = frames / uvAnimationTileX;
		//Build offset
		//v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
		GetComponent<Renderer>().GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
		GetComponent<Renderer>().GetComponent<Renderer>().material.SetTextureScale ("_MainTex", size);

		float scale = ScaleCurve.Evaluate(_lifeTime / LifeTime);
		transform.localScale = _OriginalScale * scale;

		Color curveColor = AlphaCurve.Evaluate(_lifeTime / LifeTime);
		Color outputColor = GetComponent<Renderer>().GetComponent<Renderer>().material.GetColor("_TintColor");
		// Only alpha comes from the gradient; the material's tint colour is kept.
		GetComponent<Renderer>().GetComponent<Renderer>().material.SetColor("_TintColor", new Color(outputColor.r, outputColor.g, outputColor.b, curveColor.a));
	}
}
