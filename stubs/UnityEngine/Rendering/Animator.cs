// Stand-in for Unity's Animator and AnimatorStateInfo: the state played per layer; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		string name;
		float progress;
		internal AnimatorStateInfo(string name, float normalizedTime) { this.name = name; progress = normalizedTime; }

		public float normalizedTime { get { return progress; } }
		/// <summary>The state's name, or a path ending in "." and the name (as "Base Layer.Name").</summary>
		public bool IsName(string name)
		{
			if (string.IsNullOrEmpty(this.name) || name == null) return false;
			return name == this.name || name.EndsWith("." + this.name);
		}
	}

	public class Animator : Behaviour
	{
		sealed class LayerState { internal string name = string.Empty; internal float normalizedTime; }

		Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

		LayerState Layer(int layer)
		{
			if (layer < 0) layer = 0;
			LayerState s;
			if (!layers.TryGetValue(layer, out s)) layers[layer] = s = new LayerState();
			return s;
		}

		/// <summary>Makes stateName the layer's state (layer -1 is the first); without a normalized time a
		/// new state starts at 0 and the state playing goes on where it is.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			LayerState s = Layer(layer);
			if (float.IsNegativeInfinity(normalizedTime)) { if (s.name != stateName) s.normalizedTime = 0f; }
			else s.normalizedTime = normalizedTime;
			s.name = stateName;
		}
		/// <summary>Sets the normalized time of the first layer's state.</summary>
		public void ForceStateNormalizedTime(float normalizedTime) { Layer(0).normalizedTime = normalizedTime; }
		/// <summary>The layer's state as played.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			LayerState s = Layer(layerIndex);
			return new AnimatorStateInfo(s.name, s.normalizedTime);
		}

		internal override Component CloneComponent()
		{
			Animator copy = (Animator)base.CloneComponent();
			copy.layers = new Dictionary<int, LayerState>();
			foreach (var kv in layers) copy.layers[kv.Key] = new LayerState { name = kv.Value.name, normalizedTime = kv.Value.normalizedTime };
			return copy;
		}
	}
}
