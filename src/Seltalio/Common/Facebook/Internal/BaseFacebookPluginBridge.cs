/*
 * Connects a native Facebook plugin to C# by matching each request to an integer cookie. A request
 * coroutine checks a CookiePackage into Depository and passes the returned cookie to a native
 * method delegate. If that call returns true, the coroutine waits on the package. The native JSON
 * reply arrives through an On... callback, whose cookie checks the package out and fills it, and
 * that ends the wait. The coroutine then converts the raw JSON into the request's typed result and
 * error, sets isDone and calls onComplete; profile and token changes arrive as JSON and are raised
 * as events.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using Seltalio.Common.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Seltalio.Common.Facebook.Internal
{
	internal abstract class BaseFacebookPluginBridge : MonoBehaviour, IDisposable
	{
		#region Internal classes, enums and delegates

		/// <summary>
		/// Shape of a native reply: the cookie handed to the native call plus a raw result and
		/// error. Typed as object, Json.NET gives JSON objects back as JObject and plain strings as
		/// string, which is what the coroutines test for.
		/// </summary>
		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		protected class CookiePayload
		{
			public int cookie { get; set; }

			public object result { get; set; }

			public object error { get; set; }
		}

		/// <summary>
		/// Mailbox shared by a waiting coroutine and ProcessCookiePayload; received is set after
		/// result and error, and it is what WaitForResult polls.
		/// </summary>
		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		protected class CookiePackage
		{
			public bool received { get; set; }

			public object result { get; set; }

			public object error { get; set; }
		}

		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		protected class AccessToken : IFacebookAccessToken
		{
			public string appID { get; set; }
			
			public string userID { get; set; }
				
			public string tokenString { get; set; }
			
			public DateTime expirationDate { get; set; }
			
			public DateTime refreshDate { get; set; }
			
			public string[] permissions { get; set; }
			
			public string[] declinedPermissions { get; set; }
		}

		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		protected class Profile : IFacebookProfile
		{
			public string userID { get; set; }
			
			public string firstName { get; set; }
			
			public string middleName { get; set; }
			
			public string lastName { get; set; }

			public string name { get; set; }
			
			public Uri linkUrl { get; set; }
		}

		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		protected class LoginResult : IFacebookLoginResult
		{
			/// <summary>
			/// The JSON key token binds to the concrete AccessToken because Json.NET cannot create
			/// an interface type; token below exposes it as the interface and is ignored by the
			/// serializer.
			/// </summary>
			[JsonProperty("token")]
			public AccessToken realToken { get; set; }
			
			[JsonIgnore]
			public IFacebookAccessToken token { get { return realToken; } }

			public bool isCancelled { get; set; }

			public string[] declinedPermissions { get; set; }

			public string[] grantedPermissions { get; set; }
		}

		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		protected class ProfileChangedNotification
		{
			public Profile oldProfile { get; set; }

			public Profile newProfile { get; set; }
		}

		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		protected class AccessTokenChangedNotification
		{
			public bool didChangeUserId { get; set; }
			
			public AccessToken oldAccessToken { get; set; }
			
			public AccessToken newAccessToken { get; set; }
		}

		/// <summary>
		/// Native entry points supplied by a platform subclass; each takes the cookie, and a false
		/// return is treated by the coroutines as a cancel.
		/// </summary>
		protected delegate bool LogInMethod(string permissions, int loginBehaviour, bool withPublishPermissions, int defaultAudience, int cookie);

		protected delegate bool GraphRequestMethod(string graphPath, string paramsJSON, int cookie);
		
		protected delegate bool UploadPhotoRequestWithFileMethod(string file, string graphPath, string caption, int cookie);

		protected delegate bool UploadPhotoRequestWithImageDataMethod(byte[] imageData, string graphPath, string caption, int cookie);
		
		#endregion

		#region Events and event triggers

		public event FacebookAccessTokenChangedHandler accessTokenChanged;

		public event FacebookProfileChangedHandler profileChanged;
		#endregion

		#region Public methods and properties

		public bool isLoggingIn { get; protected set; }

		#endregion

		#region Private methods and properties

		protected BaseFacebookPluginBridge() {}

		/// <summary>
		/// Routes a native reply to its waiting coroutine by cookie; when CheckOut returns null the
		/// reply is dropped.
		/// </summary>
		protected void ProcessCookiePayload(string json)
		{
			CookiePayload payload = JsonConvert.DeserializeObject<CookiePayload>(json);
			var package = (CookiePackage)Depository.CheckOut(payload.cookie);
			if (package != null)
			{
				package.result = payload.result;
				package.error = payload.error;
				package.received = true;
			}
		}

		[UsedImplicitly]
		protected void OnFacebookLoginComplete(string json)
		{
			ProcessCookiePayload(json);
		}

		[UsedImplicitly]
		protected void OnFacebookGraphRequestComplete(string json)
		{
			ProcessCookiePayload(json);
		}

		/// <summary>
		/// Copying the event to a local keeps a handler removed between the check and the call from
		/// leaving a null delegate; the JSON is parsed only when someone is listening.
		/// </summary>
		[UsedImplicitly]
		protected void OnFacebookProfileChanged(string json)
		{
			var handlers = profileChanged;
			if (handlers != null)
			{
				var result = JsonConvert.DeserializeObject<ProfileChangedNotification>(json);
				handlers(result.oldProfile, result.newProfile);
			}
		}
		
		[UsedImplicitly]
		protected void OnFacebookAccessTokenChanged(string json)
		{
			var handlers = accessTokenChanged;
			if (handlers != null)
			{
				var result = JsonConvert.DeserializeObject<AccessTokenChangedNotification>(json);
				handlers(result.didChangeUserId, result.oldAccessToken, result.newAccessToken);
			}
		}

		/// <summary>
		/// Builds a wait from request.timeout in unscaled seconds, paused while the application
		/// lacks focus, that goes on only while no reply has been received and the request isn't
		/// canceled; afterwards the wait's didTimeout is copied to the request.
		/// </summary>
		protected Coroutine WaitForResult(FacebookAsyncRequest request, CookiePackage package)
		{
			return Wait.For(request.timeout).
			        UnscaledSeconds().
			        PauseWhile(() => !ApplicationState.hasFocus).
			        While(() => !package.received && !request.isCanceled).
				    ThenInvoke(wait => { request.didTimeout = wait.didTimeout; }).
			        StartCoroutineOn(this);
		}

		/// <summary>
		/// One login runs at a time: a later call yields frame by frame until isLoggingIn clears.
		/// Permissions are joined with commas, so ["email", "public_profile"] becomes
		/// "email,public_profile"; publish-permission requests pass true and their default
		/// audience, others false and 0.
		/// </summary>
		protected IEnumerator LogInCoroutine(LogInMethod loginMethod, FacebookLoginRequest request, Action<FacebookLoginRequest> onComplete)
		{
			while (isLoggingIn)
			{
				yield return null;
			}

			isLoggingIn = true;

			var package = new CookiePackage();
			int cookie = Depository.CheckIn(package, this);

			bool withPublishPermissions = false;
			int defaultAudience = 0;
			var publishLogInRequest = request as FacebookLoginWithPublishPermissionsRequest;
			if (publishLogInRequest != null)
			{
				withPublishPermissions = true;
				defaultAudience = publishLogInRequest.defaultAudience;
			}

			if (loginMethod(string.Join(",", request.permissions), (int)request.loginBehaviour, withPublishPermissions, defaultAudience, cookie))
			{
				yield return WaitForResult(request, package);

				// A login result arrives as a JSON object but its error as a plain string, unlike
				// graph requests, whose errors are objects.
				var resultJson = package.result as JObject;
				if (resultJson != null)
				{
					request.result = resultJson.ToObject<LoginResult>();
				}

				request.error = package.error as string;
			}
			else
			{
				request.isCanceled = true;
			}

			// Checking the cookie out here covers canceled requests, including a refused native
			// call, for which ProcessCookiePayload may never run.
			if (request.isCanceled)
			{
				Depository.CheckOut(cookie);
			}

			request.isDone = true;
			isLoggingIn = false;

			if (onComplete != null)
			{
				onComplete(request);
			}
		}

		/// <summary>
		/// Parameters go to the native side as a JSON string, or null when there are none; the
		/// result becomes T and the error FacebookGraphError, each only when it came back as a JSON
		/// object.
		/// </summary>
		protected IEnumerator GraphRequestCoroutine<T>(GraphRequestMethod graphRequestMethod, FacebookGraphRequest<T> request, Action<FacebookGraphRequest<T>> onComplete)
		{
			var package = new CookiePackage();
			int cookie = Depository.CheckIn(package, this);

			string paramsJSON = (request.parameters == null) ? null : JsonConvert.SerializeObject(request.parameters);

			bool success = graphRequestMethod(request.graphPath, paramsJSON, cookie);

			if (success)
			{
				yield return WaitForResult(request, package);

				var resultJson = package.result as JObject;
				if (resultJson != null)
				{
					request.result = resultJson.ToObject<T>();
				}

				var errorJson = package.error as JObject;
				if (errorJson != null)
				{
					request.error = errorJson.ToObject<FacebookGraphError>();
				}
			}
			else
			{
				request.isCanceled = true;
			}

			if (request.isCanceled)
			{
				Depository.CheckOut(cookie);
			}

			request.isDone = true;

			if (onComplete != null)
			{
				onComplete(request);
			}
		}
		
		protected IEnumerator UploadPhotoRequestCoroutine<T>(UploadPhotoRequestWithImageDataMethod uploadPhotoRequestWithImageDataMethod,
		                                                     UploadPhotoRequestWithFileMethod uploadPhotoRequestWithFileMethod, 
		                                                     FacebookUploadPhotoRequest<T> request, 
		                                                     Action<FacebookUploadPhotoRequest<T>> onComplete)
		{
			var package = new CookiePackage();
			int cookie = Depository.CheckIn(package, this);

			bool success;
			
			// Unity's object truth test is false for a null or destroyed texture, so an image in
			// memory takes precedence over imageFile and is sent as PNG bytes.
			if (request.image)
			{
				success = uploadPhotoRequestWithImageDataMethod(request.image.EncodeToPNG(), request.graphPath, request.caption, cookie);	
			}
			else
			{
				success = uploadPhotoRequestWithFileMethod(request.imageFile, request.graphPath, request.caption, cookie);
			}

			if (success)
			{
				yield return WaitForResult(request, package);

				var resultJson = package.result as JObject;
				if (resultJson != null)
				{
					request.result = resultJson.ToObject<T>();
				}

				var errorJson = package.error as JObject;
				if (errorJson != null)
				{
					request.error = errorJson.ToObject<FacebookGraphError>();
				}
			}
			else
			{
				request.isCanceled = true;
			}

			if (request.isCanceled)
			{
				Depository.CheckOut(cookie);
			}

			request.isDone = true;

			if (onComplete != null)
			{
				onComplete(request);
			}
		}

		/// <summary>
		/// Destroying the GameObject also ends coroutines started on this component; the check
		/// skips an object Unity has already destroyed.
		/// </summary>
		public void Dispose()
		{
			if (this.gameObject)
			{
				Destroy(this.gameObject);
			}
		}

		#endregion
	}
}
