// Stand-in for Unity's WWW and WWWForm: a real HTTP request made with HttpClient.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static HttpClient client = new HttpClient();
		Task<string[]> reply;

		// Sends every request through the given HTTP proxy.
		public static void useProxy(string address) {
			// Unity's WWW has no proxy setting; this swaps the one shared HttpClient, so every WWW
			// created afterwards, in any test, goes through the proxy.
			client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(address), UseProxy = true });
		}

		public WWW(string url, WWWForm form = null) {
			reply = fetch(url, form);
		}

		static async Task<string[]> fetch(string url, WWWForm form) {
			try {
				HttpResponseMessage r = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				string body = await r.Content.ReadAsStringAsync();
				return new string[] { body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase };
			} catch (Exception e) {
				return new string[] { "", e.Message };
			}
		}

		public bool isDone {
			get { return reply.IsCompleted; }
		}

		public string text {
			get { return isDone ? reply.Result[0] : throw new InvalidOperationException("WWW is still downloading."); }
		}

		public string error {
			get { return isDone ? reply.Result[1] : null; }
		}
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}
	}
}
