// Stand-in for the Unity engine: WWW and WWWForm. A real HTTP request, made at once (isDone is true after the constructor);
// UNITY_HOSTS maps host names to loopback addresses ("a.example=127.0.0.1:8080,..."); https to a mapped host goes as http.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
		public Hashtable headers => new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } };
	}

	public sealed class WWW : IDisposable
	{
		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Hashtable headers)
			: this(url, postData, headers?.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString())) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers = null)
		{
			this.url = url;
			Send(postData, headers ?? new Dictionary<string, string>());
		}

		public string url { get; }
		public bool isDone => true;
		public float progress => 1f;
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
		/// <summary>
		/// Unlike Unity, which decodes the downloaded image data into the texture, this stub
		/// returns a new blank 0 by 0 texture on each access and ignores the bytes.
		/// </summary>
		public Texture2D texture => new Texture2D(0, 0) { name = url };
		public void Dispose() { }

		static Uri Map(Uri uri)
		{
			foreach (var entry in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(','))
			{
				int eq = entry.IndexOf('=');
				if (eq < 0 || !string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
				var target = entry.Substring(eq + 1).Trim().Split(':');
				return new UriBuilder(uri) { Scheme = "http", Host = target[0], Port = target.Length > 1 ? int.Parse(target[1]) : 80 }.Uri;
			}
			return uri;
		}

		void Send(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile) { bytes = File.ReadAllBytes(uri.LocalPath); return; }  // a local file (e.g. the image cache)
				var req = (HttpWebRequest)WebRequest.Create(Map(uri));
				req.Proxy = null;
				req.Timeout = 30000;
				req.Method = postData != null ? "POST" : "GET";
				foreach (var h in headers)
				{
					switch (h.Key.ToLowerInvariant())
					{
						case "content-type": req.ContentType = h.Value; break;
						case "user-agent": req.UserAgent = h.Value; break;
						case "accept": req.Accept = h.Value; break;
						default: req.Headers[h.Key] = h.Value; break;
					}
				}
				if (postData != null)
				{
					req.ContentLength = postData.Length;
					using (var s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				HttpWebResponse res;
				try { res = (HttpWebResponse)req.GetResponse(); }
				catch (WebException e) when (e.Response is HttpWebResponse r) { res = r; }
				using (res)
				{
					int code = (int)res.StatusCode;
					if (code < 200 || code > 299) error = code + " " + res.StatusDescription;
					responseHeaders["STATUS"] = "HTTP/" + res.ProtocolVersion + " " + code + " " + res.StatusDescription;
					foreach (string k in res.Headers.AllKeys) responseHeaders[k.ToUpperInvariant()] = res.Headers[k];
					using (var s = res.GetResponseStream())
					using (var m = new MemoryStream()) { s.CopyTo(m); bytes = m.ToArray(); }
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				// Unity's WWW only sets error. This stub also logs every failure that throws, but
				// a non-2xx status is not logged.
				Debug.LogError("WWW " + url + ": " + e.Message);
			}
		}
	}
}
