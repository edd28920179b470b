/*
 * Moves this object vertically at speed × speedFactor per second and recycles its child cells for
 * endless scrolling. When the object passes the next cell boundary plus offset, the cell at index_
 * mod count is moved to the far end and index_ advances. Awake places cells 0, 1 and 2, so objs
 * needs at least three entries.
 */
using UnityEngine;

public class CloudCtrler : MonoBehaviour 
{
    public GameObject[] objs = new GameObject[2]; 
    public int width = 512;
    public int offset = 128;
    public float speedFactor = 1;
    public float speed = 0.5f;

    private bool bStop_ = false;
    private float speed_;
    private int index_ = 0;
    private int cellLength_;
    private float speedBack_;

	// Use this for initialization
	void Awake () 
    {
        // Only a starting value; Update recomputes speed_ from speed every frame.
        speed_ = 0.5f * speedFactor;
     
        cellLength_ = objs.Length;
        SetCell(0, -1132);
        SetCell(1, 0);
        SetCell(2, 1132);

	}

    /// <summary>
    /// Places cell i at y = i × width.
    /// </summary>
    void SetCell(int i, int value)
    {
        Vector3 vc = objs[i].transform.localPosition;
        vc.y = i * width;
        objs[i].transform.localPosition = vc;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (bStop_)
        {
            return;
        }

        speed_ = speed * speedFactor;
        transform.Translate(0,Time.deltaTime * speed_,0);
        // Example: width 512, offset 128, three cells, index_ 0: when y falls below -640, cell 0
        // moves to y 3 × 512 = 1536 and index_ becomes 1, so the next threshold is -1152.
        if (transform.localPosition.y < -(index_+1) * width - offset)
        {
            Vector3 vc = objs[index_ % cellLength_].transform.localPosition;
            vc.y = (index_ + cellLength_) * width;
            objs[index_ % cellLength_].transform.localPosition = vc;
            index_++;
        }
        // Mirror case for upward motion: the same cell goes to -(index_ + count) × width.
        if (transform.localPosition.y > (index_ + 1) * width + offset)
        {
            Vector3 vc = objs[index_ % cellLength_].transform.localPosition;
            vc.y = -(index_ + cellLength_) * width;
            objs[index_ % cellLength_].transform.localPosition = vc;
            index_++;
        }
	}

    public void SetIsStop(bool value)
    {
        bStop_ = value;
    }
}
