// Stand-in for the game's web server, on loopback, reached as an HTTP proxy: the Host header picks
// the server (ro, eu, us). Its state is one XML data file (--data), made from the seed data.xml
// when missing, read and written at each request; every reply is computed from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GameServer {
	static readonly object gate = new object();
	static readonly string[] catalogues = { "city", "dcity", "trailer_list", "truck_list", "engine_list", "cargo_list" };

	public static void Main(string[] args) {
		start(args).WaitForShutdown();
	}

	// Settings: --urls (http://127.0.0.1:5080 by default) and --data FILE (data.xml by default).
	public static WebApplication start(string[] args) {
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
		builder.Logging.ClearProviders();
		string data = builder.Configuration["data"] ?? "data.xml";
		if (!File.Exists(data)) {
			using (Stream seed = typeof(GameServer).Assembly.GetManifestResourceStream("data.xml"))
			using (FileStream file = File.Create(data)) {
				seed.CopyTo(file);
			}
		}
		WebApplication app = builder.Build();
		app.Run(async context => {
			HttpRequest request = context.Request;
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (request.HasFormContentType) {
				foreach (var field in await request.ReadFormAsync()) {
					form[field.Key] = field.Value.ToString();
				}
			}
			string reply;
			lock (gate) {
				XDocument doc = XDocument.Load(data);
				string before = doc.ToString();
				XElement server = doc.Root.Elements("server").FirstOrDefault(s => s.Attribute("name").Value == request.Host.Host.Split('.')[0]);
				reply = server == null ? null : answer(server, request.Path.Value, request.Query["reff"], form, context.Connection.RemoteIpAddress.ToString());
				if (doc.ToString() != before) {
					doc.Save(data + ".new");
					File.Move(data + ".new", data, true);
				}
			}
			if (reply == null) {
				context.Response.StatusCode = 404;
			} else {
				await context.Response.WriteAsync(reply);
			}
		});
		app.Start();
		return app;
	}

	static string answer(XElement server, string path, string reff, Dictionary<string, string> form, string address) {
		form.TryGetValue("action", out string action);
		switch (path.Substring(path.LastIndexOf('/') + 1)) {
		case "login.php":
			return login(server, form);
		case "register.php":
			return form.ContainsKey("get_reffer") ? reffer(server, address) : register(server, form);
		case "forgotPassword.php":
			return forgotPassword(server, form["username"]);
		case "getAllData.php":
			return playerAction(server, form["userID"], form["pass"], player => allData(server, player, form));
		case "generalChat.php":
			return chat(server, action, int.Parse(form["channel"]), form.GetValueOrDefault("last"));
		case "generalChat":
			return server.Elements("messages").Select(m => (int)m.Element("id")).DefaultIfEmpty(0).Max().ToString();
		case "privateMsgs.php":
			return playerAction(server, form["u_id"], form["pass"], player => blacklist(player, action, form["blocked_user"]));
		case "adminXYZ.php":
			return playerAction(server, form["u_id"], form["pass"], player => moderate(server, player, action, form));
		}
		if (!string.IsNullOrEmpty(reff)) {
			server.Add(new XElement("visit", new XAttribute("address", address), new XAttribute("reff", reff)));
		}
		return !string.IsNullOrEmpty(reff) || path.Trim('/') == "" ? "The game's website" : null;
	}

	static XElement player(XElement server, string username) {
		return server.Elements("player").FirstOrDefault(p => (string)p.Element("user_details").Element("username") == username);
	}

	// A player's detail, or the new player's default when the player's own details lack it.
	static string detail(XElement player, string name) {
		return (string)player.Element("user_details").Element(name) ?? (string)player.Document.Root.Element("new_player").Element(name);
	}

	static long now() {
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	static bool banned(XElement player) {
		return (long)player.Attribute("ban_until") > now();
	}

	static string bannedReply(XElement player) {
		return "BANNED|" + player.Attribute("ban_reason").Value + "|" + player.Attribute("ban_until").Value;
	}

	static string login(XElement server, Dictionary<string, string> form) {
		XElement root = server.Document.Root;
		int version = int.Parse(form["unityVersionNumber"]);
		if (version < (int)root.Attribute("lowest_version")) {
			return "BLOCKED VERSION";
		}
		XElement found = player(server, form["username"]);
		if (found == null || found.Attribute("password").Value != form["password"]) {
			string other = server.Attribute("name").Value == "eu" ? "us" : server.Attribute("name").Value == "us" ? "eu" : null;
			XElement otherServer = root.Elements("server").FirstOrDefault(s => s.Attribute("name").Value == other);
			return found == null && otherServer != null && player(otherServer, form["username"]) != null ? "FALSE|other" : "FALSE";
		}
		if (banned(found)) {
			return bannedReply(found) + "|" + now();
		}
		string reply = (version < (int)root.Attribute("warning_version") ? "WARNING VERSION|" : "SUCCESS|") + found.Attribute("id").Value;
		string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
		if (found.Attribute("last_day").Value != today) {
			found.SetAttributeValue("last_day", today);
			int prize = (int)root.Attribute("daily_prize");
			found.Element("user_details").SetElementValue("money", int.Parse(detail(found, "money")) + prize);
			reply += "|" + prize;
		}
		return reply;
	}

	static string reffer(XElement server, string address) {
		XElement visit = server.Elements("visit").LastOrDefault(v => v.Attribute("address").Value == address);
		XElement friend = visit == null ? null : server.Elements("player").FirstOrDefault(p => p.Attribute("id").Value == visit.Attribute("reff").Value);
		return friend == null ? "NONE" : "FOUND|" + detail(friend, "username");
	}

	static string register(XElement server, Dictionary<string, string> form) {
		string username = form["username"], email = form["email"];
		if (!Regex.IsMatch(username, "^[A-Za-z0-9_]{5,20}$")) {
			return "WRONG USER";
		}
		if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) {
			return "WRONG EMAIL";
		}
		if (player(server, username) != null) {
			return "USER EXIST";
		}
		if (server.Elements("player").Any(p => detail(p, "email") == email)) {
			return "EMAIL EXIST";
		}
		if (form.TryGetValue("friend", out string friend) && player(server, friend) == null) {
			return "FRIEND NO EXISTS";
		}
		int id = server.Elements("player").Select(p => (int)p.Attribute("id")).DefaultIfEmpty(0).Max() + 1;
		server.Add(new XElement("player", new XAttribute("id", id), new XAttribute("password", form["password"]),
			new XAttribute("ban_reason", ""), new XAttribute("ban_until", 0), new XAttribute("last_day", ""), new XAttribute("friend", friend ?? ""),
			new XElement("user_details", new XElement("username", username), new XElement("email", email))));
		return "CREATED|" + id;
	}

	static string forgotPassword(XElement server, string username) {
		XElement found = player(server, username);
		if (found == null) {
			return "NOT FOUND";
		}
		Console.WriteLine("SENT: the password of " + username + " to " + detail(found, "email"));
		return "SENT";
	}

	// The player whose id and password (MD5) the form holds, or null.
	static XElement signedIn(XElement server, string id, string pass) {
		XElement found = server.Elements("player").FirstOrDefault(p => p.Attribute("id").Value == id);
		if (found == null) {
			return null;
		}
		string md5 = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(found.Attribute("password").Value)));
		return md5 == pass ? found : null;
	}

	static string allData(XElement server, XElement found, Dictionary<string, string> form) {
		XElement details = new XElement("user_details", new XElement("serverTime", now()));
		foreach (XElement field in server.Document.Root.Element("new_player").Elements()) {
			details.Add(new XElement(field.Name, detail(found, field.Name.LocalName)));
		}
		XElement all = new XElement("all", details, found.Elements().Where(e => e.Name != "user_details"));
		all.Add(server.Elements("news").OrderByDescending(n => (int)n.Element("news_id")));
		if (!form.ContainsKey("get_only")) {
			all.Add(server.Elements().Where(e => catalogues.Contains(e.Name.LocalName)));
		}
		return all.ToString(SaveOptions.DisableFormatting);
	}

	static string chat(XElement server, string action, int channel, string last) {
		IEnumerable<XElement> messages = server.Elements("messages").Where(m => (int)m.Attribute("channel") == channel);
		if (action == "readMsg") {
			messages = messages.OrderByDescending(m => (int)m.Element("id")).Take(30);
		} else {
			int after = string.IsNullOrEmpty(last) ? 0 : int.Parse(last);
			messages = messages.Where(m => (int)m.Element("id") > after).OrderBy(m => (int)m.Element("id"));
		}
		return new XElement("chat", messages).ToString(SaveOptions.DisableFormatting);
	}

	// What act answers for the signed-in player: FALSE for a wrong id or password, the ban for a
	// banned player.
	static string playerAction(XElement server, string id, string pass, Func<XElement, string> act) {
		XElement found = signedIn(server, id, pass);
		if (found == null) {
			return "FALSE";
		}
		return banned(found) ? bannedReply(found) : act(found);
	}

	static string blacklist(XElement player, string action, string blockedUser) {
		player.Elements("blacklist").Where(b => (string)b.Element("userblocked") == blockedUser).Remove();
		if (action == "addBlackList") {
			player.Add(new XElement("blacklist", new XElement("userblocked", blockedUser)));
		}
		return "SUCCESS";
	}

	static string moderate(XElement server, XElement player, string action, Dictionary<string, string> form) {
		XElement message = server.Elements("messages").FirstOrDefault(m => (string)m.Element("id") == form["messageID"]);
		if (int.Parse(detail(player, "rank")) <= 0 || message == null) {
			return "FALSE";
		}
		if (action == "delete_chat") {
			message.Remove();
		} else {
			message.SetElementValue("message", form["message"]);
		}
		return "SUCCESS";
	}
}
