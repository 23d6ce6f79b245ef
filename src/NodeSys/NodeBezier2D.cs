/*
 * Describes one link wire from a source panel to a destination panel. Its endpoints are the
 * panels' positions plus offsets, and when the destination is the EMPTY placeholder the end
 * follows the mouse.
 */
using UnityEngine;

namespace NodeSys
{
	public class NodeBezier2D
	{
		public NodePanel src, dst;
		
		public Vector2 srcOffset = Vector2.zero, dstOffset = Vector2.zero;
		
		public Color color = Color.white;
		
		public Texture2D texture;
		
		public float width = 2;

		public const int BEZIER_POINTS = 5;
		const float INV_BEZIER_POINTS = 1.0f / BEZIER_POINTS;

		public NodeBezier2D()
		{
		}

		public static void DrawBezier(Vector2 start, Vector2 end)
		{
			DrawBezier(start, end, Color.white);
		}

		public static void DrawBezier(Vector2 start, Vector2 end, Color color)
		{
		}
			
		public void Draw()
		{
			DrawBezier(srcPos, dstPos, color);
		}
		
		public Vector2 srcPos{get{return new Vector2(src.positionX, src.positionY) + srcOffset;}}
		/// <summary>
		/// A linked panel's end sits 9 pixels below its position plus dstOffset.
		/// </summary>
		public Vector2 dstPos{get{
				
				if (dst.type == NodeType.EMPTY) {
						return Event.current.mousePosition;
				}
				else {
						
						return new Vector2(dst.positionX, dst.positionY) + dstOffset + new Vector2(0,9);
				}
				}}
		
		/// <summary>
		/// The offset shifts both ends, except an end that follows the mouse, which is left as it
		/// is.
		/// </summary>
		public void Draw(Vector2 offset, Color color)
		{
			if (dst.type == NodeType.EMPTY)
			{
				DrawBezier(srcPos + offset, dstPos, color);
				
			}else
				DrawBezier(srcPos + offset, dstPos + offset, color);
		}
	}
}
