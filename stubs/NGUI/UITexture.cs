// Stands in for NGUI's UITexture: keeps the texture and material it shows.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Material mMat;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public Material material { get { return mMat; } set { mMat = value; } }
}
