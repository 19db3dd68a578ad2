// Stand-in for NGUI's UISprite: holds its sprite name; with no atlases loaded its sprite data has that name and no borders.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string shownSprite;

	public UISpriteData GetAtlasSprite() { return new UISpriteData { name = shownSprite }; }
}
