// Stand-in for the in-app web view (a page shown over the game): no page is fetched or shown;
// opening one records and prints its URL and place, closing it prints so.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class WebView
	{
		// The URLs opened, in order.
		public static List<string> opened = new List<string>();

		public static void Open(string url, int x, int y, int w, int h)
		{
			opened.Add(url);
			Debug.Log("webview " + url + " at " + x + "," + y + " " + w + "x" + h);
		}

		public static void Close()
		{
			Debug.Log("webview closed");
		}
	}
}
