/*
 * Holds the two end points of a curve with per-end offsets, a colour, a texture and a width. Each
 * Draw overload adds the offsets (plus any offset given to it) to the end points and passes them
 * with a colour to the static DrawBezier.
 */
using UnityEngine;

public class Bezier {
	public Vector3 src;
	public Vector3 dst;

	public Vector3 srcOffset = Vector3.zero;
	public Vector3 dstOffset = Vector3.zero;
	public Texture2D texture;
	public Color color = Color.white;
	public float width = 2.0f;
	
	public Bezier (Vector3 src, Vector3 dst) {
		this.src = src;
		this.dst = dst;
	}

	public Bezier (Vector3 src, Vector3 dst, Color color) {
		this.src = src;
		this.dst = dst;
		this.color = color;
	}

	public static void DrawBezier (Vector2 start, Vector2 end) {
		DrawBezier(start, end, Color.white);
	}

	public static void DrawBezier (Vector2 start, Vector2 end, Color color) {

	}
		                

	/// <summary>
	/// The stored end point plus its offset, so moving the offset shifts the drawn end without
	/// changing src.
	/// </summary>
	public Vector3 srcPos {get {return src + srcOffset;}}
	public Vector3 dstPos {get {return dst + dstOffset;}}

	
	public void Draw () {
		// The Vector3 positions convert implicitly to Vector2 here, so their z values are dropped.
		DrawBezier(srcPos, dstPos, color);
	}

	public void Draw (Vector3 offset, Color color) {
		DrawBezier(srcPos + offset, dstPos + offset, color);
	}

	/// <summary>
	/// Each end gets its own extra offset, while the stored colour is kept.
	/// </summary>
	public void Draw (Vector3 offset1, Vector3 offset2) {
		DrawBezier(srcPos + offset1, dstPos + offset2, color);
	}
}
