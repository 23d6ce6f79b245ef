namespace Seltalio.WP8.Facebook
{
	/// <summary>
	/// The signed-in player's profile from the Windows Phone Facebook plug-in; linkUrl is the
	/// profile page's address.
	/// </summary>
	public interface IProfile
	{
		string userID { get; }

		string firstName { get; }

		string middleName { get; }

		string lastName { get; }

		string name { get; }

		string linkUrl { get; }
	}
}
