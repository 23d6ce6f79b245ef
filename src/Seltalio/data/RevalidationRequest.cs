using System;

namespace Seltalio.data
{
	/// <summary>
	/// A purchase whose receipt could not be validated yet; the profile keeps these in its IAP
	/// chunk (BinaryFormatter) until the store validates them.
	/// </summary>
	[Serializable]
	public class RevalidationRequest
	{
		public string productId;
		public string receipt;
	}
}
