// Stand-in for Unity's Animator and AnimatorStateInfo: the calls that the project makes; nothing is animated,
// and nothing reads back a state.
namespace UnityEngine
{
	public struct AnimatorStateInfo { }

	public class Animator : Behaviour
	{
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void ForceStateNormalizedTime(float normalizedTime) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}
}
