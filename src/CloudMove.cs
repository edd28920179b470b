/*
 * Drifts a cloud sprite across the screen at a fixed height and sends it back to the far edge once
 * it passes the target. Awake scales the sprite by size, derives the height from heightRatio, sets
 * origin and target one sprite width beyond each screen edge, and starts the cloud at a random x.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    public float heightRatio;//长度代表高度，比如0表示左边或屏幕底部，1表示右边或者屏幕顶部
    public bool bPlusX;
    public float speed; 
    public float size;

    private Vector3 orginVc_;
    private Vector3 targetVc_;
    private float moveFactor_ = 0.1f;
    private float zOrder_;
    private float height_;

    void Awake()
    {
        // Maps the ratio onto a range centered at 0, e.g. length 1000 and ratio 0.8 give 800 - 500
        // = 300.
        height_ = AdjustScreen.length * heightRatio - AdjustScreen.length / 2;
        zOrder_ = this.transform.localPosition.z;

        UISprite sp = this.gameObject.GetComponent<UISprite>();
        sp.width = (int)(size * sp.width);
        sp.height = (int)(size * sp.height);
        float width = sp.width;
        if (bPlusX)
        {
            targetVc_ = new Vector3(AdjustScreen.width / 2 + width, height_, zOrder_);
            orginVc_ = new Vector3(-AdjustScreen.width / 2 - width, height_, zOrder_);
        }
        else
        {
            orginVc_ = new Vector3(AdjustScreen.width / 2 + width, height_, zOrder_);
            targetVc_ = new Vector3(-AdjustScreen.width / 2 - width, height_, zOrder_);
        }
        // The random start spreads the instances across the screen instead of all starting at the
        // edge.
        float x = Random.Range(
            -AdjustScreen.width / 2 - width,
            AdjustScreen.width / 2 + width);
        this.transform.localPosition = new Vector3(x, height_, zOrder_);

        // Higher clouds move slower; a ratio of 1 leaves speed at 0.
        speed *= (1 - heightRatio);
    }

    void Update()
    {
        if (bPlusX)
        {
            // moveFactor_ scales the speed, e.g. speed 100 moves 10 units per second.
            this.transform.Translate(Time.deltaTime * moveFactor_ * speed, 0, 0);
            if (this.transform.localPosition.x > targetVc_.x)
            {
                this.transform.localPosition = orginVc_;
            }
        }
        else
        {
            this.transform.Translate(-Time.deltaTime * moveFactor_ * speed, 0, 0);
            if (this.transform.localPosition.x < targetVc_.x)
            {
                this.transform.localPosition = orginVc_;
            }
        }
    }
}
