using System;

namespace Seltalio.Common.Facebook
{
	public interface IFacebookProfile
	{
		string userID { get; }

		string firstName { get; }

		string middleName { get; }

		string lastName { get; }

		string name { get; }

		Uri linkUrl { get; }
	}
}
