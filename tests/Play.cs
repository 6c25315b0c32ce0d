using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Runs the start as a player would: typed commands in, what each show printed out.
/// </summary>
public class Play
{
	/// <summary>
	/// Saved choices that skip the social prompt, tutorial and missions, so the first start goes
	/// from the ad straight to the game.
	/// </summary>
	public const string Returning = "{\"FBautorized\":2,\"tutorial\":1,\"missionInit\":1}";
	public const string ToGame = "wait 1\nclick Gui/Ad/Camera/ButtonClose\nwait 0.1\n";
	public const string Tap = "touch Began 0 0 0 0\n";
	public const string ToMenu = ToGame + Tap + "wait 2\nclick Hud/ButtonPause\nclick PausePanel/ButtonQuit\nwait 0.5\n";
	/// <summary>
	/// From the start to the end panel after the run falls into the hole at 526 m.
	/// </summary>
	public const string ToHole = ToGame + Tap + "wait 91\n";
	/// <summary>
	/// Pauses, shows the missions panel from the pause panel, and closes it.
	/// </summary>
	public const string PauseMissions = "click Hud/ButtonPause\nclick PausePanel/ButtonMissions\nwait 0.1\nshow\nclick Missions/Camera/ButtonClose\n";
	public const string Continue = "click EndOfGame/First/ButtonContinue\nwait 0.1\nclick EndOfGame/BuyDialog/ButtonBuy\n";

	public string Output;
	public List<string> Shows;
	public JsonElement Prefs;

	public static Play Run(string commands, string prefs = Returning, string server = "http://127.0.0.1:9", string location = null)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, prefs);
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		start.Environment["PLAYER_PREFS"] = file;
		start.Environment["GAME_SERVER"] = server;
		start.Environment["LOCATION"] = location;
		using var host = Process.Start(start);
		host.ErrorDataReceived += (s, e) => { };
		host.BeginErrorReadLine();
		host.StandardInput.Write(commands + "\nquit\n");
		host.StandardInput.Close();
		var play = new Play { Output = host.StandardOutput.ReadToEnd() };
		host.WaitForExit();
		play.Shows = play.Output.Split("\n").Aggregate(new List<string> { "" }, (shows, line) =>
		{
			shows[shows.Count - 1] += line + "\n";
			if (line.StartsWith("status ")) shows.Add("");
			return shows;
		}).Where(s => s.Contains("status ")).ToList();
		play.Prefs = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
		File.Delete(file);
		return play;
	}

	public static string Gems(int gems)
	{
		return "{\"FBautorized\":2,\"tutorial\":1,\"missionInit\":1,\"soomla.balance.gems\":" + gems + "}";
	}

	/// <summary>
	/// A value of the status line of a show, such as "meters".
	/// </summary>
	public static string Status(string show, string key)
	{
		string status = show.Split("\n").First(l => l.StartsWith("status "));
		return status.Split(' ').First(p => p.StartsWith(key + "=")).Substring(key.Length + 1);
	}

	public static int Meters(string show)
	{
		return int.Parse(Status(show, "meters"));
	}

	/// <summary>
	/// Repeats "wait seconds, show" n times.
	/// </summary>
	public static string Every(float seconds, int n)
	{
		return string.Concat(Enumerable.Repeat("wait " + seconds + "\nshow\n", n));
	}
}

/// <summary>
/// The game server stand-in on a free port of this machine, for one test.
/// </summary>
public sealed class Server : IDisposable
{
	public readonly string Url;
	readonly Process process;

	public Server()
	{
		int port = FreePort();
		Url = "http://127.0.0.1:" + port;
		process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " " + port) { RedirectStandardOutput = true });
		process.StandardOutput.ReadLine();
	}

	public static int FreePort()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public void Dispose()
	{
		process.Kill();
		process.Dispose();
	}
}

/// <summary>
/// A server on a free port of this machine that signs in and answers every other request with an
/// empty error, as a connection lost after signing in would.
/// </summary>
public sealed class SignInOnly : IDisposable
{
	public readonly string Url = "http://127.0.0.1:" + Server.FreePort();
	readonly System.Net.HttpListener listener = new System.Net.HttpListener();

	public SignInOnly()
	{
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		System.Threading.Tasks.Task.Run(() =>
		{
			try
			{
				while (true)
				{
					var context = listener.GetContext();
					bool login = context.Request.QueryString["type"] == "login";
					context.Response.StatusCode = login ? 200 : 503;
					if (login)
						context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes("session"));
					context.Response.Close();
				}
			}
			catch (System.Net.HttpListenerException)
			{
			}
		});
	}

	public void Dispose()
	{
		listener.Close();
	}
}
