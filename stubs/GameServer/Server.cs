// Stand-in for the game's HTTP server: a plain HTTP/1.1 listener on 127.0.0.1 that routes each path and action= to the reply text the client parses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer {
	public class Server {
		readonly Store store = new Store(Path.Combine(AppContext.BaseDirectory, "params.txt"));
		TcpListener listener;
		Thread thread;

		public int Port { get; private set; }

		// Port 0 picks a free port; Port tells which.
		public static Server Start(int port) {
			var server = new Server();
			server.listener = new TcpListener(IPAddress.Loopback, port);
			server.listener.Start();
			server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
			server.thread = new Thread(server.Serve) { IsBackground = true, Name = "GameServer" };
			server.thread.Start();
			return server;
		}

		// A params.php value for this instance, as params.txt gives them (a test sets it before the game starts).
		public void SetParam(string name, string value) {
			lock (store) {
				store.SetParam(name, value);
			}
		}

		public void Stop() {
			listener.Stop();
			thread.Join();
		}

		void Serve() {
			while (true) {
				TcpClient client;
				try {
					client = listener.AcceptTcpClient();
				} catch (Exception) {
					return;
				}
				// a thread per connection: a client that opens a connection and sends nothing holds only its own thread
				new Thread(() => {
					using (client) {
						try {
							Answer(client.GetStream());
						} catch (Exception e) {
							Console.Error.WriteLine("GameServer: " + e.Message);
						}
					}
				}) { IsBackground = true }.Start();
			}
		}

		// One HTTP/1.1 exchange per connection: always 200, plain text (or the audio placeholder), then close.
		void Answer(NetworkStream stream) {
			stream.ReadTimeout = 10000;
			var head = new MemoryStream();
			while (head.Length < 4 || !Encoding.Latin1.GetString(head.GetBuffer(), (int)head.Length - 4, 4).Equals("\r\n\r\n")) {
				int b = stream.ReadByte();
				if (b < 0) {
					return;
				}
				head.WriteByte((byte)b);
			}
			string[] lines = Encoding.Latin1.GetString(head.ToArray()).Split("\r\n");
			string[] request = lines[0].Split(' ');
			string target = string.Join(" ", request, 1, Math.Max(1, request.Length - 2));
			int length = 0;
			foreach (string line in lines) {
				if (line.StartsWith("content-length:", StringComparison.OrdinalIgnoreCase)) {
					length = int.Parse(line.Substring(15).Trim());
				}
				if (line.StartsWith("expect:", StringComparison.OrdinalIgnoreCase)) {
					stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
				}
			}
			byte[] content = new byte[length];
			stream.ReadExactly(content, 0, length);

			byte[] body;
			string type = "text/plain; charset=utf-8";
			int mark = target.IndexOf('?');
			string path = mark < 0 ? target : target.Substring(0, mark);
			if (path.EndsWith(".mp3")) {
				body = SilentWav();
				type = "audio/wav";
			} else {
				Dictionary<string, string> args = ParseQuery(mark < 0 ? "" : target.Substring(mark + 1), false);
				foreach (var pair in ParseQuery(Encoding.Latin1.GetString(content), true)) {
					args[pair.Key] = pair.Value;
				}
				string text;
				try {
					lock (store) {
						text = Reply(path.Substring(path.LastIndexOf('/') + 1), args);
					}
				} catch (Exception e) {
					Console.Error.WriteLine("GameServer: " + e);
					text = "";
				}
				body = Encoding.UTF8.GetBytes(text);
			}
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
				+ "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}

		string Reply(string script, Dictionary<string, string> q) {
			string action = Store.Arg(q, "action");
			switch (script) {
			case "users72.php":
				switch (action) {
				case "logon": return store.Logon(q);
				case "register": return store.Register(q);
				case "qqlogon": return store.QQLogon(q);
				case "logonaftervalidation": return store.LogonAfterValidation(q);
				case "logonafterrestorevip": return store.LogonAfterRestoreVIP(q);
				case "deleteguestid": return store.DeleteGuest(q);
				case "sendvalidationemail": return store.SendValidationEmail(q);
				case "passwordchange": return store.PasswordChange(q);
				case "nicknamemodify":
				case "cityupdate":
				case "updateareabyip":
				case "phoneadd":
				case "emailadd": return store.Modify(action, q);
				case "feedback": return store.Feedback(q);
				case "backupvip": return "success";
				case "stat":
				case "newinstallationstat":
				case "cs":
				case "pt": return store.Count(action, q);
				case "downloadcompetition": return store.DownloadCompetition(q);
				case "downloadnewwords": return store.DownloadNewWords(q);
				case "downloadnewsentences": return store.DownloadNewSentences(q);
				}
				if (action.StartsWith("download") && action.EndsWith("achievement")) {
					return store.DownloadAchievement(action, q);
				}
				if (action.StartsWith("downloadgrade") && action.EndsWith("newwords")) {
					return store.DownloadGradeNewWords(action.Substring(13, action.Length - 13 - 8), q);
				}
				return "";
			case "achievement.php":
				switch (action) {
				case "getranking": return store.Ranking(q);
				case "getmyranking": return store.MyRanking(q);
				case "gameduration": return store.GameDuration(q);
				case "heartbeat": return "success";
				}
				if (action.StartsWith("submit") && action.EndsWith("achievement")) {
					return store.SubmitAchievement(action, q);
				}
				return "";
			case "competition.php":
				if (action.StartsWith("submit") && action.EndsWith("competition")) {
					return store.SubmitCompetition(action.Substring(6, action.Length - 6 - 11), q);
				}
				if (action.StartsWith("get") && action.EndsWith("competitionranking")) {
					return store.CompetitionRanking(action.Substring(3, action.Length - 3 - 18), q);
				}
				if (action.StartsWith("getcurrent") && action.EndsWith("ranking")) {
					return store.CurrentRanking(action.Substring(10, action.Length - 10 - 7), q);
				}
				if (action.StartsWith("getmy") && action.EndsWith("ranking")) {
					return store.MyCompetitionRanking(action.Substring(5, action.Length - 5 - 7), q);
				}
				return "";
			case "notes.php":
				if (action.StartsWith("sync") && action.EndsWith("note")) {
					return store.SyncNote(action.Substring(4, action.Length - 4 - 4), q);
				}
				if (action.StartsWith("download") && action.EndsWith("notes")) {
					return store.DownloadNotes(action.Substring(8, action.Length - 8 - 5), q);
				}
				if (action.StartsWith("get") && action.EndsWith("note")) {
					return store.GetNote(action.Substring(3, action.Length - 3 - 4), q);
				}
				return "";
			case "newwords.php":
				return store.SyncNewWords(action, q);
			case "params.php":
				return store.Param(Store.Arg(q, "name"));
			case "pay.php":
				// The billing stand-in: nobody is VIP and no order is ever confirmed.
				switch (action) {
				case "checkstatusbyuserid":
				case "checkstatusbydeviceid":
				case "restorevip": return "0";
				case "syncvipuserid75":
				case "updatewxorderstatus95":
				case "updatealiorderstatus95":
				case "updatehworderstatus95": return "unpaid";
				}
				return "";
			case "ps.php":
				return action == "register1" ? store.RegisterAfterPay(q) : "";
			case "admin.php":
				return store.Admin(action, q);
			}
			return "";
		}

		static Dictionary<string, string> ParseQuery(string text, bool plusIsSpace) {
			var args = new Dictionary<string, string>();
			foreach (string part in text.Split('&')) {
				if (part.Length == 0) {
					continue;
				}
				int mark = part.IndexOf('=');
				string key = Decode(mark < 0 ? part : part.Substring(0, mark), plusIsSpace);
				args[key] = mark < 0 ? "" : Decode(part.Substring(mark + 1), plusIsSpace);
			}
			return args;
		}

		// Percent-escapes and raw UTF-8 both come in; the request was read as one char per byte.
		static string Decode(string text, bool plusIsSpace) {
			var bytes = new List<byte>();
			for (int i = 0; i < text.Length; i++) {
				char c = text[i];
				if (c == '%' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2])) {
					bytes.Add((byte)Convert.ToInt32(text.Substring(i + 1, 2), 16));
					i += 2;
				} else if (c == '+' && plusIsSpace) {
					bytes.Add((byte)' ');
				} else if (c > 0xFF) {
					bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
				} else {
					bytes.Add((byte)c);
				}
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		// The blank audio placeholder: 1 s of silence, 8 kHz mono 8-bit PCM.
		static byte[] SilentWav() {
			const int rate = 8000;
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			w.Write(36 + rate);
			w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16);
			w.Write((short)1);
			w.Write((short)1);
			w.Write(rate);
			w.Write(rate);
			w.Write((short)1);
			w.Write((short)8);
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(rate);
			for (int i = 0; i < rate; i++) {
				w.Write((byte)0x80);
			}
			w.Flush();
			return stream.ToArray();
		}
	}
}
