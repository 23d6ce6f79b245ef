/*
 * Draws a panel holding an ordered list of links to other nodes, one row per link, with buttons to
 * move or delete it. Add Link appends the shared EMPTY placeholder and requests a link of any
 * type, and ClearNew drops that placeholder again. Each draw rebuilds one wire per row. Saving
 * writes the linked nodes' ids; loading collects those ids into nodeRequestList and leaves
 * nodeList unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

namespace NodeSys
{
	[Serializable]
	public class NodeList : NodePanel
	{
		[NonSerialized]
		public List<NodePanel> AnimationSeqListToPreview;

		public bool allowDuplicates = true;
		
		public List<NodePanel> nodeList = new List<NodePanel>(0);
		[NonSerialized]
		public List<NodeBezier2D> beziers = new List<NodeBezier2D>(0);
		public NodeLinkType acceptsLinkType = NodeLinkType.ANY;

		[NonSerialized]
		public List<int> nodeRequestList = new List<int>(0);

		//---------START : default constructor must be on all nodes, to be spawned --------
		public NodeList()
			: base()
		{
			nodeName = "Node List";
			type = NodeType.NODE_LIST;
			nodeLinkType = NodeLinkType.NODE_LIST;
			beziers = new List<NodeBezier2D>(0);
		}
		
		private NodeList(SerializationInfo info, StreamingContext ctxt)
		{
			SetObjectData(info, ctxt);
		}

		//---------END : ------------------- default constructor must be on all nodes, to be spawned -----------------
		
		public override void DrawContent()
		{
			if(GUILayout.Button("Add Link")){
				// A placeholder is added only while no link is being requested.
				if(wantsLink == NodeLinkType.NONE){
					wantsLink = NodeLinkType.ANY;
					nodeList.Add(NodePanel.Empty);
				}
			}

			base.DrawContent ();



			if(beziers == null)
			{
				beziers = new List<NodeBezier2D>(0);
			}else{
				beziers.Clear();
			}
			

			// Deletion waits until after the loop so indices stay valid while the rows draw.
			int del = -1;
			
			//units
			for(int i = 0; i < nodeList.Count; i++)
			{
				NodePanel node = nodeList[i];

				GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Height(25));
				GUILayout.Label(node.name, GUILayout.Width(120));
				if(node.type != NodeType.EMPTY)
				{
					if(GUILayout.Button("^", GUILayout.Width(25))){
						if(i > 0){
							Swap(i-1, i);
						}
					}
					if(GUILayout.Button("v", GUILayout.Width(25))){
						if(i < nodeList.Count-1){
							Swap(i+1, i);
						}
					}
					if(GUILayout.Button("del", GUILayout.Width(30))){
						del = i;
					}
				}
				GUILayout.EndHorizontal();
				
				
				
				// The wire starts at the right edge and 65 plus 29 per row down, so row 3 starts
				// at y 152.
				Vector2 offset = new Vector2(sizeX, 65 + i * 29);
				
				beziers.Add(new NodeBezier2D(){src = this, dst = node, srcOffset = offset});
			}
			
			if(del > -1)
			{
				nodeList.RemoveAt(del);
			}
			
			sizeX = 228;
			// Height follows the row count: three rows give 65 + 87 = 152.
			sizeY = 65 + nodeList.Count * 29;
		}
		
		/// <summary>
		/// Callers check that both indices are in range; AnimSequence uses this as well.
		/// </summary>
		protected void Swap(int i, int j)
		{
			NodePanel tmp = nodeList[i];
			nodeList[i] = nodeList[j];
			nodeList[j] = tmp;
		}

		/// <summary>
		/// Cancels link mode by dropping the placeholder added by "Add
		/// Link".
		/// </summary>
		public void ClearNew()
		{
			wantsLink = NodeLinkType.NONE;
			// List.Remove drops only the first placeholder reference, and it leaves the list as it
			// is if none is found.
			if(nodeList.Count > 0)
				nodeList.Remove(NodePanel.Empty);
		}
		
		protected override void SetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.SetObjectData(info, ctxt);
			
			allowDuplicates = info.GetBoolean("AllowDuplicates");
			// Ids are read from keys N0 up to NodeListLen - 1, in the same order GetObjectData
			// wrote them.
			int iListLen = info.GetInt32("NodeListLen");
			for(int i = 0; i < iListLen; i++){
				nodeRequestList.Add(info.GetInt32("N"+i));
			}
			
			acceptsLinkType = (NodeLinkType)info.GetInt32("AcceptType");
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
			
			info.AddValue("AllowDuplicates", allowDuplicates);
			info.AddValue("NodeListLen", nodeList.Count);
			for(int i = 0; i < nodeList.Count; i++)
			{
				info.AddValue("N"+i, nodeList[i].id);
			}
			info.AddValue("AcceptType", (int)acceptsLinkType);
		}
	}
}
