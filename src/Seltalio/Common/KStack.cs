using System.Collections.Generic;

namespace Seltalio.Common
{
	/// <summary>
	/// Last-in first-out stack.
	/// </summary>
	public class KStack<T> : Stack<T>
	{
	}
}
