// Example host: plays the Unity engine's part for the gameSystem component (Awake/Start once,
// Update and the coroutines every frame) and feeds it input from a script of commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Program
{
	static gameSystem game;
	static int frame_no;

	static Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
	{
		{ "UP", KeyCode.UpArrow }, { "DOWN", KeyCode.DownArrow }, { "LEFT", KeyCode.LeftArrow }, { "RIGHT", KeyCode.RightArrow },
		{ "SELECT", KeyCode.Return }, { "BACK", KeyCode.Escape }, { "MENU", KeyCode.Space }
	};

	static int Main(string[] args)
	{
		string path = args.Length > 0 ? args[0] : "example/first.txt";
		game = new GameObject("gameSystem").AddComponent<gameSystem>();
		call("Awake");
		call("Start");
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.Trim();
			if (line == "" || line.StartsWith("#"))
			{
				continue;
			}
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
			case "wait":
				for (int i = int.Parse(w[1]); i > 0; i--)
				{
					frame();
				}
				break;
			case "key":
				Input.SetKey(keys[w[1]], true);
				frame();
				Input.SetKey(keys[w[1]], false);
				frame();
				break;
			case "tap":
				Input.SetMouse(true, num(w[1]), num(w[2]));
				frame();
				Input.SetMouse(false, num(w[1]), num(w[2]));
				frame();
				break;
			case "drag":
				int n = int.Parse(w[5]);
				for (int i = 0; i < n; i++)
				{
					float t = n > 1 ? i / (float)(n - 1) : 1f;
					Input.SetMouse(true, num(w[1]) + (num(w[3]) - num(w[1])) * t, num(w[2]) + (num(w[4]) - num(w[2])) * t);
					frame();
				}
				Input.SetMouse(false, num(w[3]), num(w[4]));
				frame();
				break;
			case "print":
				Console.WriteLine("-- frame " + frame_no);
				foreach (string s in Graphics.frame)
				{
					Console.WriteLine(s);
				}
				break;
			default:
				throw new Exception("unknown command: " + line);
			}
		}
		return 0;
	}

	static float num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// One frame: a fresh drawing list, Update, then one step of every running coroutine.
	static void frame()
	{
		frame_no++;
		Graphics.frame.Clear();
		call("Update");
		MonoBehaviour.StepCoroutines();
	}

	// Calls a parameterless Start/Update/... declared on the component or a base class, public or
	// private, as Unity does; a missing one is skipped, one returning IEnumerator runs as a coroutine.
	static void call(string name)
	{
		for (Type t = game.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				IEnumerator routine = m.Invoke(game, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
				if (routine != null)
				{
					game.StartCoroutine(routine);
				}
				return;
			}
		}
	}
}
