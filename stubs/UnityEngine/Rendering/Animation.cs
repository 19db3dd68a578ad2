// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: plain state per clip; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		internal AnimationState(AnimationClip clip) { this.clip = clip; name = clip.name; }

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>The default clip; its state is there by its name.</summary>
		public AnimationClip clip { get; set; }

		/// <summary>The state of the clip of that name; null for a name that is no clip.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (states.TryGetValue(name, out state)) return state;
				if (clip == null || clip.name != name) return null;
				state = new AnimationState(clip);
				states[name] = state;
				return state;
			}
		}

		/// <summary>Plays the default clip; false without one.</summary>
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Turns the state on and the others off and rewound, as PlayMode.StopSameLayer does.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in states.Values) if (s != state) Rewind(s);
			state.enabled = true;
			return true;
		}
		static void Rewind(AnimationState s) { s.enabled = false; s.time = 0f; }

		internal override Component CloneComponent()
		{
			Animation copy = (Animation)base.CloneComponent();
			copy.states = new Dictionary<string, AnimationState>();
			foreach (var kv in states) copy.states[kv.Key] = kv.Value.Copy();
			return copy;
		}
	}
}
