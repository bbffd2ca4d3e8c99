// Stand-in for the game's web server (the API under Web.baseURL) and for the banner and splash hosts:
// a minimal HTTP/1.1 server on 127.0.0.1 with in-memory data and answers computed from the requests.
// It also takes proxy-style requests (absolute URL in the request line), so the fixed hosts in the
// code reach it through HttpClient.DefaultProxy; it answers by path. Settings: GameServer/config.json.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
	public class User { public string deviceId, name; public int level, primaryMoney, secondaryMoney, tourneysWon, challengesWon, tourneyNotifications; public bool infiniteMoney; public DateTime created = DateTime.UtcNow; }
	public class Tourney { public string code, level; public int hours; public int[] rewards; public DateTime end; public Dictionary<string, float> scores = new Dictionary<string, float>(); }
	public class Notification { public int id, position, money; public string deviceId, tourneyCode; }
	public class Challenge { public int id; public string deviceId, opponentId; public float? score, opponentScore; public bool Finished => score != null && opponentScore != null; }

	// The data; lock the server while touching it from another thread than its own.
	public readonly JsonObject Settings;
	public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
	public readonly Dictionary<string, Tourney> Tourneys = new Dictionary<string, Tourney>();
	public readonly List<Notification> Notifications = new List<Notification>();
	public readonly List<Challenge> Challenges = new List<Challenge>();
	public readonly Dictionary<string, int> BannerViews = new Dictionary<string, int>();
	public string BaseUrl { get; }
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	int nextId;
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static GameServer Start() { return new GameServer(); }

	GameServer()
	{
		Settings = JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "GameServer", "config.json"))).AsObject();
		foreach (JsonNode t in Settings["tourneys"].AsArray())
			Tourneys[(string)t["code"]] = new Tourney { code = (string)t["code"], level = (string)t["level"], hours = (int)t["hours"], rewards = t["rewards"].AsArray().Select(r => (int)r).ToArray(), end = DateTime.UtcNow.AddHours((int)t["hours"]) };
		listener.Start();
		BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
		Accept();
	}

	public void Stop() { listener.Stop(); }
	public void Dispose() { Stop(); }

	async void Accept()
	{
		while (true)
		{
			TcpClient c;
			try { c = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
			_ = Task.Run(() => Serve(c));
		}
	}

	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream s = client.GetStream())
		{
			try
			{
				var head = new List<byte>();
				while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
				{
					int b = s.ReadByte();
					if (b < 0) return;
					head.Add((byte)b);
				}
				string[] lines = Encoding.Latin1.GetString(head.ToArray()).Split("\r\n");
				var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (string l in lines.Skip(1))
					if (l.IndexOf(':') > 0) headers[l.Substring(0, l.IndexOf(':')).Trim()] = l.Substring(l.IndexOf(':') + 1).Trim();
				var body = new byte[headers.TryGetValue("Content-Length", out string cl) ? int.Parse(cl) : 0];
				s.ReadExactly(body);
				string target = lines[0].Split(' ')[1];
				var url = new Uri(target.StartsWith("/") ? "http://" + headers.GetValueOrDefault("Host", "127.0.0.1") + target : target);
				var form = new Dictionary<string, string>();
				Fields(url.Query.TrimStart('?'), form);
				Match m = Regex.Match(headers.GetValueOrDefault("Content-Type", ""), "boundary=\"?([^\";]+)");
				if (!m.Success) Fields(Encoding.UTF8.GetString(body), form);
				else foreach (string part in Encoding.UTF8.GetString(body).Split("--" + m.Groups[1].Value))
				{
					int h = part.IndexOf("\r\n\r\n");
					Match n = Regex.Match(part, "name=\"([^\"]*)\"");
					if (h > 0 && n.Success && n.Index < h && n.Groups[1].Value != "") form[n.Groups[1].Value] = part.Substring(h + 4, Math.Max(0, part.Length - h - 6));
				}
				int code = 200;
				string type = "application/json";
				byte[] data;
				try { lock (this) data = Answer(url.Authority, Regex.Replace(url.AbsolutePath, "/+", "/"), form, ref code, ref type); }
				catch (Exception e) { code = 400; data = Json(new { error = e.Message }); }
				s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + code + (code == 200 ? " OK" : code == 404 ? " Not Found" : " Bad Request") + "\r\nContent-Type: " + type + "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n"));
				s.Write(data);
			}
			catch (IOException) { }
		}
	}

	static void Fields(string text, Dictionary<string, string> form)
	{
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			string key = Uri.UnescapeDataString(kv[0].Replace('+', ' '));
			if (key != "") form[key] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
		}
	}

	static byte[] Json(object o) { return JsonSerializer.SerializeToUtf8Bytes(o, json); }

	byte[] Answer(string host, string path, Dictionary<string, string> f, ref int code, ref string type)
	{
		string api = path.Contains("/api/") ? path.Substring(path.IndexOf("/api/")).TrimEnd('/') : "";
		Users.TryGetValue(f.GetValueOrDefault("deviceId", ""), out User user);
		Tourney tourney = Tourneys.GetValueOrDefault(f.GetValueOrDefault("tourneyCode", ""));
		if (tourney != null && DateTime.UtcNow >= tourney.end) EndTourney(tourney.code);
		string missing = api == "" || api == "/api/create_user" || api == "/api/config" || api.StartsWith("/api/config/") ? null
			: user == null && api != "/api/update_score_challenge" ? "unknown deviceId"
			: tourney == null && (api == "/api/update_score_tourney" || api == "/api/get_users_tourney") ? "unknown tourneyCode" : null;
		if (missing != null) { code = 404; return Json(new { error = missing }); }
		switch (api)
		{
			case "/api/create_user":
				if (user == null)
				{
					JsonNode n = Settings["newUser"];
					Users[f["deviceId"]] = user = new User { deviceId = f["deviceId"], level = (int)n["level"], primaryMoney = (int)n["primaryMoney"], secondaryMoney = (int)n["secondaryMoney"] };
				}
				user.name = f["name"];
				return Json(new { user = UserJson(user) });
			case "/api/config":
				JsonNode config = Settings["config"].DeepClone();
				config["currentDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				return Json(config);
			case "/api/update_score_tourney":
				tourney.scores[user.deviceId] = Math.Max(tourney.scores.GetValueOrDefault(user.deviceId), float.Parse(f["score"], CultureInfo.InvariantCulture));
				user.secondaryMoney += (int)float.Parse(f["secondaryMoney"], CultureInfo.InvariantCulture);
				return Json(new { tourney = new { code = tourney.code, score = tourney.scores[user.deviceId], position = Position(tourney, user.deviceId) } });
			case "/api/get_users_tourney":
				return Json(new { tourney = new { code = tourney.code, level = tourney.level, secondsLeft = SecondsLeft(tourney), users = Ranking(tourney).Select((p, i) => new { deviceId = p.Key, name = Users[p.Key].name, score = p.Value, position = i + 1 }) } });
			case "/api/get_tourneys":
				foreach (Tourney t in Tourneys.Values.ToList()) if (DateTime.UtcNow >= t.end) EndTourney(t.code);
				return Json(new
				{
					tourneys = Tourneys.Values.Select(t => new { code = t.code, level = t.level, secondsLeft = SecondsLeft(t), position = Position(t, user.deviceId) }),
					notifications = Notifications.Where(n => n.deviceId == user.deviceId).Select(n => new { id = n.id, tourneyCode = n.tourneyCode, position = n.position, money = n.money })
				});
			case "/api/reclaim_tourney_notification":
				Notification claimed = Notifications.FirstOrDefault(n => n.deviceId == user.deviceId && n.id.ToString() == f.GetValueOrDefault("notificationId"));
				if (claimed == null) { code = 404; return Json(new { error = "unknown notificationId" }); }
				Notifications.Remove(claimed);
				user.tourneyNotifications--;
				user.secondaryMoney += claimed.money;
				return Json(new { user = UserJson(user) });
			case "/api/create_challenge":
				Challenge c = Challenges.FirstOrDefault(x => x.opponentId == null && x.deviceId != user.deviceId);
				if (c != null) c.opponentId = user.deviceId;
				else Challenges.Add(c = new Challenge { id = ++nextId, deviceId = user.deviceId });
				return Json(new { challenge = ChallengeJson(c) });
			case "/api/get_challenges":
				bool open = f.GetValueOrDefault("type") == "0";
				return Json(new { challenges = Challenges.Where(x => (x.deviceId == user.deviceId || x.opponentId == user.deviceId) && x.Finished != open).Select(ChallengeJson) });
			case "/api/update_score_challenge":
				// GUIEnd sends the player's deviceId as challengeId: the player's oldest open challenge without their score.
				string id = f.GetValueOrDefault("challengeId", "");
				Challenge ch = Challenges.FirstOrDefault(x => (x.deviceId == id && x.score == null) || (x.opponentId == id && x.opponentScore == null));
				if (ch == null || !Users.TryGetValue(id, out user)) { code = 404; return Json(new { error = "no open challenge for " + id }); }
				float score = float.Parse(f["score"], CultureInfo.InvariantCulture);
				if (ch.deviceId == id) ch.score = score; else ch.opponentScore = score;
				user.secondaryMoney += (int)float.Parse(f["secondaryMoney"], CultureInfo.InvariantCulture);
				if (ch.Finished) Users[ch.score >= ch.opponentScore ? ch.deviceId : ch.opponentId].challengesWon++;
				return Json(new { challenge = ChallengeJson(ch) });
		}
		if (api.StartsWith("/api/config/names_users/"))
		{
			JsonNode names = Settings["names"][api.Substring(api.LastIndexOf('/') + 1)] ?? Settings["names"]["en"];
			return Json(new { names = names.DeepClone() });
		}
		if (path.EndsWith("/xml/banner.php"))
		{
			// Splash screens: <banner> with the link to open, the image path under the same host and the view count.
			string key = f.GetValueOrDefault("type") + "_" + f.GetValueOrDefault("device");
			BannerViews[key] = BannerViews.GetValueOrDefault(key) + 1;
			type = "text/xml";
			return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<banner><url>http://" + host + "/promo/" + key + "</url><location>images/" + key + (f.GetValueOrDefault("device") == "ipad" ? "_768x1024" : "_320x480") + ".png</location><numViews>" + BannerViews[key] + "</numViews></banner>\n");
		}
		if (path.EndsWith(".xml"))
		{
			// ElrovoBanner: <Banner>, a line break, then Root (image URL) and URL (link).
			string name = Path.GetFileNameWithoutExtension(path);
			BannerViews[name] = BannerViews.GetValueOrDefault(name) + 1;
			type = "text/xml";
			return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<Banner>\n<Root>http://" + host + "/images/" + name + "_640x200.png</Root>\n<URL>http://" + host + "/promo/" + name + "</URL>\n</Banner>\n");
		}
		if (path.EndsWith(".png"))
		{
			// Size from a "_WxH" suffix of the name (else 4x4), one colour computed from the name.
			Match size = Regex.Match(path, "_(\\d+)x(\\d+)\\.png$");
			uint rgb = 0;
			foreach (char ch in path) rgb = rgb * 31 + ch;
			type = "image/png";
			return Png(size.Success ? int.Parse(size.Groups[1].Value) : 4, size.Success ? int.Parse(size.Groups[2].Value) : 4, rgb);
		}
		code = 404;
		return Json(new { error = "no such path " + path });
	}

	object UserJson(User u)
	{
		int period = (int)Settings["config"]["user"]["timeRechargeMoney"];
		return new { deviceId = u.deviceId, name = u.name, level = u.level, primaryMoney = u.primaryMoney, secondaryMoney = u.secondaryMoney, tourneysWon = u.tourneysWon, challengesWon = u.challengesWon,
			timeRechargeMoney = period - (int)(DateTime.UtcNow - u.created).TotalSeconds % period, tourneyNotifications = u.tourneyNotifications, infiniteMoney = u.infiniteMoney };
	}

	object ChallengeJson(Challenge c)
	{
		return new { id = c.id, deviceId = c.deviceId, opponentId = c.opponentId, score = c.score, opponentScore = c.opponentScore, finished = c.Finished,
			winner = c.Finished ? (c.score >= c.opponentScore ? c.deviceId : c.opponentId) : null };
	}

	static IEnumerable<KeyValuePair<string, float>> Ranking(Tourney t) { return t.scores.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal); }
	static int Position(Tourney t, string deviceId) { return Ranking(t).Select(p => p.Key).ToList().IndexOf(deviceId) + 1; }
	static int SecondsLeft(Tourney t) { return Math.Max(0, (int)(t.end - DateTime.UtcNow).TotalSeconds); }

	// Closes a tourney: every ranked player gets a notification with position and reward, the first
	// wins it; scores start again for a new period.
	public void EndTourney(string code)
	{
		lock (this)
		{
			Tourney t = Tourneys[code];
			int position = 0;
			foreach (KeyValuePair<string, float> p in Ranking(t).ToList())
			{
				position++;
				Notifications.Add(new Notification { id = ++nextId, deviceId = p.Key, tourneyCode = code, position = position, money = position <= t.rewards.Length ? t.rewards[position - 1] : 0 });
				Users[p.Key].tourneyNotifications++;
				if (position == 1) Users[p.Key].tourneysWon++;
			}
			t.scores.Clear();
			t.end = DateTime.UtcNow.AddHours(t.hours);
		}
	}

	static byte[] Png(int w, int h, uint rgb)
	{
		int stride = 1 + w * 3;
		var raw = new byte[h * stride];
		for (int i = 0; i < raw.Length; i++) raw[i] = i % stride == 0 ? (byte)0 : (byte)(rgb >> (8 * (2 - (i % stride - 1) % 3)));
		var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
		var ihdr = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
		BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
		ihdr[8] = 8;
		ihdr[9] = 2;
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", ihdr);
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream png, string name, byte[] data)
	{
		var b = new byte[data.Length + 12];
		BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
		Encoding.ASCII.GetBytes(name, 0, 4, b, 4);
		data.CopyTo(b, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < data.Length + 8; i++)
		{
			crc ^= b[i];
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
		}
		BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(data.Length + 8), ~crc);
		png.Write(b);
	}
}
