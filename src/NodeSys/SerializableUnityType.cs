/*
 * Holds an unserialized Unity object reference together with its name and asset path, which are
 * serialized. Setting item copies the object's name, and setting it to null clears all three.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;


namespace NodeSys
{
	[Serializable]
	public class SerializableUnityType<T> where T : UnityEngine.Object
	{
		[NonSerialized] //los the reference
		private T _item;

		public string itemName = string.Empty; //fallback just animation clip name
		public string assetPath = string.Empty;
		
		public T item {get { return _item; } set { if(value != null) { _item = value; itemName = value.name; }else { _item = null; itemName = string.Empty; assetPath = string.Empty; }}}

		/// <summary>
		/// Writes both strings into info under their keys; GetObjectData reads them back.
		/// </summary>
		public void SetObjectData(SerializationInfo info)
		{
			info.AddValue("AssetPath", assetPath);
			info.AddValue("AnimationName", itemName);
		}

		public void GetObjectData(SerializationInfo info)
		{
			assetPath = info.GetString("AssetPath");
			itemName = info.GetString("AnimationName");
		}
}
}
