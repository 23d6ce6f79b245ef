/*
 * Draws an animation sequence panel: an ordered list of linked nodes in which any row can be
 * flagged as a parry event, shown indented and tinted green. Moving or deleting a row acts on
 * nodeList and the flag list together, so the two stay aligned by index. A new sequence gets four
 * default level bands, and the serialization hooks add nothing beyond NodeList's own data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

namespace NodeSys
{
	[Serializable]
	public class AnimSequence : NodeList
	{
		
		public enum SequenceTypeEnmu { ANIMATION_SEQUENCE , OFF};

		[Serializable]
		public class LevelScale
		{
			public int LowLevel;
			public int HighLevel;
			public bool IsActive;
			public string Label = string.Empty;
			public LevelScale(int aLowLevel , int aHighLevel, string aLabel)
			{
				LowLevel = aLowLevel;
				HighLevel = aHighLevel;
				Label = aLabel;
			}
		}

		public List<LevelScale> LevelList;
		public int UnlockAtLevel;
		private bool apa = true;
		public List<bool> nodeListUnderIsParryEvent;
		public SequenceTypeEnmu SequenceType = SequenceTypeEnmu.ANIMATION_SEQUENCE;
		

		//---------START : default constructor must be on all nodes, to be spawned --------
		public AnimSequence()
			: base()
		{
			nodeName = "Sequence";
			acceptsLinkType =  NodeLinkType.ANY;

			InitLevelList();
		}
		
		/// <summary>
		/// Deserialization path: state comes only from SetObjectData, so InitLevelList is not run
		/// here.
		/// </summary>
		private AnimSequence(SerializationInfo info, StreamingContext ctxt)
		{
			SetObjectData(info,ctxt);
		}

		/// <summary>
		/// Replaces LevelList with four named bands, each holding a low and a high level, and
		/// returns the new list.
		/// </summary>
		public List<LevelScale> InitLevelList()
		{
			LevelList = new List<LevelScale>();
			
			LevelList.Add(new LevelScale(-100, -1, "Easy"));
			LevelList.Add(new LevelScale(0, 3, "Medium"));
			LevelList.Add(new LevelScale(4, 8, "Hard"));
			LevelList.Add(new LevelScale(8, 100, "Insane"));
			
			return LevelList;
		}
		
		//---------END : ------------------- default serializable interface -----------------

		public override void DrawContent()
		{
			try
			{

				// IsPlaying(list) is true when no preview runs or when this list is the one being
				// previewed, so the content is hidden only while a preview from another list runs.
				if (!AnimationPreview.IsPlaying(nodeList))
					return;

				GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Width(230));

				if (nodeListUnderIsParryEvent == null)
					nodeListUnderIsParryEvent = new List<bool>();
				
				// When the counts differ, false flags are appended, which leaves a flag for each
				// row indexed below.
				if (nodeListUnderIsParryEvent.Count != nodeList.Count)
				{
					for (int i = nodeListUnderIsParryEvent.Count-1; i < nodeList.Count; i++)
					{
						nodeListUnderIsParryEvent.Add(false);
					}

				}
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Width(110));
				
				
				Color old = GUI.color;

				string Level = UnlockAtLevel.ToString();
				try
				{
					UnlockAtLevel = int.Parse(Level);
				}
				catch{}
				
				GUILayout.EndHorizontal();
				
				if (beziers == null)
				{
					beziers = new List<NodeBezier2D>(0);
				}else
				{
					beziers.Clear();
				}
				
				
				GUILayout.Space(1);
				// Deletion waits until the loop ends so indices stay valid while the rows draw.
				int del = -1;
				
				//units
				for (int i = 0; i < nodeList.Count; i++)
				{
					NodePanel node = nodeList[i];
					
					
					// Flagged rows get a 60-pixel left margin, are tinted green and lose their
					// move buttons.
					if (nodeListUnderIsParryEvent[i])
					{
						GUI.skin.box.margin = new RectOffset(60, 0, 0, 0);
					}else
					{
						GUI.skin.box.margin = new RectOffset(0, 0, 0, 0);
					}
					
					GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Height(25));
					if (nodeListUnderIsParryEvent[i])
						GUI.color = Color.green;
					GUILayout.Label(node.name, GUILayout.Width(100));
					if (node.type != NodeType.EMPTY)
					{
						if (!nodeListUnderIsParryEvent[i])
						{
							if (GUILayout.Button("^", GUILayout.Width(25)))
							{
								if (i > 0)
								{
									Swap(i-1, i);
									SwapParryList(i-1, i);
								}
							}
							if (GUILayout.Button("v", GUILayout.Width(25)))
							{
								if (i < nodeList.Count-1)
								{
									Swap(i+1, i);
									SwapParryList(i+1, i);
								}
							}
						}
						if (GUILayout.Button("del", GUILayout.Width(30)))
						{
							del = i;
						}
						if (GUILayout.Button("par", GUILayout.Width(30)))
						{
							nodeListUnderIsParryEvent[i] = !nodeListUnderIsParryEvent[i];
						}
					}
					GUILayout.EndHorizontal();
					
					
					// The wire starts at the right edge, using the width from the previous draw,
					// and 95 plus 29 per row down, so row 2 starts at y 153.
					Vector2 offset = new Vector2(sizeX, 95 + i * 29);
					beziers.Add(new NodeBezier2D(){src = this, dst = node, srcOffset = offset});
					GUI.color = old;
				}
				
				if (del > -1)
				{
					nodeList.RemoveAt(del);
					nodeListUnderIsParryEvent.RemoveAt(del);
				}
				
				sizeX = 238;
				// Height tracks the row count: three rows give 105 + 87 = 192.
				sizeY = 105 +  nodeList.Count * 29;
			}
			catch
			{
			}


		}

		void SwapParryList(int i, int j)
		{
			bool tmp = nodeListUnderIsParryEvent[i];
			nodeListUnderIsParryEvent[i] = nodeListUnderIsParryEvent[j];
			nodeListUnderIsParryEvent[j] = tmp;
		}
		
		protected override void SetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.SetObjectData(info, ctxt);
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
		}
	}
}
