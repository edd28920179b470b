/*
 * Loads a named text asset from the given bundle, decodes its bytes as an image into this
 * renderer's texture, then unloads the bundle.
 */
using UnityEngine;

public class TestLoadImage : MonoBehaviour
{

    public string AssetName;
    
    public void LoadImage(AssetBundle bundle)
    {

        Texture2D texture = new Texture2D(4,4);

        TextAsset textAsset = bundle.Load(AssetName) as TextAsset;

        texture.LoadImage(textAsset.bytes);

        renderer.material.mainTexture = texture;
        Debug.Log("tex height is "+texture.height);
        bundle.Unload(false);
    }
}
