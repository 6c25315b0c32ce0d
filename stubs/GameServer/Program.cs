// Stand-in for the game's server, on 127.0.0.1 at the port given as the argument: sign-in sessions, results and
// scoreboards sorted by score, player info, push registration, and blank PNG placeholders for ad images and profile pictures.
// Users and their dated scores are seeded from social.json; the scores that results requests report are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

class User
{
	public string uid, name;
	public int rank, total_distance, total_flight, longest_flight;
	public List<(int score, DateTime when)> scores = new List<(int, DateTime)>();
}

static class Program
{
	static Dictionary<string, User> users = new Dictionary<string, User>();
	static Dictionary<string, string> sessions = new Dictionary<string, string>();
	static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

	static void Main(string[] args)
	{
		var social = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "social.json")));
		foreach (var u in social["users"].AsArray())
		{
			var user = new User { uid = (string)u["uid"], name = (string)u["name"] };
			user.rank = (int?)u["rank"] ?? 0;
			user.total_distance = (int?)u["total_distance"] ?? 0;
			user.total_flight = (int?)u["total_flight"] ?? 0;
			user.longest_flight = (int?)u["longest_flight"] ?? 0;
			foreach (var s in u["scores"]?.AsArray() ?? new JsonArray())
				user.scores.Add(((int)s["score"], DateTime.UtcNow.AddDays(-(int)s["days_ago"])));
			users[user.uid] = user;
		}
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("game server on http://127.0.0.1:" + args[0]);
		while (true)
		{
			var context = listener.GetContext();
			try
			{
				Answer(context);
			}
			catch (Exception e)
			{
				Reply(context, 500, e.Message);
			}
		}
	}

	static void Reply(HttpListenerContext context, int status, string text, byte[] body = null, string type = "text/plain")
	{
		body = body ?? Encoding.UTF8.GetBytes(text);
		context.Response.StatusCode = status;
		context.Response.ContentType = type;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	static void Answer(HttpListenerContext context)
	{
		var q = context.Request.QueryString;
		string path = context.Request.Url.AbsolutePath;
		if (path.EndsWith("/picture") || path.EndsWith("/ad_image.php"))
		{
			Reply(context, 200, null, blankPng, "image/png");
			return;
		}
		if (path != "/rc_app/api/")
		{
			Reply(context, 404, "not found");
			return;
		}
		string me = q["token"] != null && sessions.TryGetValue(q["token"], out var uid) ? uid : null;
		switch (q["type"])
		{
			case "login":
				string login = (q["token"] ?? "").Replace("token-", "");
				if (!users.ContainsKey(login))
				{
					Reply(context, 200, "error:login");
					return;
				}
				string session = Guid.NewGuid().ToString("N");
				sessions[session] = login;
				Reply(context, 200, session);
				return;
			case "gcm_register":
				Console.WriteLine("gcm_register " + q["unique_id"] + " " + q["gcm"]);
				Reply(context, 200, "OK");
				return;
		}
		if (me == null)
		{
			Reply(context, 200, "error:results");
			return;
		}
		var friends = Friends(q["list"]).Append(me).ToList();
		switch (q["type"])
		{
			case "results":
				if (q["score"] != null)
				{
					var user = users[me];
					user.scores.Add((int.Parse(q["score"]), DateTime.UtcNow));
					user.total_distance = int.Parse(q["total_distance"]);
					user.total_flight = int.Parse(q["total_flight"]);
					user.longest_flight = int.Parse(q["longest_flight"]);
				}
				Reply(context, 200, Board(friends, me, 100000).ToJsonString());
				return;
			case "scoreboard":
				var boards = new JsonObject();
				foreach (var (name, days) in new[] { ("alltime", 100000), ("week", 7), ("month", 30) })
				{
					boards["all_" + name] = Board(users.Keys, me, days);
					boards["friends_" + name] = Board(friends, me, days);
				}
				Reply(context, 200, boards.ToJsonString());
				return;
			case "get_info":
				var info = users[q["uid"]];
				Reply(context, 200, new JsonObject
				{
					["username"] = info.name, ["rank"] = info.rank.ToString(), ["score"] = Best(info, 100000).ToString(),
					["total_distance"] = info.total_distance.ToString(), ["total_flight"] = info.total_flight.ToString(), ["longest_flight"] = info.longest_flight.ToString(),
				}.ToJsonString());
				return;
		}
		Reply(context, 400, "unknown type");
	}

	static IEnumerable<string> Friends(string list)
	{
		if (string.IsNullOrEmpty(list))
			return new string[0];
		return JsonNode.Parse(Encoding.ASCII.GetString(Convert.FromBase64String(list))).AsArray().Select(n => n.ToString()).Where(users.ContainsKey);
	}

	static int Best(User user, int days)
	{
		return user.scores.Where(s => s.when >= DateTime.UtcNow.AddDays(-days)).Select(s => s.score).DefaultIfEmpty(-1).Max();
	}

	/// <summary>
	/// The users' best scores of the last days, highest first; the caller's row has me = "1".
	/// </summary>
	static JsonArray Board(IEnumerable<string> who, string me, int days)
	{
		var rows = who.Distinct().Select(id => (user: users[id], best: Best(users[id], days))).Where(r => r.best >= 0).OrderByDescending(r => r.best)
			.Select(r => (JsonNode)new JsonObject { ["id"] = r.user.uid, ["username"] = r.user.name, ["score"] = r.best.ToString(), ["me"] = r.user.uid == me ? "1" : "0" });
		return new JsonArray(rows.ToArray());
	}
}
