using System;
using System.Collections.Generic;

namespace Seltalio.Common
{
	/// <summary>
	/// First-in first-out queue whose waiting items can also be read by position (0 is the next
	/// to be dequeued).
	/// </summary>
	public class KQueue<T>
	{
		private readonly List<T> _items = new List<T>();

		public int Count
		{
			get { return _items.Count; }
		}

		public T this[int index]
		{
			get { return _items[index]; }
		}

		public void Enqueue(T item)
		{
			_items.Add(item);
		}

		/// <summary>
		/// Throws InvalidOperationException on an empty queue.
		/// </summary>
		public T Dequeue()
		{
			T item = Peek();
			_items.RemoveAt(0);
			return item;
		}

		public T Peek()
		{
			if (_items.Count == 0)
			{
				throw new InvalidOperationException("The queue is empty");
			}
			return _items[0];
		}

		public void Clear()
		{
			_items.Clear();
		}
	}
}
