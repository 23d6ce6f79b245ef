using System;
using System.Collections.Generic;

namespace Seltalio.Common
{
	/// <summary>
	/// Last-in first-out stack.
	/// </summary>
	public class KStack<T>
	{
		private readonly List<T> _items = new List<T>();

		public int Count
		{
			get { return _items.Count; }
		}

		public void Push(T item)
		{
			_items.Add(item);
		}

		/// <summary>
		/// Throws InvalidOperationException on an empty stack.
		/// </summary>
		public T Pop()
		{
			T item = Peek();
			_items.RemoveAt(_items.Count - 1);
			return item;
		}

		public T Peek()
		{
			if (_items.Count == 0)
			{
				throw new InvalidOperationException("The stack is empty");
			}
			return _items[_items.Count - 1];
		}

		public void Clear()
		{
			_items.Clear();
		}
	}
}
