/*
 * A single pillar: it stacks one block per answer choice, splitting a screen-scaled height among
 * them. It tracks whether it has come on screen, makes blocks above a removed one blink and drop,
 * and can add an extra blank block.
 */
using System.Collections.Generic;

using UnityEngine;

public class FlyBirdPillar : MonoBehaviour {
	public UITable uiTable;
	public GameObject preItem;
	
	public int TotalHeight = 680;
	
	public void Awake()
	{
		// The height scales with screen length against a 960 reference; for example, 1136 gives
		// RoundToInt(680 × 1136 / 960) = 805.
		TotalHeight = Mathf.RoundToInt(TotalHeight * (AdjustScreen.length / 960f));
	}
	
	public void UpdatePillar(List<FlyBirdPillarItemInfo> list)
	{
		// Integer division, so 805 over three blocks gives each block 268.
		int height = TotalHeight / list.Count;
		
		// The template is active only while it is cloned, so the copies start active and the
		// template itself stays hidden.
		preItem.SetActive(true);
		
		int i = 0;
		foreach(FlyBirdPillarItemInfo info in list) {
			GameObject obj = NGUITools.AddChild(uiTable.gameObject, preItem);
			FlyBirdPillarItem item = obj.GetComponent<FlyBirdPillarItem>();
			item.Init(info, height);
			item.PillarLayer = i;
			obj.name = "0" + obj.name + i;
			i++;
		}
		
		preItem.SetActive(false);
		uiTable.repositionNow = true;
	}
	
	public void Clear()
	{
		preItem.SetActive(false);
		
		FlyBirdPillarItem[] children = GetComponentsInChildren<FlyBirdPillarItem>();
		foreach(FlyBirdPillarItem item in children) {
			Destroy(item.gameObject);
		}
		
		bHitTag_ = false;
	}
	
	public void ClearMark()
	{
		if(bHitTag_) {
			Clear();
		}
	}
	
	public void MarkHittedTag()
	{
		bHitTag_ = true;
	}
	
	/// <summary>
	/// Sticky: once the pillar's screen x falls below Screen.width it stays true until Clear.
	/// </summary>
	public bool IsHittedTag()
	{
		Vector3 pos = UIManager.GetInstance().camera.WorldToScreenPoint(
			transform.position);
		
		bHitTag_ = bHitTag_ || pos.x < Screen.width;
		
		return bHitTag_;
	}
	
	private bool bHitTag_;
	
	/// <summary>
	/// Higher PillarLayer values are the blocks added later in UpdatePillar.
	/// </summary>
	public List<FlyBirdPillarItem> GetUpperLayers(int layer)
	{
		List<FlyBirdPillarItem> list = new List<FlyBirdPillarItem>();
		
		FlyBirdPillarItem[] children = GetComponentsInChildren<FlyBirdPillarItem>();
		foreach(FlyBirdPillarItem item in children) {
			if(item.PillarLayer > layer) {
				list.Add(item);
			}
		}
		
		return list;
	}
	
	public void PlayDownAni(int layer)
	{
		List<FlyBirdPillarItem> list = GetUpperLayers(layer);
		
		foreach(FlyBirdPillarItem item in list) {
			item.PlayBlink();
		}
	}
	
	/// <summary>
	/// The blank block has a fixed height of 200 and an info that was never given a word or id.
	/// </summary>
	public void AddBlankBlock()
	{
		FlyBirdPillarItemInfo info = new FlyBirdPillarItemInfo();
		preItem.SetActive(true);
		blankObj_ = NGUITools.AddChild(uiTable.gameObject, preItem);
		preItem.SetActive(false);
		blankObj_.GetComponent<FlyBirdPillarItem>().Init(info, 200);
		blankObj_.name = "1" + blankObj_.name;
	}
	
	public void ClearBlankBlockCollider()
	{
		if(!blankObj_) {
			return;
		}
		
		GameObject obj = blankObj_.GetComponentInChildren<UISprite>().gameObject;
		if(obj && obj.name == "pillarSpt" && obj.collider2D) {
			obj.collider2D.enabled = false;
		}
	}
	
	private GameObject blankObj_;
}
