// Stand-in for Unity's WWW download: the URL's file name is looked up in the folder (or the local
// http://127.0.0.1 server) named by the env setting GAME_DOWNLOAD_DIR.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Progress jumps from 0 to 1, unlike Unity's, which rises as data arrives; Dispose does
	/// nothing, unlike Unity's, which aborts the download.
	/// </summary>
	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient();

		public string url;
		Task fetch;
		byte[] data;
		string err;

		public WWW(string url)
		{
			this.url = url;
			Debug.Log("WWW " + url);
			string name = url.Substring(url.LastIndexOf('/') + 1);
			string dir = Environment.GetEnvironmentVariable("GAME_DOWNLOAD_DIR");
			if (string.IsNullOrEmpty(dir))
			{
				err = "GAME_DOWNLOAD_DIR is not set";
			}
			else if (dir.StartsWith("http://127.0.0.1"))
			{
				fetch = get(dir.TrimEnd('/') + "/" + name);
			}
			else if (File.Exists(Path.Combine(dir, name)))
			{
				data = File.ReadAllBytes(Path.Combine(dir, name));
			}
			else
			{
				err = "not found: " + name;
			}
		}

		async Task get(string uri)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(uri))
				{
					if (r.IsSuccessStatusCode)
					{
						data = await r.Content.ReadAsByteArrayAsync();
					}
					else
					{
						err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
		}

		public bool isDone { get { return fetch == null || fetch.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public void Dispose()
		{
		}
	}
}
