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
		public float speed = 1f;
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

		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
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

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) && s.enabled;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
				{
					if (s.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal override Component copy()
		{
			Animation a = (Animation)MemberwiseClone();
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}
	}
}
