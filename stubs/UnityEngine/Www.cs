// Stand-in for UnityEngine.WWW and WWWForm: real HTTP (GET, urlencoded POST) and file:// reads, done at once so runs repeat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine {
	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public byte[] data => new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result;
	}

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		public bool isDone => true;
		public float progress => 1;
		public int size => bytes.Length;
		public int bytesDownloaded => bytes.Length;
		public string text => TextAsset.Decode(bytes);

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form) {
			this.url = url;
			try {
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
					bytes = File.ReadAllBytes(new Uri("file:///" + url.Substring(7).TrimStart('/')).LocalPath); // Unity also reads "file:///" + an absolute path
					return;
				}
				// the stand-in device reaches only this machine: other hosts are not asked
				if (!new Uri(url).IsLoopback) {
					error = "Couldn't resolve host name";
					return;
				}
				var request = form == null ? new HttpRequestMessage(HttpMethod.Get, url)
					: new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
				using (var response = client.Send(request)) {
					using (var ms = new MemoryStream()) {
						response.Content.ReadAsStream().CopyTo(ms);
						bytes = ms.ToArray();
					}
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (HttpRequestException e) when (e.InnerException is SocketException) {
				error = "Couldn't connect to server";
			} catch (OperationCanceledException) {
				error = "Request timeout";
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public AudioClip GetAudioClip(bool threeD) => GetAudioClip(threeD, false, AudioType.UNKNOWN);
		public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD, stream, AudioType.UNKNOWN);
		/// <summary>
		/// threeD, stream and audioType are ignored in this stub. Unity's WWW uses audioType to
		/// pick the decoder.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) => AudioClip.From(Path.GetFileNameWithoutExtension(url.Split('?')[0]), bytes);

		/// <summary>
		/// Does nothing in this stub. Unity's WWW releases its underlying request.
		/// </summary>
		public void Dispose() { }
	}
}
