// Stand-in for the game's PHP web server (levels.example, levels-server.example, nickserver.example):
// it answers the same endpoints with the same replies. The game sends its web requests here as to
// an HTTP proxy, so every host lands here and only the path's file name picks the endpoint.
// Official levels come from levels.txt beside the program; uploaded levels, nicknames and ratings
// live in memory.
// Run: dotnet run --project stubs/LevelServer -- PORT
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

class UserLevel
{
	public int Id;
	public string User;
	public string Name;
	public string Desc;
	public string Str;
	public List<double> Ratings = new List<double>();
}

static class LevelServer
{
	static readonly object Gate = new object();
	static List<string[]> official = new List<string[]>();
	static Dictionary<string, string> nicks = new Dictionary<string, string>();
	static List<UserLevel> levels = new List<UserLevel>();

	static int Main(string[] args)
	{
		int port;
		if (args.Length < 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: LevelServer PORT");
			return 2;
		}
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels.txt")))
			if (line.Trim() != "")
				official.Add(line.Trim().Split('|'));

		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		// Nothing is printed after this line, so a reader that stops reading can't block the server.
		Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Console.Out.Flush();
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				client.ReceiveTimeout = 10000;
				Stream stream = new BufferedStream(client.GetStream());
				string[] request = ReadLine(stream).Split(' ');
				Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				string line;
				while ((line = ReadLine(stream)) != "")
				{
					int colon = line.IndexOf(':');
					if (colon > 0)
						headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
				}
				if (request.Length < 3)
				{
					Reply(stream, "400 Bad Request", "bad request", false);
					return;
				}
				string expect;
				if (headers.TryGetValue("Expect", out expect) && expect.ToLowerInvariant() == "100-continue")
				{
					byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
					stream.Write(cont, 0, cont.Length);
					stream.Flush();
				}
				string length;
				byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
				for (int read = 0, n; read < body.Length; read += n)
					if ((n = stream.Read(body, read, body.Length - read)) == 0)
						throw new IOException("body cut short");

				// The target is absolute (proxy form, any host) or just a path.
				string target = request[1];
				int scheme = target.IndexOf("://");
				if (scheme >= 0)
				{
					int slash = target.IndexOf('/', scheme + 3);
					target = slash < 0 ? "/" : target.Substring(slash);
				}
				int hash = target.IndexOf('#');
				if (hash >= 0)
					target = target.Substring(0, hash);
				int question = target.IndexOf('?');
				string path = question < 0 ? target : target.Substring(0, question);
				Dictionary<string, string> fields = new Dictionary<string, string>();
				if (question >= 0)
					ParseUrlEncoded(target.Substring(question + 1), fields);
				string type;
				headers.TryGetValue("Content-Type", out type);
				ParseBody(type ?? "", body, fields);

				string answer;
				lock (Gate)
					answer = Answer(path.Substring(path.LastIndexOf('/') + 1), fields);
				Reply(stream, "200 OK", answer, request[0] != "HEAD");
			}
			catch (Exception)
			{
				// A broken connection only ends that request.
			}
		}
	}

	static string ReadLine(Stream stream)
	{
		StringBuilder line = new StringBuilder();
		int b;
		while ((b = stream.ReadByte()) != '\n')
		{
			if (b < 0)
				throw new IOException("connection closed");
			if (b != '\r')
				line.Append((char)b);
		}
		return line.ToString();
	}

	static void Reply(Stream stream, string status, string text, bool withBody)
	{
		byte[] body = Encoding.UTF8.GetBytes(text);
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
			+ body.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		if (withBody)
			stream.Write(body, 0, body.Length);
		stream.Flush();
	}

	static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
	{
		foreach (string pair in text.Split('&'))
		{
			if (pair == "")
				continue;
			int eq = pair.IndexOf('=');
			string name = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? "" : pair.Substring(eq + 1);
			fields[Unescape(name)] = Unescape(value);
		}
	}

	static string Unescape(string text)
	{
		return Uri.UnescapeDataString(text.Replace('+', ' '));
	}

	static void ParseBody(string type, byte[] body, Dictionary<string, string> fields)
	{
		string text = Encoding.UTF8.GetString(body);
		string lower = type.ToLowerInvariant();
		if (lower.StartsWith("multipart/form-data"))
		{
			int at = lower.IndexOf("boundary=");
			if (at < 0)
				return;
			string boundary = type.Substring(at + 9).Split(';')[0].Trim().Trim('"');
			foreach (string part in text.Split(new string[] { "--" + boundary }, StringSplitOptions.None))
			{
				int split = part.IndexOf("\r\n\r\n");
				if (split < 0)
					continue;
				string head = part.Substring(0, split);
				int name = head.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
				if (name < 0)
					continue;
				string rest = head.Substring(name + 5);
				string key = rest.StartsWith("\"") ? rest.Substring(1, rest.IndexOf('"', 1) - 1) : rest.Split(';', '\r')[0].Trim();
				string value = part.Substring(split + 4);
				if (value.EndsWith("\r\n"))
					value = value.Substring(0, value.Length - 2);
				fields[key] = value;
			}
		}
		else if (text != "")
			ParseUrlEncoded(text, fields);
	}

	static string Field(Dictionary<string, string> fields, string name)
	{
		string value;
		return fields.TryGetValue(name, out value) ? value : "";
	}

	static int Number(Dictionary<string, string> fields, string name)
	{
		int value;
		return int.TryParse(Field(fields, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	// The replies use "|" between fields and line breaks between lines, so stored text has neither.
	static string Clean(string text)
	{
		return text.Replace('|', ' ').Replace('\r', ' ').Replace('\n', ' ');
	}

	static string Answer(string file, Dictionary<string, string> fields)
	{
		switch (file.ToLowerInvariant())
		{
			case "checkupdate.php":
			{
				int above = Number(fields, "level");
				return official.Any(l => int.Parse(l[0]) > above) ? "yes" : "no";
			}
			case "retrievelevelsbyid.php":
			{
				int above = Number(fields, "level");
				return string.Join("\n", official.Where(l => int.Parse(l[0]) > above).OrderBy(l => int.Parse(l[0])).Select(l => string.Join("|", l)));
			}
			case "nick.php":
			case "nickenf.php":
			{
				string user = Field(fields, "username");
				string nick = Clean(Field(fields, "nickname"));
				if (nicks.Any(n => n.Value == nick && n.Key != user))
					return "nick-taken";
				nicks[user] = nick;
				return "nick-changed";
			}
			case "insertlevel2.php":
			{
				string user = Field(fields, "username");
				string name = Clean(Field(fields, "levelname"));
				string nick;
				if (!nicks.TryGetValue(user, out nick) || nick == "")
					return "quack";
				if (levels.Any(l => l.Name == name))
					return "level-exists";
				levels.Add(new UserLevel { Id = levels.Count + 1, User = user, Name = name,
					Desc = Clean(Field(fields, "leveldesc")), Str = Clean(Field(fields, "levelstring")) });
				return "level-saved";
			}
			case "retrievelevelsbyrecent.php":
				return Lines(levels.OrderByDescending(l => l.Id).Skip(Math.Max(0, Number(fields, "row"))).Take(20));
			case "retrievelevelsbyuser.php":
			{
				string nick = Field(fields, "username");
				if (!nicks.ContainsValue(nick))
					return "unf";
				List<UserLevel> found = levels.Where(l => nicks.ContainsKey(l.User) && nicks[l.User] == nick).OrderByDescending(l => l.Id).ToList();
				return found.Count > 20 ? "tmr" : Lines(found);
			}
			case "retrievelevelsbyrating.php":
				return Lines(levels.OrderByDescending(Rating).ThenByDescending(l => l.Id));
			case "rate.php":
			{
				int id = Number(fields, "id");
				double rating;
				UserLevel level = levels.FirstOrDefault(l => l.Id == id);
				if (level == null || !double.TryParse(Field(fields, "rating"), NumberStyles.Float, CultureInfo.InvariantCulture, out rating) || !double.IsFinite(rating))
					return "no";
				level.Ratings.Add(rating);
				return "ok";
			}
			default:
				return "level server stand-in";
		}
	}

	static double Rating(UserLevel level)
	{
		return level.Ratings.Count == 0 ? 0 : Math.Round(level.Ratings.Average(), 2);
	}

	// User level lines: id|nick|name|description|levelstring|rating, each ending with a line break.
	static string Lines(IEnumerable<UserLevel> list)
	{
		StringBuilder text = new StringBuilder();
		foreach (UserLevel l in list)
			text.Append(l.Id + "|" + nicks[l.User] + "|" + l.Name + "|" + l.Desc + "|" + l.Str + "|"
				+ Rating(l).ToString(CultureInfo.InvariantCulture) + "\n");
		return text.ToString();
	}
}
