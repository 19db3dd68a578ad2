// Stand-in for Unity's Light: a plain holder of its settings; nothing is lit.
namespace UnityEngine
{
	public enum LightShadows { None }

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public LightShadows shadows { get; set; } = LightShadows.None;
		public int cullingMask { get; set; } = -1;
	}
}
