/*
 * Keeps a dictionary of typed values keyed by the number keyToInt gives each key. Defaults are
 * copied at construction, so no default array is shared with the caller. Reads and writes convert
 * between the caller's type and the stored type when they differ. Each change sets isDirty and
 * runs that key's changed handlers. WriteTo and ReadFrom move the whole dictionary to and from a
 * binary stream, and ReadFrom starts from the defaults, which settle what may be loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Seltalio.data
{
	/// <summary>
	/// Typed values stored under keys, each key starting from a default given at construction.
	/// Keys are identified by the number keyToInt gives them, both in memory and in the saved
	/// form, so a value written under a key is always read back under that same key.
	/// Saved form: value count, then per value its key number, the name of its value type, the
	/// byte length of the value and the value itself. Values whose key has no default any more,
	/// or whose type is not the default's, are skipped on reading; keys missing from the saved
	/// form keep their defaults.
	/// </summary>
	public class DataStore<TKey>
	{
		/// <summary>
		/// The untyped face of a value: valueType and boxedValue let conversion, saving and loading
		/// work without knowing T.
		/// </summary>
		public abstract class BaseValue
		{
			protected BaseValue(TKey key)
			{
				this.key = key;
			}

			public TKey key { get; private set; }

			internal abstract Type valueType { get; }

			/// <summary>
			/// The setter casts, so a value of another type throws; SetValue converts first through
			/// TryConvert, and ReadFrom reads with the stored type.
			/// </summary>
			internal abstract object boxedValue { get; set; }

			/// <summary>
			/// Arrays are cloned, but only shallowly: a default's array is not shared, its elements
			/// are.
			/// </summary>
			internal abstract BaseValue Copy();
		}

		public class Value<T> : BaseValue
		{
			public T value;

			public Value(TKey key, T defaultValue) : base(key)
			{
				value = defaultValue;
			}

			internal override Type valueType
			{
				get { return typeof(T); }
			}

			internal override object boxedValue
			{
				get { return value; }
				set { this.value = (T)value; }
			}

			internal override BaseValue Copy()
			{
				return new Value<T>(key, (T)CopyOf(value));
			}
		}

		/// <summary>
		/// Two keys that keyToInt maps to the same number share one entry.
		/// </summary>
		private readonly Dictionary<int, BaseValue> _values = new Dictionary<int, BaseValue>();
		private readonly Dictionary<int, Action<TKey>> _changedHandlers = new Dictionary<int, Action<TKey>>();
		private readonly Func<TKey, int> _keyToInt;

		public DataStore(BaseValue[] defaults, Func<TKey, int> keyToInt)
		{
			_keyToInt = keyToInt;
			if (defaults != null)
			{
				foreach (BaseValue def in defaults)
				{
					// A later default with the same number replaces an earlier one.
					_values[_keyToInt(def.key)] = def.Copy();
				}
			}
		}

		/// <summary>
		/// Set by every change; only ClearDirty clears it, and WriteTo leaves it as it is.
		/// </summary>
		public bool isDirty { get; private set; }

		public void ClearDirty()
		{
			isDirty = false;
		}

		public T GetValue<T>(TKey key)
		{
			BaseValue stored;
			if (!_values.TryGetValue(_keyToInt(key), out stored))
			{
				// An unknown key yields default(T) and adds no entry.
				return default(T);
			}
			Value<T> typed = stored as Value<T>;
			if (typed != null)
			{
				return typed.value;
			}
			// A stored value of another type is converted, and an unconvertible one throws.
			// Example: a stored float 2.5 read as int gives 2, because Convert rounds halves to
			// even.
			return (T)ConvertTo(stored.boxedValue, typeof(T));
		}

		/// <summary>
		/// A value of another type than the stored one is converted to the stored type (an int
		/// written to a float key stays a float); one that cannot be converted replaces the entry.
		/// Changed handlers run only when the value actually changes.
		/// </summary>
		public void SetValue<T>(TKey key, T value)
		{
			int id = _keyToInt(key);
			BaseValue stored;
			if (!_values.TryGetValue(id, out stored))
			{
				// An unknown key gets an entry of the caller's type; WriteTo saves it, but
				// ReadFrom skips it because no default exists for it.
				_values[id] = new Value<T>(key, value);
				MarkChanged(key, id);
				return;
			}

			Value<T> typed = stored as Value<T>;
			if (typed != null)
			{
				// An equal value marks nothing dirty and runs no handler.
				if (EqualityComparer<T>.Default.Equals(typed.value, value))
				{
					return;
				}
				typed.value = value;
				MarkChanged(key, id);
				return;
			}

			object converted;
			// Example: writing the int 3 to a float key stores 3f, and nothing happens when 3f is
			// already stored.
			if (TryConvert(value, stored.valueType, out converted))
			{
				if (Equals(stored.boxedValue, converted))
				{
					return;
				}
				stored.boxedValue = converted;
			}
			else
			{
				// The entry now has the caller's type, so later reads of the old type go through
				// ConvertTo.
				_values[id] = new Value<T>(key, value);
			}
			MarkChanged(key, id);
		}

		public T GetArrayValue<T>(TKey key, int index)
		{
			T[] array = GetValue<T[]>(key);
			// A null array or an index outside it gives default(T) and never throws.
			if (array == null || index < 0 || index >= array.Length)
			{
				return default(T);
			}
			return array[index];
		}

		/// <summary>
		/// Sets one element of an array value; the array grows when the index lies past its end.
		/// </summary>
		public void SetArrayValue<T>(TKey key, int index, T value)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			int id = _keyToInt(key);
			BaseValue stored;
			Value<T[]> typed = null;
			if (_values.TryGetValue(id, out stored))
			{
				typed = stored as Value<T[]>;
			}
			if (typed == null)
			{
				// An entry of another type is converted through GetValue, which throws when it
				// cannot be. Example: an int[] {1, 2} set through a float element becomes float[]
				// {1f, 2f}.
				typed = new Value<T[]>(key, GetValue<T[]>(key) ?? new T[0]);
				_values[id] = typed;
			}
			if (typed.value == null)
			{
				typed.value = new T[0];
			}
			// Example: with length 2 and index 4, the array grows to 5, elements 2 and 3 hold
			// default(T), and the change is reported even when value is itself the default.
			if (index >= typed.value.Length)
			{
				T[] grown = typed.value;
				Array.Resize(ref grown, index + 1);
				typed.value = grown;
			}
			else if (EqualityComparer<T>.Default.Equals(typed.value[index], value))
			{
				return;
			}
			// The array changes in place, so an array obtained earlier from GetValue of the same
			// type sees the new element.
			typed.value[index] = value;
			MarkChanged(key, id);
		}

		public void AddChangedHandler(TKey key, Action<TKey> handler)
		{
			int id = _keyToInt(key);
			Action<TKey> current;
			_changedHandlers.TryGetValue(id, out current);
			// Combining with null is allowed, and a handler added twice runs twice.
			_changedHandlers[id] = current + handler;
		}

		public void RemoveChangedHandler(TKey key, Action<TKey> handler)
		{
			int id = _keyToInt(key);
			Action<TKey> current;
			if (_changedHandlers.TryGetValue(id, out current))
			{
				// Delegate subtraction takes out the last matching occurrence; when nothing is
				// left, the key's entry is removed.
				current -= handler;
				if (current == null)
				{
					_changedHandlers.Remove(id);
				}
				else
				{
					_changedHandlers[id] = current;
				}
			}
		}

		private void MarkChanged(TKey key, int id)
		{
			// Dirty is set before the handlers run, so handlers already see it.
			isDirty = true;
			Action<TKey> handler;
			if (_changedHandlers.TryGetValue(id, out handler) && handler != null)
			{
				handler(key);
			}
		}

		public void WriteTo(Stream stream)
		{
			// The true argument leaves the caller's stream open after writing.
			var writer = new BinaryWriter(stream, Encoding.UTF8, true);
			writer.Write(_values.Count);
			foreach (KeyValuePair<int, BaseValue> pair in _values)
			{
				// Each value is encoded into its own buffer first, so its byte length can precede
				// it and ReadFrom can skip values it cannot use.
				using (var ms = new MemoryStream())
				{
					var valueWriter = new BinaryWriter(ms, Encoding.UTF8, true);
					WriteObject(valueWriter, pair.Value.valueType, pair.Value.boxedValue);
					valueWriter.Flush();

					writer.Write(pair.Key);
					writer.Write(pair.Value.valueType.FullName);
					writer.Write((int)ms.Length);
					writer.Write(ms.ToArray());
				}
			}
			writer.Flush();
		}

		/// <summary>
		/// A stream with nothing left to read gives a store holding only the defaults.
		/// </summary>
		public static DataStore<TKey> ReadFrom(Stream stream, BaseValue[] defaults, Func<TKey, int> keyToInt)
		{
			var store = new DataStore<TKey>(defaults, keyToInt);
			// Only seekable streams are tested for emptiness; an empty stream that cannot seek
			// throws EndOfStreamException at the count.
			if (stream.CanSeek && stream.Position >= stream.Length)
			{
				return store;
			}

			var reader = new BinaryReader(stream, Encoding.UTF8, true);
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int id = reader.ReadInt32();
				string typeName = reader.ReadString();
				int length = reader.ReadInt32();
				// The bytes are read even for values that get skipped, so the stream stays aligned
				// on the next value.
				byte[] bytes = reader.ReadBytes(length);

				BaseValue stored;
				if (!store._values.TryGetValue(id, out stored))
				{
					continue;
				}
				// Example: an int saved under a key whose default is now a float is skipped, and
				// the key keeps its float default.
				if (stored.valueType.FullName != typeName)
				{
					continue;
				}
				try
				{
					using (var ms = new MemoryStream(bytes))
					{
						stored.boxedValue = ReadObject(new BinaryReader(ms), stored.valueType);
					}
				}
				catch (Exception e)
				{
					// A value that cannot be decoded keeps its default; any other exception
					// escapes. Reading outside the value's own bytes is not covered here.
					if (e is EndOfStreamException || e is IOException || e is InvalidDataException || e is NotSupportedException)
					{
						continue;
					}
					throw;
				}
			}
			return store;
		}

		#region value encoding

		private static object CopyOf(object value)
		{
			Array array = value as Array;
			return array != null ? array.Clone() : value;
		}

		private static bool TryConvert(object value, Type target, out object converted)
		{
			try
			{
				converted = ConvertTo(value, target);
				return true;
			}
			catch (Exception e)
			{
				if (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
				{
					converted = null;
					return false;
				}
				throw;
			}
		}

		private static object ConvertTo(object value, Type target)
		{
			// Null is refused for value types, which SetValue treats as not convertible.
			if (value == null)
			{
				if (target.IsValueType)
				{
					throw new InvalidCastException("null cannot become " + target.Name);
				}
				return null;
			}
			if (target.IsInstanceOfType(value))
			{
				return CopyOf(value);
			}
			if (target.IsEnum)
			{
				// Numbers and enums become enums through a 64-bit integer, and enums become
				// numbers the same way.
				return Enum.ToObject(target, Convert.ToInt64(value));
			}
			if (value.GetType().IsEnum)
			{
				return Convert.ChangeType(Convert.ToInt64(value), target);
			}
			if (target.IsArray && value is Array)
			{
				Array source = (Array)value;
				Type element = target.GetElementType();
				Array result = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					result.SetValue(ConvertTo(source.GetValue(i), element), i);
				}
				return result;
			}
			// Anything else goes through Convert.ChangeType: "12" becomes 12 as an int, while "a"
			// throws FormatException.
			return Convert.ChangeType(value, target);
		}

		private static void WriteObject(BinaryWriter writer, Type type, object value)
		{
			if (type.IsEnum)
			{
				// Every enum takes 8 bytes, whatever its underlying type.
				writer.Write(Convert.ToInt64(value));
			}
			else if (type == typeof(int))
			{
				writer.Write((int)value);
			}
			else if (type == typeof(float))
			{
				writer.Write((float)value);
			}
			else if (type == typeof(bool))
			{
				writer.Write((bool)value);
			}
			else if (type == typeof(string))
			{
				// The flag tells a null string from an empty one, which the string itself could
				// not.
				writer.Write(value != null);
				writer.Write((string)value ?? string.Empty);
			}
			else if (type == typeof(DateTime))
			{
				// ToBinary keeps the DateTimeKind, which FromBinary restores.
				writer.Write(((DateTime)value).ToBinary());
			}
			else if (type.IsArray)
			{
				Array array = (Array)value;
				// A length of -1 marks a null array, which ReadObject turns back into null.
				writer.Write(array == null ? -1 : array.Length);
				if (array != null)
				{
					Type element = type.GetElementType();
					for (int i = 0; i < array.Length; i++)
					{
						WriteObject(writer, element, array.GetValue(i));
					}
				}
			}
			else
			{
				// Only the types above can be saved; WriteTo stops at the first value of any other
				// type.
				throw new NotSupportedException("A data store cannot save values of type " + type.FullName);
			}
		}

		private static object ReadObject(BinaryReader reader, Type type)
		{
			if (type.IsEnum)
			{
				return Enum.ToObject(type, reader.ReadInt64());
			}
			if (type == typeof(int))
			{
				return reader.ReadInt32();
			}
			if (type == typeof(float))
			{
				return reader.ReadSingle();
			}
			if (type == typeof(bool))
			{
				return reader.ReadBoolean();
			}
			if (type == typeof(string))
			{
				bool present = reader.ReadBoolean();
				string text = reader.ReadString();
				return present ? text : null;
			}
			if (type == typeof(DateTime))
			{
				return DateTime.FromBinary(reader.ReadInt64());
			}
			if (type.IsArray)
			{
				int length = reader.ReadInt32();
				if (length < 0)
				{
					return null;
				}
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, length);
				for (int i = 0; i < length; i++)
				{
					array.SetValue(ReadObject(reader, element), i);
				}
				return array;
			}
			throw new NotSupportedException("A data store cannot load values of type " + type.FullName);
		}

		#endregion
	}
}
