// Stand-in for Unity's Input, KeyCode and Screen: the host sets keys and the touch each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouse_down;

		// Unity's convention: y is measured from the bottom of the screen.
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouse_down;
		}

		// Host side: holds or releases a key.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				keys.Add(key);
			}
			else
			{
				keys.Remove(key);
			}
		}

		// Host side: the touch (mouse button 0) at x, y with y measured from the top of the screen.
		public static void SetMouse(bool down, float x, float yFromTop)
		{
			mouse_down = down;
			mousePosition = new Vector3(x, Screen.height - yFromTop, 0f);
		}
	}
}
