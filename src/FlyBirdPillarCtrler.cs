using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrolls a row of pillars left and recycles the leftmost one to the far end. Whenever a pillar is
/// placed, it asks addAnswerFunc for new blocks.
/// </summary>
public class FlyBirdPillarCtrler : MonoBehaviour
{
    public GameObject[] Objs = new GameObject[3];
	
	public delegate void addAnswerDelegate(out List<FlyBirdPillarItemInfo> list);
	public addAnswerDelegate addAnswerFunc;
	
	/// <summary>
	/// Only the count_ pillars in use are reset; each one is cleared only if it was marked.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < count_; i++) {
			GameObject obj = Objs[i];
			obj.GetComponent<FlyBirdPillar>().ClearMark();
		}
	}
	
	// 这个状态的设置只在移动之后
	public bool IsHasHittedTag()
	{
		bool ret = false;
		// Calls IsHittedTag on every pillar, with no short-circuit, so each pillar's sticky flag
		// gets updated.
		for(int i = 0; i < count_; i++) {
			GameObject obj = Objs[i];
			ret = obj.GetComponent<FlyBirdPillar>().IsHittedTag() || ret;
		}
		
		return ret;
	}

    // Use this for initialization
    public void Init(int space, float speed)
    {
		space_ = space;
		speed_ = speed;
		
        // Enough pillars to cover 888 units: space 300 gives ceil(2.96) = 3. Objs must hold at
        // least that many entries.
        count_ = Mathf.CeilToInt(888f / space);
		
        for (int i = 0; i < count_; i++)
        {
            Vector3 tempPos = Objs[i].transform.localPosition;
			tempPos.x = i * space;
            Objs[i].transform.localPosition = tempPos;
			
			UpdateItem(Objs[i]);
		}
		
		for(int i = count_; i < Objs.Length; i++) {
			Objs[i].SetActive(false);
		}
        index_ = count_;
    }

    // Update is called once per frame
    void Update()
    {
        if (bStop_ == true)
        {
            return;
        }
		
        transform.Translate(- Time.deltaTime * speed_, 0, 0);
		
        Vector3 tempPosition = transform.localPosition;
        if (tempPosition.x < -index_ * space_)
        {
			// Example with space 300 and count 3: index_ starts at 3. Once the container passes
			// -900, pillar 0 moves to x = 900 and is rebuilt, and index_ becomes 4. At most one
			// pillar is recycled per frame.
			int update = index_ % count_;
			
			// update scene objs transform
            Vector3 posX = Objs[update].transform.localPosition;
            posX.x = (index_) * space_;
            Objs[update].transform.localPosition = posX;
			
			UpdateItem(Objs[update]);
			
            index_ ++;
		}
    }
	
	void UpdateItem(GameObject obj)
	{
		// 清空
		obj.GetComponent<FlyBirdPillar>().Clear();
		
		List<FlyBirdPillarItemInfo> list = new List<FlyBirdPillarItemInfo>();
		if(addAnswerFunc != null) {
			addAnswerFunc(out list);
		}
		
		// If nothing was produced, the pillar stays empty after Clear.
		if(list == null || list.Count == 0) {
			return;
		}
		
		obj.GetComponent<FlyBirdPillar>().UpdatePillar(list);
	}
	
	public void SetIsStop(bool value)
	{
		bStop_ = value;
	}

	private int index_;
	private int count_;
	private float speed_;
	private int space_;
	
	/// <summary>
	/// Starts frozen, so nothing scrolls before the first SetIsStop(false).
	/// </summary>
	private bool bStop_ = true;

}
