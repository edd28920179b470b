/*
 * Once each second of accumulated time, raises _Progress on the UITexture's material by 0.1,
 * wrapping to 0 after it passes 1. The timer and the progress are logged every frame.
 */
using UnityEngine;

public class MashTest : MonoBehaviour 
{
    public UITexture tt;

    private float elapsed_ = 0;
    private float progress_ = 0;


    void Update()
    {
        elapsed_ += Time.deltaTime;
        Debug.Log(elapsed_ + "         " + progress_);
        if (elapsed_ >= 1)
        {
            elapsed_ = 0;
            progress_ += 0.1f;
            progress_ = (progress_ > 1) ? 0 : progress_;
            tt.material.SetFloat("_Progress", progress_);
        }
    }
	
}
