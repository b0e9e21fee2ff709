// Stands in for the Facebook SDK: FB (init, login, feed, Graph API calls), FBResult and
// HttpMethod. Login signs in a stand-in user; feed and API calls print what they post.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;

namespace Facebook
{
	public class FBResult { }

	public enum HttpMethod { POST }
}

public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
	{
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		IsLoggedIn = true;
		Console.WriteLine("[facebook] logged in");
		callback(new FBResult());
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, Action<FBResult> callback)
	{
		Console.WriteLine("[facebook] feed: " + linkDescription);
		callback(new FBResult());
	}

	public static void API(string query, HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
	{
		Console.WriteLine("[facebook] API " + method + " " + query + " " + string.Join(" ", formData.Select(kv => kv.Key + "=" + kv.Value)));
		callback(new FBResult());
	}
}
