// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): login as the graph's "me", the
// graph paths the game reads and writes, app requests and canvas payments. The graph is read from
// the JSON file named by FB_DATA (default stubs/facebook.json) and then kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { GET, POST, DELETE }

	public class FBResult
	{
		public string Text;
		public string Error;
	}
}

public static class FB
{
	static Dictionary<string, object> graph;
	static int nextRequestId = 5000;
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	/// <summary>The graph's JSON file; pictures named in it are files beside it.</summary>
	static Dictionary<string, object> Graph {
		get {
			if (graph == null)
			{
				string path = Path.GetFullPath(Environment.GetEnvironmentVariable("FB_DATA") ?? "stubs/facebook.json");
				graph = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(path));
				foreach (var user in new[] { Me }.Concat(List("friends")))
					user["picture"] = new Uri(Path.Combine(Path.GetDirectoryName(path), (string)user["picture"])).AbsoluteUri;
			}
			return graph;
		}
	}

	static Dictionary<string, object> Me { get { return (Dictionary<string, object>)Graph["me"]; } }
	static List<Dictionary<string, object>> List(string key) { return ((List<object>)Graph[key]).Cast<Dictionary<string, object>>().ToList(); }

	/// <summary>Forgets the login and reloads the graph on next use.</summary>
	public static void Reset()
	{
		graph = null;
		IsLoggedIn = false;
		UserId = AccessToken = null;
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UserId = (string)Me["id"];
		AccessToken = "token-" + UserId;
		callback(new FBResult { Text = Json.Serialize(new Dictionary<string, object> { { "user_id", UserId } }) });
	}

	static FBResult Answer(object data) { return new FBResult { Text = Json.Serialize(data) }; }
	static FBResult Data(IEnumerable<object> rows) { return Answer(new Dictionary<string, object> { { "data", rows.ToList() } }); }

	/// <summary>The graph paths the game uses: /me, /me/friends, /me/apprequests, /me/ids_for_business,
	/// POST /me/scores and DELETE /{request id}.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		string path = query.Split('?')[0];
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult { Error = "not logged in" };
		else if (method == HttpMethod.DELETE)
		{
			((List<object>)Graph["apprequests"]).RemoveAll(r => (string)((Dictionary<string, object>)r)["id"] == path.TrimStart('/'));
			result = Answer(true);
		}
		else if (path == "/me" && method == HttpMethod.GET)
			result = Answer(Me);
		else if (path == "/me/friends")
			result = Data(List("friends"));
		else if (path == "/me/apprequests")
			result = Data(List("apprequests"));
		else if (path == "/me/ids_for_business")
			result = Data(new[] { new Dictionary<string, object> { { "id", UserId } } });
		else if (path == "/me/scores" && method == HttpMethod.POST)
		{
			Me["score"] = long.Parse(formData["score"]);
			result = Answer(true);
		}
		else
			result = new FBResult { Error = "unknown graph path " + query };
		if (callback != null)
			callback(result);
	}

	/// <summary>Sends a request to each friend in to; answers the new request's id and its recipients.</summary>
	public static void AppRequest(string message, string[] to, string data, string title, FacebookDelegate callback)
	{
		string id = (nextRequestId++).ToString();
		if (!Graph.ContainsKey("sent"))
			Graph["sent"] = new List<object>();
		((List<object>)Graph["sent"]).Add(new Dictionary<string, object> {
			{ "id", id }, { "to", to.ToList<object>() }, { "message", message }, { "data", data }, { "title", title } });
		if (callback != null)
			callback(Answer(new Dictionary<string, object> { { "request", id }, { "to", to.ToList<object>() } }));
	}

	/// <summary>The requests sent since the graph was loaded, as the graph would list them.</summary>
	public static string SentRequests() { return Json.Serialize(Graph.ContainsKey("sent") ? Graph["sent"] : new List<object>()); }

	public static class Canvas
	{
		/// <summary>Unpaid unless a test's own call sets this.</summary>
		public static bool answerPaid;

		public static void Pay(string product, FacebookDelegate callback)
		{
			callback(answerPaid
				? Answer(new Dictionary<string, object> { { "status", "completed" }, { "product", product } })
				: new FBResult { Text = Json.Serialize(new Dictionary<string, object> { { "status", "failed" } }), Error = "payment not completed" });
		}
	}
}
