// Stand-in for NGUI's UITexture: a widget that holds its texture and the part of it shown (uvRect); nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect shownPart;
	[SerializeField] bool mFixedAspect;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return shownPart; } set { shownPart = value; } }
	public bool fixedAspect { get { return mFixedAspect; } set { mFixedAspect = value; } }
}
