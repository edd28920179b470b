// Stands in for NGUI's UISprite: keeps the name of the atlas sprite it shows.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}
