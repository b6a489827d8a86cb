// Stand-in for the game's player web service (not the real server): a plain in-memory store of
// players on 127.0.0.1 that answers LoginPlayer, GetPlayer, RegisterPlayer, UpdatePlayer,
// LogoutPlayer and GiveAchievement the way PlayerService reads them. It checks no hash.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>A player answer: every property of the service's player JSON, in its order.</summary>
public class Player
{
	public string __type { get; set; } = "SydatorLib.Player";
	public string SessionId { get; set; } = "";
	public int PlayerId { get; set; }
	public string Email { get; set; } = "";
	public string UserName { get; set; } = "";
	public string Password { get; set; } = "";
	public string DOB { get; set; } = "";
	public bool Anonymous { get; set; }
	public int Credits { get; set; }
	public int CurrentMatch { get; set; } = -1;
	public int CurrentTrainingLevel { get; set; } = -1;
	public int Losses { get; set; } = -1;
	public int AttackValue { get; set; } = -1;
	public int StructureValue { get; set; } = -1;
	public int ChargeValue { get; set; } = -1;
	public int SpeedValue { get; set; } = -1;
	public string ItemsAvailable { get; set; } = "";
	public string ItemsUsed { get; set; } = "";
	public string TexturesAvailable { get; set; } = "";
	public string TexturesUsed { get; set; } = "";
	public string AchievementsCompleted { get; set; } = "";
	public string Status { get; set; } = "OK";
	public string StatusMessage { get; set; } = "OK";
	public string Hash { get; set; } = "";
}

public sealed class GameService
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
	Player session;

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 9091;
		new GameService(port);
		Console.WriteLine("player service stand-in listening on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public GameService(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Serve()
	{
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) {
				return;
			}
			string method = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string answer;
			lock (players) answer = Answer(method, body);
			Console.WriteLine(method + " -> " + (answer ?? "404"));
			context.Response.StatusCode = answer == null ? 404 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "no such method" : "{\"d\":" + answer + "}");
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	/// <summary>The body is {request: {...}}, its key unquoted; the answer is JSON, or null for no such method.</summary>
	string Answer(string method, string body)
	{
		int start = body.IndexOf(':') + 1;
		JsonElement request = JsonDocument.Parse(body.Substring(start, body.LastIndexOf('}') - start)).RootElement;
		string userName = Text(request, "UserName");
		Player player;
		switch (method) {
			case "RegisterPlayer":
				if (userName == "") return Error("UserName is empty");
				if (players.ContainsKey(userName)) return Error("UserName " + userName + " is taken");
				player = new Player { PlayerId = players.Count + 1, UserName = userName, Password = Text(request, "Password"), Email = Text(request, "Email"), DOB = Text(request, "DOB") };
				players[userName] = player;
				return JsonSerializer.Serialize(player);
			case "LoginPlayer":
				if (!players.TryGetValue(userName, out player)) return Error("unknown user " + userName);
				player.SessionId = Text(request, "SessionId");
				session = player;
				return JsonSerializer.Serialize(player);
			case "GetPlayer":
				return JsonSerializer.Serialize(session ?? new Player { Anonymous = true });
			case "UpdatePlayer":
				if (!players.TryGetValue(userName, out player)) return Error("unknown user " + userName);
				player.Credits = int.Parse(Text(request, "Credits"));
				return JsonSerializer.Serialize(player);
			case "LogoutPlayer":
				if (session == null || session.UserName != userName) return Error("no session for user " + userName);
				session = null;
				return "{\"Status\":\"OK\"}";
			case "GiveAchievement":
				int playerId = int.Parse(Text(request, "PlayerId"));
				int achievementId = int.Parse(Text(request, "AchievementId"));
				foreach (Player p in players.Values) {
					if (p.PlayerId == playerId) p.AchievementsCompleted += achievementId + ",";
				}
				return "{\"PlayerId\":" + playerId + ",\"AchievementId\":" + achievementId + "}";
		}
		return null;
	}

	static string Error(string message)
	{
		return JsonSerializer.Serialize(new Player { PlayerId = -1, Status = "ERROR", StatusMessage = message });
	}

	static string Text(JsonElement request, string name)
	{
		JsonElement value;
		if (!request.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null) return "";
		return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
	}
}
