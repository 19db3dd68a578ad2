// Stand-in for NGUI's UISpriteData: a sprite's name and its nine-slice borders in pixels.
public class UISpriteData
{
	public string name = "Sprite";
	public int borderLeft;
	public int borderRight;
	public int borderTop;
	public int borderBottom;
}
