using UnityEngine;

public class MashTest : MonoBehaviour 
{
    public UITexture tt;

    private float ati_ = 0;
    private float v_ = 0;


    void Update()
    {
        ati_ += Time.deltaTime;
        Debug.Log(ati_ + "         " + v_);
        if (ati_ >= 1)
        {
            ati_ = 0;
            v_ += 0.1f;
            v_ = (v_ > 1) ? 0 : v_;
            tt.material.SetFloat("_Progress", v_);
        }
    }
	
}
