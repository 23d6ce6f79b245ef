using System.Collections.Generic;
using System.Linq;

namespace Seltalio.Common
{
	/// <summary>
	/// First-in first-out queue whose waiting items can also be read by position (0 is the next
	/// to be dequeued).
	/// </summary>
	public class KQueue<T> : Queue<T>
	{
		public T this[int index]
		{
			get { return this.ElementAt(index); }
		}
	}
}
