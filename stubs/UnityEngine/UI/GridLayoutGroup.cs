// Stand-in for uGUI's GridLayoutGroup: plain holder of the cell settings; no layout is computed.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
		int columns;

		public Vector2 cellSize { get; set; }
		public Vector2 spacing { get; set; }
		public int constraintCount { get { return columns; } set { columns = Mathf.Max(1, value); } }
	}
}
