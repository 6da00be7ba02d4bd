// Stand-in for Unity's renderer: records what each frame draws, one line a draw.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Graphics
	{
		// The current frame's draws in order; the host clears it at the start of each frame.
		public static List<string> frame = new List<string>();

		// Records: text "TEXT" X Y
		public static void DrawText(string text, int x, int y, int align, int size, uint argb)
		{
			frame.Add("text \"" + text.Replace("\n", "\\n") + "\" " + x + " " + y);
		}

		// Records: KIND NUM X Y W H  (kind "ptn", "img", "fill", "window", "icon", ...)
		public static void DrawImage(string kind, int num, int x, int y, int w, int h, int alpha)
		{
			frame.Add(kind + " " + num + " " + x + " " + y + " " + w + " " + h);
		}
	}
}
