// Stand-in for uGUI's GridLayoutGroup: plain holder of the cell settings; no layout is computed.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
		int columns = 2;

		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; } = Vector2.zero;
		public int constraintCount { get { return columns; } set { columns = Mathf.Max(1, value); } }
	}
}
