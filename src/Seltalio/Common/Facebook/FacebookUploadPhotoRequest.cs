using UnityEngine;

namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// Uploads a photo to graphPath: image when set (sent as PNG), else the file at imageFile.
	/// </summary>
	public class FacebookUploadPhotoRequest<T> : FacebookAsyncRequest
	{
		public string graphPath = "me/photos";

		public Texture2D image;

		public string imageFile;

		public string caption;

		public T result { get; set; }

		public FacebookGraphError error { get; set; }
	}
}
