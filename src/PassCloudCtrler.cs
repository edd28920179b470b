/*
 * Controls the bubble cloud on the chapter map. It positions the cloud through its UIAnchor pixel
 * offset, switches between the fly-away and looping clips, and keeps the cloud horizontally
 * centred.
 */
using UnityEngine;
using System.Collections;

public class PassCloudCtrler : MonoBehaviour 
{
    public GameObject passCloud;
    public GameObject endCloud;
	public Animation passCloudAni;

	void Start ()
    {
		passCloudAni.Play();
	}

    public void SetIsEnd(bool value)
    {
        if(value){
            // The end cloud shows only for the last chapter.
            endCloud.SetActive(true);
        }else{
            endCloud.SetActive(false);
        }
    }

    public void SetPos(int y)
    {
        // Turning off runOnlyOnce keeps the anchor applying the new offset; for y = 4548 the
        // offset is 4548 - 141 = 4407.
        GetComponent<UIAnchor>().runOnlyOnce = false;
		//写死（气泡 y = -141）
		GetComponent<UIAnchor>().pixelOffset = new Vector2(0,y-141);
		GetComponent<UIAnchor>().enabled = true;
    }

	public float PlayExamPassAni()
	{
		float aniTime = 0;
		// Returns the fly-away clip's length, which callers use to time later steps.
		aniTime = passCloudAni["PassCloudAniFlyAway"].length;
		passCloudAni.clip = passCloudAni["PassCloudAniFlyAway"].clip;
		passCloudAni.Play("PassCloudAniFlyAway");
		return aniTime;
	}

	IEnumerator StartCloud()
	{
		passCloudAni.Stop();
		//等一帧
		yield return 1;
	}

	public void PlayNormalAni()
	{
		StartCoroutine(DelayPlayNormalAni());
	}

	IEnumerator DelayPlayNormalAni()
	{
		// Yielding an int waits one frame before the looping clip starts.
		yield return 5;
		passCloudAni.clip = passCloudAni["PassCloudAni"].clip;
		passCloudAni.Play("PassCloudAni");
	}

	void Update ()
	{
		Vector3 pos = transform.localPosition;
		// Pins x and z to zero each frame, so only y follows the anchor.
		transform.localPosition = new Vector3(0,pos.y,0);
	}
}
