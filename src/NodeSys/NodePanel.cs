using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace NodeSys
{
	[Serializable]
	public class NodePanel
	{
		/// <summary>
		/// Written as "NV". Colour fields are read back only when the stored version is 2 or
		/// higher.
		/// </summary>
		protected const int NODEPANEL_VERSION = 2; //needed for re-loading a saved file

		[NonSerialized]
		public string SelectedBone = string.Empty;
		[NonSerialized]
		public Callback<string> SelectedBoneCallBack;

		[NonSerialized]
		public UnityEngine.AnimationClip AnimationClipToPlay;

		[NonSerialized]
		public UnityEngine.GameObject ModelViewerModel;


		[NonSerialized]
		public string EffectToPreview = string.Empty;

		public string nodeName = "Node"; //user read/enterable name

		public int id = -1; //panels id


		public NodeLinkType wantsLink;

		public NodeType type = NodeType.NODE; //node type

		public NodeLinkType nodeLinkType = NodeLinkType.NODE;
		
		public bool deleteMe;

		public string name = string.Empty;
		public float positionX = 50;
		public float positionY = 100;
		public float sizeX = 300;
		public float sizeY = 100;
		public float baseColR = 1;
		public float baseColG = 1;
		public float baseColB = 1;
		public float baseColA = 1;
		
		//ui data
		[NonSerialized]
		public Rect topBarRect = new Rect(0,0,1,1);

		//---------START : default constructor must be on all nodes, to be spawned --------
		public NodePanel() //make sure default constructor remains
		{
			nodeName = "Base Node";
			type = NodeType.NODE;
			nodeLinkType   = NodeLinkType.NODE;
		}
		
		/// <summary>
		/// Serialization constructor. Every subclass declares its own constructor that forwards to
		/// SetObjectData.
		/// </summary>
		private NodePanel(SerializationInfo info, StreamingContext ctxt) //make sure this one is here
		{
			SetObjectData(info,ctxt);
		}
		//---------END : ------------------- default constructor must be on all nodes, to be spawned -----------------
		
		//cast to avoid re-casting always
		public UnityEngine.Color baseColor { get { return new UnityEngine.Color(baseColR, baseColG, baseColB, baseColA); }
										  set { baseColR = value.r; baseColG = value.g; baseColB = value.b; baseColA = value.a; }}
		public UnityEngine.Vector2 position { get { return new UnityEngine.Vector2(positionX, positionY); }
										  set { positionX = value.x; positionY = value.y; } }
		
		
		//epmty singleton 
		static NodePanel _empty;

		/// <summary>
		/// Lazily created shared placeholder. Every empty link slot refers to this same instance,
		/// with type EMPTY.
		/// </summary>
		public static NodePanel Empty { get {
						if (_empty == null) {
								_empty = new NodePanel();
								_empty.name = "EMPTY";
								_empty.type = NodeType.EMPTY;
						}
						return _empty;
				} }
		
		[NonSerialized]
		private string _lowName; //cached value of lowercase name

		/// <summary>
		/// The lowercase name is cached. If the cache is null or empty, it is recomputed from name
		/// on the next read.
		/// </summary>
		public string lowName { get { if (string.IsNullOrEmpty(_lowName)) _lowName = name.ToLower();
															return _lowName;} set { _lowName = value.ToLower(); } }

		public UnityEngine.Rect rect(UnityEngine.Vector2 offset)
		{
			return new UnityEngine.Rect(positionX + offset.x, positionY + offset.y, sizeX, sizeY);
		}
		
		public virtual void DrawUI(UnityEngine.Vector2 offset)
		{
			// major error loading saved files from previous nodesys version
			// if non of the r,g,b,a is set, set full white!
			if (baseColA < 0.01f) {
				baseColR = 1;
				baseColB = 1; 
				baseColG = 1; 
				baseColA = 1;
			}
			
			
			UnityEngine.Rect r = rect(offset);

			UnityEngine.GUI.Box(r, string.Empty);
			
			UnityEngine.GUILayout.BeginArea(r);
			UnityEngine.GUILayout.BeginHorizontal();
			
			UnityEngine.GUILayout.Label(nodeName,NodeStyles.miniButtonMid);
			topBarRect = GUILayoutUtility.GetLastRect();
	
			// Converts the label rect from area space to the same space as r, by adding the panel
			// origin.
			topBarRect.x += r.x;
			topBarRect.y += r.y;
			UnityEngine.GUILayout.EndHorizontal();

			DrawContent();
			
			UnityEngine.GUILayout.EndArea();
			
			// A right mouse press cancels any pending link request.
			if(UnityEngine.Event.current.button == 1 && UnityEngine.Event.current.type == EventType.MouseDown)
			{
				wantsLink = NodeLinkType.NONE;
			}
		}
		
		public virtual void DrawContent()
		{
			
		}
		
		public Vector2 GridSnap(int gridSize)
		{
			// The offset of 10000 keeps positive values in the division, so values that start
			// negative snap down instead of toward zero. For example, -15 with grid 10 gives (9985
			// / 10) * 10 - 10000 = -20. This holds for positions above -10000.
			long x = (long)positionX;
			long y = (long)positionY;
			x += 10000;
			y += 10000;
			
			// to put items in a grid easier, we want to snap the values to a grid value so we add 10000 to it
			// and divide and multiply by the grid size to snap
			x /= gridSize;
			y /= gridSize;
			
			x *= gridSize;
			y *= gridSize;
			
			return new Vector2(x-10000,y-10000);
			 
		}
		
		/// <summary>
		/// Copies identity, name, type, position and size only. Colours, link types and link state
		/// are not copied.
		/// </summary>
		public virtual void Copy(NodePanel src)
		{
			this.id = src.id;
			this.nodeName = src.nodeName;
			this.name = src.name;
			this.type = src.type;
			this.positionX = src.positionX;
			this.positionY = src.positionY;
			this.sizeX = src.sizeX;
			this.sizeY = src.sizeY;
		}
		
		protected virtual void SetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			int iVersion = info.GetInt32("NV");
			nodeName = info.GetString("NodeName");
			id = info.GetInt32("Id");
			type = (NodeType)info.GetInt32("Type");
			nodeLinkType = (NodeLinkType)info.GetInt32("LinkType");
			name = info.GetString("Name");
			positionX = info.GetSingle("PosX");
			positionY = info.GetSingle("PosY");
			sizeX = info.GetSingle("SizeX");
			sizeY = info.GetSingle("SizeY");
			
			// Link state and the delete flag are transient, so they are reset on load instead of
			// being read.
			wantsLink = NodeLinkType.NONE;
			deleteMe = false;
			
			if (iVersion >= 2)
			{
				baseColR = info.GetSingle("BCR");
				baseColG = info.GetSingle("BCG");
				baseColB = info.GetSingle("BCB");
				baseColA = info.GetSingle("BCA");
			}
		}
		
		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("NV", NODEPANEL_VERSION);			
			info.AddValue("NodeName", nodeName);
			info.AddValue("Id", id);
			info.AddValue("Type", (int)type);
			info.AddValue("LinkType", (int)nodeLinkType);
			info.AddValue("Name", name);
			info.AddValue("PosX", positionX);
			info.AddValue("PosY", positionY);
			info.AddValue("SizeX", sizeX);
			info.AddValue("SizeY", sizeY);

			info.AddValue("BCR", baseColR);
			info.AddValue("BCG", baseColG);
			info.AddValue("BCB", baseColB);
			info.AddValue("BCA", baseColA);
		}
	}
}
