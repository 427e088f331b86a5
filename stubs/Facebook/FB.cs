// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): a sign-in service. Init calls back
// at once, no one logged in; a login logs in one local user with a token made here; API answers
// the few Graph paths the game calls from that user (profile, permissions, picture, the app's
// scores: that user's entry once its score was posted, posts succeed); AppRequest and Canvas.Pay
// answer cancelled. The result interfaces are the SDK's, in src/Facebook/Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public sealed class FB
	{
		private const string LocalUserId = "100000000000001";
		private const string LocalUserName = "Local Player";

		private static readonly HashSet<string> granted = new HashSet<string>();
		private static int? score;   // the score posted for the local user, none until then

		public static string AppId { get; } = "0";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			LogOut();   // a start of the game: no one is logged in yet, no score posted
			score = null;
			if(onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			granted.Add("public_profile");
			granted.UnionWith(permissions);
			if(AccessToken.CurrentAccessToken == null)
			{
				AccessToken.CurrentAccessToken = new AccessToken("standin-" + Guid.NewGuid().ToString("N"), LocalUserId);
			}

			JSON raw = new JSON();
			raw.fields.Add("access_token", AccessToken.CurrentAccessToken.TokenString);
			raw.fields.Add("user_id", LocalUserId);
			raw.fields.Add("granted_permissions", string.Join(",", granted));
			callback(new FacebookResult(raw.serialized));
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			granted.Clear();
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			FacebookResult result = Graph(query, method, formData);
			if(callback != null)
			{
				callback(result);
			}
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach(string field in System.Text.Encoding.UTF8.GetString(formData.data).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = field.Split('=', 2);
				fields[Uri.UnescapeDataString(pair[0])] = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "";
			}
			API(query, method, callback, fields);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
			IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
			FacebookDelegate<IAppRequestResult> callback = null)
		{
			if(callback != null)
			{
				callback(FacebookResult.MakeCancelled());
			}
		}

		public sealed class Canvas
		{
			public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
				int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
				FacebookDelegate<IPayResult> callback = null)
			{
				if(callback != null)
				{
					callback(FacebookResult.MakeCancelled());
				}
			}
		}

		// The Graph answers: "me?fields=..", "me/permissions/<name>", "<id>/picture?redirect=..",
		// "<id>/scores" (GET: the logged-in user's entry, once its score was posted; POST: keeps the
		// score), other posts: a new id.
		private static FacebookResult Graph(string query, HttpMethod method, IDictionary<string, string> formData)
		{
			string[] parts = query.TrimStart('/').Split(new[] { '?' }, 2);
			string[] path = parts[0].Split('/');
			string args = parts.Length > 1 ? parts[1] : "";
			bool mine = path[0] == "me" || path[0] == LocalUserId;
			JSON answer = new JSON();

			if(path.Length > 1 && path[1] == "picture")
			{
				if(args.Contains("redirect=false"))
				{
					JSON data = new JSON();
					data.fields.Add("url", "");
					data.fields.Add("is_silhouette", true);
					answer.fields.Add("data", data);
					return new FacebookResult(answer.serialized);
				}
				return new FacebookResult("", new Texture2D(50, 50));
			}
			if(mine && !IsLoggedIn)
			{
				return FacebookResult.MakeError("An active access token must be used to query information about the current user.");
			}
			if(path.Length == 1 && mine)
			{
				answer.fields.Add("id", LocalUserId);
				answer.fields.Add("name", LocalUserName);
			}
			else if(path.Length > 2 && path[1] == "permissions")
			{
				List<object> list = new List<object>();
				if(granted.Contains(path[2]))
				{
					JSON item = new JSON();
					item.fields.Add("permission", path[2]);
					item.fields.Add("status", "granted");
					list.Add(item);
				}
				answer.fields.Add("data", list);
			}
			else if(path.Length > 1 && path[1] == "scores" && method == HttpMethod.GET)
			{
				List<object> list = new List<object>();
				if(IsLoggedIn && score != null)
				{
					JSON user = new JSON();
					user.fields.Add("id", LocalUserId);
					user.fields.Add("name", LocalUserName);
					JSON entry = new JSON();
					entry.fields.Add("score", score.Value);
					entry.fields.Add("user", user);
					list.Add(entry);
				}
				answer.fields.Add("data", list);
			}
			else if(mine && path.Length > 1 && path[1] == "scores" && formData != null && formData.ContainsKey("score"))
			{
				score = int.Parse(formData["score"]);
				answer.fields.Add("success", true);
			}
			else if(method == HttpMethod.POST && path[path.Length - 1].Contains(":"))
			{
				answer.fields.Add("id", Guid.NewGuid().ToString("N"));
			}
			else if(method == HttpMethod.POST)
			{
				answer.fields.Add("success", true);
			}
			else
			{
				return FacebookResult.MakeError("Unsupported get request.");
			}
			return new FacebookResult(answer.serialized);
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }

		internal AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}
	}

	public interface IPayResult : IResult
	{
	}

	internal interface IFacebookCallbackHandler
	{
	}
}

namespace Facebook.MiniJSON
{
	// The game only imports this namespace.
	internal static class Json
	{
	}
}
