// Stand-in for Unity's MonoBehaviour and its coroutines; the host steps them once a frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static List<Coroutine> running = new List<Coroutine>();
		static int frames;

		// Runs the routine up to its first yield now, then one step a frame from the next frame on.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.frame = frames;
			c.stack.Push(routine);
			c.step();
			if (!c.done)
			{
				running.Add(c);
			}
			return c;
		}

		// The host calls this once a frame, after Update: every running coroutine goes one step.
		public static void StepCoroutines()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.frame == frames)
				{
					continue;
				}
				c.step();
				if (c.done)
				{
					running.Remove(c);
				}
			}
			frames++;
		}
	}

	// A running coroutine: a yielded IEnumerator runs inside it, a yielded WWW or Coroutine holds
	// it until done, any other yielded value holds it for one frame.
	public sealed class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int frame;
		object wait;

		internal void step()
		{
			WWW w = wait as WWW;
			Coroutine c = wait as Coroutine;
			if ((w != null && !w.isDone) || (c != null && !c.done))
			{
				return;
			}
			wait = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				IEnumerator inner = top.Current as IEnumerator;
				if (inner != null)
				{
					stack.Push(inner);
					continue;
				}
				wait = top.Current;
				return;
			}
			done = true;
		}
	}
}
