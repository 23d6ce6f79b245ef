using System;
using System.Collections.Generic;
using GameBackend;
using Seltalio.Common.Backend.Authentication;

namespace Seltalio.Common.Backend.Cloud
{
	/// <summary>
	/// The cloud save server of the signed-in player: lists, downloads and uploads items. An
	/// upload names the revision it replaces and is refused as a conflict when the server has
	/// another.
	/// </summary>
	public class CloudServer
	{
		private const string ERROR_CATEGORY = "Cloud";

		internal enum UploadOutcome
		{
			Uploaded,
			Conflict,
			Failed
		}

		private readonly SeltalioAuth _auth;

		public CloudServer(Uri serverUri, SeltalioAuth auth)
		{
			_auth = auth;
		}

		/// <summary>
		/// Set by Cloud; the in-process server answers at once.
		/// </summary>
		public float timeout { get; set; }

		internal bool List(out List<CloudSaveEntry> items, out Error error)
		{
			items = new List<CloudSaveEntry>();
			string session;
			if (!_auth.TryGetSessionToken(out session, out error))
			{
				return false;
			}
			CloudSaveResult result = CloudSaveService.List(session, out items);
			if (result != CloudSaveResult.Ok)
			{
				error = ToError(result);
				return false;
			}
			return true;
		}

		internal UploadOutcome Upload(string name, byte[] data, int dataVersion, string baseRevision, out string newRevision, out Error error)
		{
			newRevision = null;
			string session;
			if (!_auth.TryGetSessionToken(out session, out error))
			{
				return UploadOutcome.Failed;
			}
			CloudSaveResult result = CloudSaveService.Put(session, name, data, dataVersion, baseRevision, out newRevision);
			switch (result)
			{
			case CloudSaveResult.Ok:
				return UploadOutcome.Uploaded;
			case CloudSaveResult.Conflict:
				return UploadOutcome.Conflict;
			default:
				error = ToError(result);
				return UploadOutcome.Failed;
			}
		}

		private static Error ToError(CloudSaveResult result)
		{
			switch (result)
			{
			case CloudSaveResult.Unauthorized:
				return new Error(ERROR_CATEGORY, 401, "The session was refused");
			case CloudSaveResult.NotFound:
				return new Error(ERROR_CATEGORY, 404, "No such item");
			case CloudSaveResult.Conflict:
				return new Error(ERROR_CATEGORY, 409, "The item was changed on the server");
			default:
				return new Error(ERROR_CATEGORY, 500, result.ToString());
			}
		}
	}
}
