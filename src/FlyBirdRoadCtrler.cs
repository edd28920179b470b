/*
 * Scrolls a looping strip of three tiles for a parallax layer and moves the tile that has passed
 * off to the far end.
 */
using UnityEngine;

public class FlyBirdRoadCtrler : MonoBehaviour
{
	public GameObject[] objs = new GameObject[3];
	public int width = 512;
	public int offset = 128;
	public float speedFactor = 1.0f;
	
    public void Init(float speed)
    {
        speed_ = speed * speedFactor;
    }

    public void SetIsStop(bool value)
    {
		bStop_ = value;
    }

    void Update()
    {
        if (bStop_ == true)
        {
            return;
        }
		
        transform.Translate(- Time.deltaTime * speed_, 0, 0);
		// With width 512 and offset 128, passing -640 moves tile 0 to 1536, and passing -1152
		// moves tile 1 to 2048.
		if (transform.localPosition.x < -(index_ + 1) * width - offset)
		{
			Vector3 mTemp = objs[index_ % 3].transform.localPosition;
			mTemp.x = (index_ + 3) * width;
			objs[index_ % 3].transform.localPosition = mTemp;
			index_ ++;
		}
    }

    private bool bStop_;
    private float speed_;
	private int index_;
}
