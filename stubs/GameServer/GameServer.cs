// Stand-in for the game's web server (a plain replacement, in memory): the user record, user
// links, level scores and the highest levels, answering the form posts ServerManager sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Serves the game's form posts over HTTP from memory. A background thread takes each request,
/// reads its fields from the body or else the query string, and builds a JSON answer by path under
/// a lock. A user record is stored when first seen or when post is 1. Level scores keep the best
/// score and star per game, id and level, and /level/scores reports each id's highest level.
/// </summary>
public class GameServer
{
	class Score { public int score, star; }

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, int[]> users = new Dictionary<string, int[]>();
	readonly Dictionary<(string game, string id, int level), Score> scores = new Dictionary<(string, string, int), Score>();
	public readonly List<string> linkedIds = new List<string>();

	/// <summary>Listens on the prefix, e.g. http://localhost:5080/, until Stop.</summary>
	public GameServer(string prefix)
	{
		listener.Prefixes.Add(prefix);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://localhost:5080/";
		new GameServer(prefix);
		Console.WriteLine("Game server listening on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string answer;
			lock (users)
				answer = JsonSerializer.Serialize(Answer(context.Request.Url.AbsolutePath, Form(context.Request)));
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	static Dictionary<string, string> Form(HttpListenerRequest request)
	{
		string text = new StreamReader(request.InputStream).ReadToEnd();
		if (text.Length == 0)
			text = request.Url.Query.TrimStart('?');
		return text.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
			.ToDictionary(p => Decode(p[0]), p => p.Length > 1 ? Decode(p[1]) : "");
	}

	static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

	static int Int(Dictionary<string, string> form, string key)
	{
		return form.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
	}

	object Answer(string path, Dictionary<string, string> form)
	{
		string id = form.GetValueOrDefault("id", "");
		string game = form.GetValueOrDefault("game", "");
		IEnumerable<string> ids = new[] { id }.Concat(form.GetValueOrDefault("ids", "").Split(',', StringSplitOptions.RemoveEmptyEntries)).Distinct();
		switch (path.TrimEnd('/'))
		{
			case "/s3/user":
				string user = form.GetValueOrDefault("fb_id", "");
				int[] posted = { Int(form, "score"), Int(form, "gold"), Int(form, "bonus") };
				if (Int(form, "post") == 1 || !users.ContainsKey(user))
					users[user] = posted;
				return new Dictionary<string, int> { { "score", users[user][0] }, { "gold", users[user][1] }, { "bonus", users[user][2] } };
			case "/link/users":
				linkedIds.AddRange(form.GetValueOrDefault("ids", "").Split(',', StringSplitOptions.RemoveEmptyEntries));
				return new Dictionary<string, string> { { "status", "ok" } };
			case "/score/scores":
				int level = Int(form, "level");
				if (Int(form, "post") == 1)
				{
					Score best = scores.GetValueOrDefault((game, id, level)) ?? new Score();
					best.score = Math.Max(best.score, Int(form, "score"));
					best.star = Math.Max(best.star, Int(form, "star"));
					scores[(game, id, level)] = best;
				}
				return Data(ids.Where(u => scores.ContainsKey((game, u, level))).Select(u => new Dictionary<string, object> {
					{ "fb_id", u }, { "score", scores[(game, u, level)].score }, { "star", scores[(game, u, level)].star } }));
			case "/level/scores":
				return Data(ids.Select(u => scores.Where(s => s.Key.game == game && s.Key.id == u).OrderByDescending(s => s.Key.level).FirstOrDefault())
					.Where(s => s.Value != null).Select(s => new Dictionary<string, object> {
						{ "fb_id", s.Key.id }, { "score", s.Value.score }, { "level", s.Key.level } }));
			default:
				return new Dictionary<string, string> { { "error", "unknown path " + path } };
		}
	}

	static Dictionary<string, object> Data(IEnumerable<Dictionary<string, object>> rows)
	{
		return new Dictionary<string, object> { { "data", rows.ToList() } };
	}
}
