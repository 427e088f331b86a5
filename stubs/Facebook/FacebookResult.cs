// Stand-in for the Facebook SDK's result classes: one result type answering the result interfaces
// the FB stand-in hands back (graph, login, app request, pay): raw JSON text, error, cancelled flag.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	internal class FacebookResult : IGraphResult, ILoginResult, IAppRequestResult, IPayResult
	{
		internal FacebookResult(string raw, Texture2D texture = null)
		{
			RawResult = raw;
			Texture = texture;
			JSON json = new JSON(raw);
			ResultDictionary = json.fields;
			object data;
			if(json.fields.TryGetValue("data", out data) && data is IList<object> list)
			{
				ResultList = list;
			}
			AccessToken = AccessToken.CurrentAccessToken;
		}

		internal static FacebookResult MakeCancelled()
		{
			return new FacebookResult("{\"cancelled\":true}") { Cancelled = true };
		}

		internal static FacebookResult MakeError(string error)
		{
			return new FacebookResult("") { Error = error };
		}

		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		public bool Cancelled { get; private set; }
		public IList<object> ResultList { get; private set; }
		public Texture2D Texture { get; private set; }
		public AccessToken AccessToken { get; private set; }
		public string RequestID { get { return null; } }
		public IEnumerable<string> To { get { return null; } }
	}
}
