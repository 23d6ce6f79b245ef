/*
 * Draws a box panel that the user resizes by dragging a 20-pixel handle in its bottom-right
 * corner. A mouse down on the handle starts the drag, mouse movement during the drag changes the
 * size, and a mouse up ends it; the panel flashes while the drag lasts.
 */
using UnityEngine;
using System.Runtime.Serialization;

namespace NodeSys
{
	[System.Serializable]
	public class NodeBox : NodePanel
	{
		public NodeBox() : base()
		{
			nodeName = string.Empty;
			type = NodeType.BOX;
		}
		
		private NodeBox(SerializationInfo info, StreamingContext ctxt)
		{
			SetObjectData(info,ctxt);
		}
		
		public const int SCALE_BOX_SIZE = 20;

		bool _isDragging = false;

		float _selectionTimer = 0.0f;

		int _setDragging = -1;

		public override void DrawContent ()
		{
			base.DrawContent ();

			if(_isDragging){
				Color old = GUI.backgroundColor;
				
				// The timer gains 0.02 each draw, so the color fades from black to yellow over 50
				// draws and back over the next 50.
				if(_selectionTimer % 2 <= 1)
					GUI.backgroundColor = Color.Lerp(Color.black, Color.yellow, _selectionTimer % 1);
				else if(_selectionTimer % 2 <= 2)
					GUI.backgroundColor = Color.Lerp(Color.yellow, Color.black, _selectionTimer % 2 - 1);
				
				GUI.Box(new Rect(0,0, 0 + sizeX,0 + sizeY), string.Empty);
				
				_selectionTimer += 0.02f;
				
				GUI.backgroundColor = old;
			}else{
				_selectionTimer = 0.0f;
			}

			Rect scaleHandleRect = new Rect(sizeX - SCALE_BOX_SIZE, sizeY - SCALE_BOX_SIZE , SCALE_BOX_SIZE, SCALE_BOX_SIZE);
			GUI.Box(scaleHandleRect, string.Empty);
			
			if(scaleHandleRect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseDown){
				_isDragging = true;
			}

			if(_isDragging){
				
				// Half the mouse delta is applied: a drag of (10, 4) adds 5 to the width and 2 to
				// the height.
				sizeX += Event.current.delta.x / 2.0f;
				sizeY += Event.current.delta.y / 2.0f;
			}

			if(Event.current.isMouse && Event.current.type == EventType.MouseUp){
				_isDragging = false;
			}
		}
		
		protected override void SetObjectData (SerializationInfo info, StreamingContext ctxt)
		{
			base.SetObjectData (info, ctxt);
		}
		
		public override void GetObjectData (SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData (info, ctxt);
		}
	}
}
