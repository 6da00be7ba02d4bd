// Stand-in for Unity's Application (save folder, language, opened URLs) and Debug.Log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		Japanese
	}

	public static class Application
	{
		// The URLs the game asked to open, in order.
		public static List<string> openedURLs = new List<string>();

		// The save folder: env GAME_SAVE_DIR, else "save" under the current directory; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
				}
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// env GAME_LANGUAGE "Japanese" gives Japanese, anything else English.
		public static SystemLanguage systemLanguage
		{
			get { return Environment.GetEnvironmentVariable("GAME_LANGUAGE") == "Japanese" ? SystemLanguage.Japanese : SystemLanguage.English; }
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
