using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// The games share the stand-in engine's input and coroutines: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives gameSystem as the example host does: Start once, then Update and the coroutines each
// frame with the input a test gives; exposes the game state and what the last frame drew.
public class GameHost
{
	public gameSystem game;
	public List<string> drawn = new List<string>();

	public GameHost()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N")));
		gameSystem.delegate_idx = 0;
		game = new GameObject("gameSystem").AddComponent<gameSystem>();
		call("Start");
	}

	public gameSystem.GameLib app { get { return game.app; } }

	// The bag of example/save_items: gems 230 x5 and 232 x3, item 341, weapons 100, 101, 102+1,
	// 103 (two effects) and 120+2 (four effects).
	public void give_start_items()
	{
		app.scr_flg[660 + 230] = 5;
		app.scr_flg[660 + 232] = 3;
		app.scr_flg[600 + 341 - 300] = 1;
		MethodInfo m = typeof(gameSystem).GetMethod("add_have_wep_item", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (short[] w in new[] { new short[] { 100, 0 }, new short[] { 101, 0 }, new short[] { 102, 1 }, new short[] { 103, 0, 2, 30, 3, 40 }, new short[] { 120, 2, 1, 10, 2, 10, 3, 10, 4, 10 } })
		{
			m.Invoke(game, new object[] { app, (int)w[0], 0, w[1..] });
		}
	}

	public void wait(int n)
	{
		for (; n > 0; n--)
		{
			frame();
		}
	}

	public void key(KeyCode k)
	{
		Input.SetKey(k, true);
		frame();
		Input.SetKey(k, false);
		frame();
	}

	public void tap(float x, float y)
	{
		Input.SetMouse(true, x, y);
		frame();
		Input.SetMouse(false, x, y);
		frame();
	}

	public bool drew(string part)
	{
		return drawn.Exists(s => s.Contains(part));
	}

	void frame()
	{
		Graphics.frame.Clear();
		call("Update");
		MonoBehaviour.StepCoroutines();
		drawn = new List<string>(Graphics.frame);
	}

	void call(string name)
	{
		MethodInfo m = typeof(gameSystem).GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		m.Invoke(game, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
