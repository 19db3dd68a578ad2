// Stand-in for Unity's CanvasGroup (UnityEngine): plain holder of the values set; Selectable reads interactable from it.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
