// Stand-in for Unity's legacy Animation component: named states, play/stop state, no clips to run.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers
	}

	public class AnimationState
	{
		public string name;
		public int layer;
		public float time;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// The state of a clip name, made on first use (the stand-in models carry every clip).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState();
					s.name = name;
					states[name] = s;
				}
				return s;
			}
		}

		// Plays the clip and stops the others of its layer.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in states.Values)
			{
				if (o != s && o.layer == s.layer)
				{
					o.enabled = false;
				}
			}
			if (!s.enabled)
			{
				s.time = 0f;
				s.enabled = true;
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			s.enabled = false;
			s.time = 0f;
		}
	}
}
