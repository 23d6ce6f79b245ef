/*
 * Animates a sprite sheet on this renderer's material. Every FrameTime seconds it steps through a
 * tilesX by tilesY grid, then writes the tile offset to "_NormalSpriteSheet" and the frame column
 * and row to two float properties. Start works out the tile size and begins at the top row. Start
 * also turns the component off if there is no renderer.
 */
using UnityEngine;

public class SpriteSheetNG : MonoBehaviour {

    public float currentFrame;
    public float currentX;
    public float currentY;
    public float tilesX;
    public float tilesY;
    public float Tiling = 1;
    public Vector2 _size;
    public float startFrame;
    public bool DestroyAfter;
    public Vector2 olle = new Vector2(0f, 0f);

    public float FrameTime = 0.3f;

    private Renderer _myRenderer;
    private float timer = 0.0f;

    // Use this for initialization
    void Start ()
    {
        _myRenderer = GetComponent<Renderer>();
        if (_myRenderer == null)
        {
            enabled = false;
            return;
        }

        // Rows run from the top down because texture offset y grows upward.
        currentY = tilesY - 1;
        currentX = startFrame;
        currentFrame = startFrame;

        // For example, tilesX = 4 gives tiles 0.25 wide.
        _size.x = 1.0f / tilesX;
        _size.y = 1.0f / tilesY;

        _myRenderer.material.SetTextureScale("_NormalSpriteSheet", _size);
    }


    // Update is called once per frame
    void Update ()
    {
        timer = timer + Time.deltaTime;

        if (timer > FrameTime)
        {
            currentFrame++;
            // The sheet wraps once the count passes tilesX*tilesY; for a 4x2 sheet, that happens
            // when the frame count reaches 9. With DestroyAfter set, the object's parent is
            // destroyed, so a parent must exist.
            if (currentFrame > (tilesX * tilesY))
            {
                currentX = 0.0f;
                currentY = tilesY - 1;
                currentFrame = 0;
                if (DestroyAfter == true)
                {
                    Destroy(gameObject.transform.parent.gameObject);
                }
            }
            // The timer restarts at zero, so any time past FrameTime is dropped.
            timer = 0;
            currentX++;
            if (currentX >= tilesX)
            {
                currentX = 0;
                currentY--;
            }
        }
        // For example, X = 2 and Y = 1 with a size of (0.25, 0.5) give the offset (0.5, 0.5).
        Vector2 offset = new Vector2(currentX * _size.x, currentY * _size.y);
        _myRenderer.material.SetTextureOffset("_NormalSpriteSheet", offset);
        _myRenderer.material.SetFloat("_CurrentFrameX", currentX);
        _myRenderer.material.SetFloat("_CurrentFrameY", currentY);
    }
}
