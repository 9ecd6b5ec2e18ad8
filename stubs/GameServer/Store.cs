// Stand-in for the game's HTTP server: the in-memory data (users, scores, best times, notes, new words, stats) and the replies built from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServer {
	class User {
		public string Id, Password = "", Email = "", Phone = "", Nickname = "", City = "", Registered;
		public int Score, Gold, Silver, Copper, OnlineTime;
		// last submit*achievement query, by action
		public Dictionary<string, Dictionary<string, string>> Achievements = new Dictionary<string, Dictionary<string, string>>();
		// downloadnewwords key (newwords3, newwordsoral, ...) -> list
		public Dictionary<string, string> NewWords = new Dictionary<string, string>();
		// kind, textbook, degreeindex, grade, term, newwords
		public Dictionary<string, string[]> GradeNewWords = new Dictionary<string, string[]>();
		public Dictionary<string, string> Sentences = new Dictionary<string, string>();
		// note kind, the kind's fields..., note
		public Dictionary<string, string[]> Notes = new Dictionary<string, string[]>();
	}

	class Best {
		public string Kind, Degree, UserId;
		public double Time;
	}

	class Store {
		static readonly Dictionary<string, string[]> noteFields = new Dictionary<string, string[]>() {
			{ "word", new[] { "degreeindex", "word" } },
			{ "gradeword", new[] { "degreeindex", "textbook", "grade", "term", "word" } },
			{ "phrase", new[] { "degreeindex", "phrase" } },
			{ "oral", new[] { "oralindex" } },
			{ "reading", new[] { "degreeindex", "readingindex" } },
			{ "joke", new[] { "jokeindex" } },
			{ "course", new[] { "coursetype" } },
			{ "novel", new[] { "novelname" } },
			{ "grammar", new[] { "part" } },
		};
		static readonly string[] degreeLists = { "", "listening", "symbol", "symbolaccent", "phrase", "reading" };

		readonly Dictionary<string, string> param = new Dictionary<string, string>();
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly List<Best> bests = new List<Best>();
		readonly List<string[]> feedback = new List<string[]>();
		// action, date, names... -> count (stat, newinstallationstat, cs); pt -> count, seconds
		readonly Dictionary<string, int[]> counts = new Dictionary<string, int[]>();
		readonly Random random = new Random();

		public Store(string paramsFile) {
			if (!File.Exists(paramsFile)) {
				return;
			}
			foreach (string line in File.ReadAllLines(paramsFile)) {
				if (line.Trim().Length == 0 || line.StartsWith("#")) {
					continue;
				}
				int space = line.IndexOf(' ');
				param[space < 0 ? line : line.Substring(0, space)] = space < 0 ? "" : line.Substring(space + 1).Trim();
			}
		}

		public static string Arg(Dictionary<string, string> q, string key) {
			string value;
			return q.TryGetValue(key, out value) ? value : "";
		}

		static int Int(string text) {
			int value;
			return int.TryParse(text, out value) ? value : 0;
		}

		static string Today {
			get { return DateTime.Now.ToString("yyyy-MM-dd"); }
		}

		// Compact JSON the way the client's parsers read it: no spaces, nothing escaped, "" written as "null".
		static string Obj(params object[] kv) {
			var sb = new StringBuilder("{");
			for (int i = 0; i < kv.Length; i += 2) {
				if (i > 0) {
					sb.Append(',');
				}
				sb.Append('"').Append(kv[i]).Append("\":");
				string text = kv[i + 1] as string;
				if (text != null) {
					sb.Append('"').Append(text.Length == 0 ? "null" : text).Append('"');
				} else {
					sb.Append(Convert.ToString(kv[i + 1], CultureInfo.InvariantCulture));
				}
			}
			return sb.Append('}').ToString();
		}

		static string List(IEnumerable<string> objects) {
			return "[" + string.Join(",", objects) + "]";
		}

		User Find(string id) {
			User user;
			if (id == "") {
				return null;
			}
			if (users.TryGetValue(id, out user)) {
				return user;
			}
			return users.Values.FirstOrDefault(u => u.Email == id || u.Phone == id);
		}

		User Find(Dictionary<string, string> q) {
			return Find(Arg(q, "userid"));
		}

		static string LogonJson(User u) {
			return Obj("nickname", u.Nickname, "email", u.Email, "phone", u.Phone, "score", u.Score, "gold", u.Gold, "silver", u.Silver,
				"copper", u.Copper, "onlinetime", u.OnlineTime, "valid", 0, "monthcount", 0);
		}

		User Add(string id, string password, string email, string phone) {
			var user = new User { Id = id, Password = password, Email = email, Phone = phone, Registered = Today };
			users[id] = user;
			return user;
		}

		// users72.php: accounts

		public string Logon(Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null) {
				return "nouserid";
			}
			if (u.Password != Arg(q, "password")) {
				return "inputerror";
			}
			return LogonJson(u);
		}

		public string Register(Dictionary<string, string> q) {
			string id = Arg(q, "userid"), password = Arg(q, "password");
			if (id == "" || password == "") {
				return "inputerror";
			}
			if (Find(id) != null) {
				return "accountexists";
			}
			Add(id, password, Arg(q, "email"), Arg(q, "phone"));
			return id;
		}

		// ps.php register1 registers an account for a paid order; no order is ever paid here.
		public string RegisterAfterPay(Dictionary<string, string> q) {
			return Find(q) != null ? "accountexists" : "unpaid";
		}

		public string QQLogon(Dictionary<string, string> q) {
			string id = Arg(q, "openid");
			if (id == "") {
				return "inputerror";
			}
			User u = Find(id);
			if (u != null) {
				return LogonJson(u);
			}
			Add(id, "", "", "").Nickname = Arg(q, "nickname");
			return "qqregister";
		}

		public string LogonAfterValidation(Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null) {
				return "nouserid";
			}
			u.Password = Arg(q, "password");
			return LogonJson(u);
		}

		public string LogonAfterRestoreVIP(Dictionary<string, string> q) {
			User u = Find(q);
			return u == null ? "nouserid" : LogonJson(u);
		}

		public string DeleteGuest(Dictionary<string, string> q) {
			users.Remove(Arg(q, "userid"));
			return "success";
		}

		public string SendValidationEmail(Dictionary<string, string> q) {
			string code = random.Next(100000, 1000000).ToString();
			Console.WriteLine("GameServer mail to " + Arg(q, "address") + ": validation code " + code);
			return "success" + code;
		}

		public string PasswordChange(Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null) {
				return "nouserid";
			}
			if (u.Password != Arg(q, "oldpassword")) {
				return "notmatch";
			}
			u.Password = Arg(q, "newpassword");
			return u.Password;
		}

		public string Modify(string action, Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null) {
				return "nouserid";
			}
			switch (action) {
			case "nicknamemodify": return u.Nickname = Arg(q, "nickname");
			case "phoneadd": return u.Phone = Arg(q, "phone");
			case "emailadd": return u.Email = Arg(q, "email");
			case "cityupdate": return "success" + (u.City = Arg(q, "city"));
			default: // updateareabyip: no place lookup here, the stored city stays
				return "success" + u.City;
			}
		}

		public string Feedback(Dictionary<string, string> q) {
			feedback.Add(new[] { Today, Arg(q, "userid"), Arg(q, "version"), Arg(q, "client"), Arg(q, "brand"), Arg(q, "channel"), Arg(q, "feedback") });
			return "success感谢您的反馈，我们会尽快处理。";
		}

		// users72.php stat, newinstallationstat, cs, pt: counted per day
		public string Count(string action, Dictionary<string, string> q) {
			string key;
			if (action == "cs") {
				key = action + "\t" + Today + "\t" + Arg(q, "bname");
			} else if (action == "pt") {
				key = action + "\t" + Today + "\t" + Arg(q, "scene") + "\t" + Arg(q, "mode");
			} else {
				key = action + "\t" + Today + "\t" + Arg(q, "channel") + "\t" + Arg(q, "brand");
			}
			int[] c;
			if (!counts.TryGetValue(key, out c)) {
				counts[key] = c = new int[2];
			}
			c[0]++;
			c[1] += Int(Arg(q, "seconds"));
			return "success";
		}

		// achievement.php

		public string SubmitAchievement(string action, Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null) {
				return "nouserid";
			}
			if (q.ContainsKey("score")) {
				u.Score = Int(Arg(q, "score"));
				u.Gold = Int(Arg(q, "gold"));
				u.Silver = Int(Arg(q, "silver"));
				u.Copper = Int(Arg(q, "copper"));
			}
			u.Achievements[action] = q;
			return "success";
		}

		public string DownloadAchievement(string action, Dictionary<string, string> q) {
			User u = Find(q);
			Dictionary<string, string> s;
			if (u == null || !u.Achievements.TryGetValue("submit" + action.Substring(8), out s)) {
				return "norecord";
			}
			var kv = new List<object>();
			string[] keys = null;
			if (action == "downloadachievement") {
				keys = new[] { "maxlevels", "listeningmaxlevels", "symbolmaxlevels", "accentmaxlevels", "grammarmaxlevels", "phrasemaxlevels", "oralmaxlevel" };
			} else if (action == "downloadgradeachievement") {
				keys = new[] { "maxlevels", "listeningmaxlevels", "symbolmaxlevels", "phrasemaxlevels" };
			}
			if (keys != null) {
				foreach (string key in keys) {
					kv.Add(key);
					kv.Add(Arg(s, key));
				}
				return Obj(kv.ToArray());
			}
			// reading: maxindexes300..315, listening exam: maxindexes0..5, listening exercise: maxindexes0..2
			string[] sections = Arg(s, "maxindexesstring").Split('$');
			int count = action == "downloadreadingachievement" ? 16 : action == "downloadlisteningexamachievement" ? 6 : 3;
			int first = count == 16 ? 300 : 0;
			for (int i = 0; i < count; i++) {
				kv.Add("maxindexes" + (first + i));
				kv.Add(i < sections.Length ? sections[i] : "");
			}
			return Obj(kv.ToArray());
		}

		public string Ranking(Dictionary<string, string> q) {
			return List(users.Values.OrderByDescending(u => u.Score).Skip(Int(Arg(q, "start"))).Take(Int(Arg(q, "count")))
				.Select(u => Obj("userid", u.Id, "nickname", u.Nickname, "city", u.City, "score", u.Score, "gold", u.Gold,
					"silver", u.Silver, "copper", u.Copper, "onlinetime", u.OnlineTime, "country", "")));
		}

		public string MyRanking(Dictionary<string, string> q) {
			string id = Arg(q, "userid");
			int score = Int(Arg(q, "score"));
			return Obj("ranking", 1 + users.Values.Count(u => u.Id != id && u.Score > score));
		}

		public string GameDuration(Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null) {
				return "nouserid";
			}
			u.OnlineTime += Int(Arg(q, "gameduration"));
			return "success";
		}

		// competition.php; kind is "" (word), listening, symbol, phrase or oral

		// the game keeps its times as floats and asks with a double: times count at float precision
		static bool Time(Dictionary<string, string> q, out double time) {
			bool given = double.TryParse(Arg(q, "besttime"), NumberStyles.Float, CultureInfo.InvariantCulture, out time);
			time = (float)time;
			return given;
		}

		List<Best> Board(string kind, Dictionary<string, string> q) {
			string degree = Arg(q, "degreeindex");
			return bests.Where(b => b.Kind == kind && b.Degree == degree).ToList();
		}

		public string SubmitCompetition(string kind, Dictionary<string, string> q) {
			double time;
			string id = Arg(q, "userid");
			if (id == "" || !Time(q, out time)) {
				return "inputerror";
			}
			Best best = Board(kind, q).FirstOrDefault(b => b.UserId == id);
			if (best == null) {
				bests.Add(new Best { Kind = kind, Degree = Arg(q, "degreeindex"), UserId = id, Time = time });
			} else if (time < best.Time) {
				best.Time = time;
			}
			return "success";
		}

		public string CompetitionRanking(string kind, Dictionary<string, string> q) {
			return List(Board(kind, q).OrderBy(b => b.Time).Skip(Int(Arg(q, "start"))).Take(Int(Arg(q, "count"))).Select(b => {
				User u = Find(b.UserId) ?? new User();
				return Obj("userid", b.UserId, "nickname", u.Nickname, "city", u.City, "besttime", b.Time, "country", "", "onlinetime", u.OnlineTime);
			}));
		}

		public string CurrentRanking(string kind, Dictionary<string, string> q) {
			double time;
			if (!Time(q, out time)) {
				return "false";
			}
			List<Best> board = Board(kind, q);
			return Obj("rank", board.Count(b => b.Time < time), "count", board.Count + (board.Any(b => b.Time == time) ? 0 : 1));
		}

		public string MyCompetitionRanking(string kind, Dictionary<string, string> q) {
			double time;
			if (!Time(q, out time)) {
				return "false";
			}
			return Obj("position", Board(kind, q).Count(b => b.Time < time));
		}

		public string DownloadCompetition(Dictionary<string, string> q) {
			string id = Arg(q, "userid");
			List<Best> mine = bests.Where(b => b.UserId == id).ToList();
			if (mine.Count == 0) {
				return "norecord";
			}
			var times = new Dictionary<string, object>();
			foreach (Best b in mine.Where(b => b.Kind != "oral")) {
				times["besttime" + b.Degree] = b.Time;
			}
			Best oral = mine.FirstOrDefault(b => b.Kind == "oral");
			times["oralbesttime"] = oral == null ? (object)"null" : oral.Time;
			return Obj(times.SelectMany(p => new object[] { p.Key, p.Value }).ToArray());
		}

		// notes.php; kind is word, gradeword, phrase, oral, reading, joke, course, novel or grammar

		public string SyncNote(string kind, Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null || !noteFields.ContainsKey(kind)) {
				return "nouserid";
			}
			string[] values = noteFields[kind].Select(f => Arg(q, f)).ToArray();
			u.Notes[kind + "\t" + string.Join("\t", values)] = values.Append(Arg(q, "note")).ToArray();
			return "success";
		}

		public string DownloadNotes(string kind, Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null || !noteFields.ContainsKey(kind)) {
				return "[]";
			}
			// phrase and reading notes come up with 200+ / 300+ degree indexes and the client adds them again
			int offset = kind == "phrase" ? 200 : kind == "reading" ? 300 : 0;
			string[] fields = noteFields[kind];
			return List(u.Notes.Where(p => p.Key.StartsWith(kind + "\t") && p.Value[fields.Length] != "").Select(p => {
				var kv = new List<object>();
				for (int i = 0; i < fields.Length; i++) {
					kv.Add(fields[i]);
					kv.Add(fields[i] == "degreeindex" && offset > 0 ? (object)(Int(p.Value[i]) - offset) : p.Value[i]);
				}
				kv.Add("note");
				kv.Add(p.Value[fields.Length]);
				return Obj(kv.ToArray());
			}));
		}

		public string GetNote(string kind, Dictionary<string, string> q) {
			User u = Find(q);
			string[] note;
			if (u == null || !noteFields.ContainsKey(kind)
				|| !u.Notes.TryGetValue(kind + "\t" + string.Join("\t", noteFields[kind].Select(f => Arg(q, f))), out note)) {
				return "norecord";
			}
			return Obj("note", note[note.Length - 1]);
		}

		// newwords.php (POST) and the users72.php downloads

		public string SyncNewWords(string action, Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null) {
				return "nouserid";
			}
			if (action == "syncnewsentences") {
				u.Sentences[Arg(q, "course")] = Arg(q, "newsentences");
				return "success";
			}
			string words = q.ContainsKey("newwords") ? q["newwords"] : Arg(q, "newwordsoral");
			string degree = (Int(Arg(q, "degreeindex")) % 100).ToString();
			if (action.StartsWith("syncgradenewwords")) {
				string[] entry = { action.Substring(17), Arg(q, "textbook"), degree, Arg(q, "grade"), Arg(q, "term"), words };
				u.GradeNewWords[string.Join("\t", entry, 0, 5)] = entry;
				return "success";
			}
			if (!action.StartsWith("syncnewwords")) {
				return "";
			}
			string kind = action.Substring(12);
			u.NewWords["newwords" + kind + (degreeLists.Contains(kind) ? degree : "")] = words;
			return "success";
		}

		public string DownloadNewWords(Dictionary<string, string> q) {
			User u = Find(q);
			if (u == null || u.NewWords.Count == 0) {
				return "norecord";
			}
			var lists = new Dictionary<string, string>(u.NewWords);
			foreach (string key in new[] { "newwordsoral", "newwordsjoke", "newwordsnovel", "newwordscourse", "newwordslisteningexam" }) {
				lists.TryAdd(key, "");
			}
			return Obj(lists.SelectMany(p => new object[] { p.Key, p.Value }).ToArray());
		}

		public string DownloadNewSentences(Dictionary<string, string> q) {
			User u = Find(q);
			return u == null ? "[]" : List(u.Sentences.Select(p => Obj("course", p.Key, "newsentences", p.Value)));
		}

		// kind is "" (spelling), listening, symbol or phrase
		public string DownloadGradeNewWords(string kind, Dictionary<string, string> q) {
			User u = Find(q);
			return u == null ? "[]" : List(u.GradeNewWords.Values.Where(e => e[0] == kind)
				.Select(e => Obj("newwords", e[5], "textbook", e[1], "degreeindex", Int(e[2]), "grade", e[3], "term", e[4])));
		}

		// params.php
		public void SetParam(string name, string value) {
			param[name] = value;
		}

		public string Param(string name) {
			string value;
			return param.TryGetValue(name, out value) ? "success" + value : "";
		}

		// admin.php: what was counted on the asked day; no orders or fees exist here
		public string Admin(string action, Dictionary<string, string> q) {
			string date = Arg(q, "date");
			switch (action) {
			case "getusersinfo":
				return List(new[] { Obj("users", users.Count, "today", users.Values.Count(u => u.Registered == Today)) });
			case "getfeedbackinfo":
				return List(feedback.Where(f => f[0] == date).Select(f => Obj("userid", f[1], "version", f[2], "client", f[3], "brand", f[4], "channel", f[5], "feedback", f[6])));
			case "getcsinfo":
				return List(Counted("cs", date).OrderByDescending(c => c.Value[0]).Select(c => Obj("bname", c.Key[0], "count", c.Value[0])));
			case "getptinfo":
				return List(Counted("pt", date).Select(c => Obj("scene", c.Key[0], "mode", c.Key[1], "count", c.Value[0], "seconds", c.Value[1])));
			case "getchannelinfo":
			case "getbrandinfo":
				int field = action == "getchannelinfo" ? 0 : 1;
				var active = Counted("stat", date);
				var fresh = Counted("newinstallationstat", date);
				return List(active.Concat(fresh).Select(c => c.Key[field]).Distinct().Select(name => Obj(field == 0 ? "channel" : "brand", name,
					"count", active.Where(c => c.Key[field] == name).Sum(c => c.Value[0]),
					"new", fresh.Where(c => c.Key[field] == name).Sum(c => c.Value[0]))));
			}
			return "[]";
		}

		// the counts of one action on one day, with the names after the date
		List<KeyValuePair<string[], int[]>> Counted(string action, string date) {
			string prefix = action + "\t" + date + "\t";
			return counts.Where(c => c.Key.StartsWith(prefix))
				.Select(c => new KeyValuePair<string[], int[]>(c.Key.Substring(prefix.Length).Split('\t'), c.Value)).ToList();
		}
	}
}
