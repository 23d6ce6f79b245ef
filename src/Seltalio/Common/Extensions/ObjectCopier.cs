using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Seltalio.Common.Extensions
{
	public static class ObjectCopier
	{
		/// <summary>
		/// A deep copy made by serializing the object graph (BinaryFormatter), so the type and
		/// everything it holds must be [Serializable]; [NonSerialized] fields such as event handlers
		/// start empty in the copy. A null source gives the default value.
		/// </summary>
		public static T Clone<T>(T source)
		{
			if (ReferenceEquals(source, null))
			{
				return default(T);
			}
			var formatter = new BinaryFormatter();
			using (var stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
