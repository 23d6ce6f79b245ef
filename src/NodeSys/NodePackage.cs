/*
 * Stores a node graph in an asset as a byte array, along with view state such as the screen
 * offset, the zoom and four positions. WriteNodes serializes a node list with BinaryFormatter, and
 * ReadNodes turns the bytes back into a list.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;

namespace NodeSys
{
	public class NodePackage : ScriptableObject
	{
		public NodePackage()
		{
		}

		[HideInInspector]
		public byte[] nodes;

		[HideInInspector]
		public Vector2 screenOffset;

		[HideInInspector]
		public float zoomValue;

		[HideInInspector]
		public Vector3 myPos1;
		
		[HideInInspector]
		public Vector3 myPos2;
		
		[HideInInspector]
		public Vector3 myPos3;
		
		[HideInInspector]
		public Vector3 myPos4;

		[HideInInspector]
		public bool zoomOut;

		[HideInInspector]
		public DateTime editTime;

		[HideInInspector]
		public UniTypeDict values = new UniTypeDict();
		
		public void WriteNodes(List<NodePanel> nodes)
		{
			IFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, nodes);
			// GetBuffer returns the stream's whole internal buffer, which can run past the bytes
			// actually written.
			this.nodes = stream.GetBuffer();
		}

		public List<NodePanel> ReadNodes()
		{
			IFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream(nodes);
			// The as cast yields null if the stored graph is not a List<NodePanel>.
			return formatter.Deserialize(stream) as List<NodePanel>;
		}
	}
}
