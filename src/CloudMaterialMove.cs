/*
 * Scrolls the UITexture's material vertically by adding speed × deltaTime to the texture offset's
 * y each frame, starting at offset.
 */
using UnityEngine;

public class CloudMaterialMove : MonoBehaviour 
{
    public bool bStop = false;
    public float speed = 0.5f;
    public float offset = 0.5f;

    private UITexture texture_;
    private Material mat_;
    private float y;

    void Awake()
    {
        y = offset;
        texture_ = GetComponent<UITexture>();
        mat_ = texture_.material;
    }

    void Update () 
    {
        if (bStop)
        {
            return;
        }

        // Once NGUI has a draw call, the offset is written to the material that draw call renders
        // with.
        if (texture_ != null && texture_.drawCall)
        {
            mat_ = texture_.drawCall.dynamicMaterial;
        }

        y = y + Time.deltaTime * speed;
        if (mat_ != null)
        {
            mat_.mainTextureOffset = new Vector2(0, y);
        }
	}
}
