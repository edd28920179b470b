/*
 * Keeps the visible vertical range of an NGUI scroll panel up to date each frame, so child items
 * can fill or empty themselves through AddFunc, UpdateFunc and DelFunc as they enter or leave it.
 * Init must run first, because PreLoad, UpdateItem and MoveTo use the components and item map it
 * builds.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIScrollView))]
public class BetterScroller : MonoBehaviour {
	// 顶部位置
	[HideInInspector]
	public float top = 0;
	// 底部位置
	[HideInInspector]
	public float bottom = 0;
	// y坐标
	[HideInInspector]
	public float posY = 0;
	// 可见区域高度
	[HideInInspector]
	public int clipHeight = 0;

	// 一个item载入时调用的生成元素函数
	public delegate GameObject ItemAddDelegate(GameObject go, int index);
	public ItemAddDelegate AddFunc;


	public delegate void ItemChgDelegate(GameObject go, int index);
	// 数据更新函数
	public ItemChgDelegate UpdateFunc;

	// 一个item卸载时调用的清除数据函数
	public ItemChgDelegate DelFunc;

	public GameObject perObj;

	// 拖拽开关
	public BetterScrollerDragView dragView;

	// 判定item是否可见的安全值（之前删除）
	public float safeCheck = 100f;

	UIPanel uiPanel_;
	UIScrollView scroll_;
	UITable uiTable_;

	/// <summary>
	/// Items keyed by their index; a duplicate index keeps the last item found.
	/// </summary>
	Dictionary<int, BetterScrollerItem> itemDict_ = new Dictionary<int, BetterScrollerItem>();

	float limitTopY_;

	public void Init() {

		uiPanel_ = GetComponent<UIPanel>();
		scroll_ = GetComponent<UIScrollView>();
		uiTable_ = GetComponentInChildren<UITable>();

		uiPanel_.SetRect(0f,0f,720f,AdjustScreen.length);
		clipHeight = AdjustScreen.length;

		// clipHeight is an int, so its halves are truncated; for clipHeight 1280 the panel sits at
		// y -640 with clip offset 640, and the two cancel so the clip region covers the first
		// screen of content.
		uiPanel_.transform.localPosition = new Vector3(0f,-clipHeight/2,0f);
		uiPanel_.clipOffset = new Vector2(0f,clipHeight/2);

		InitItems();
    }

	
	//预处理下方items
	public void PreLoad(int index, float y = 0)
	{
		transform.localPosition = new Vector3(0f,-clipHeight/2 - y,0f);
		uiPanel_.clipOffset = new Vector2(0f, clipHeight/2 + y);
		
		itemDict_[index].LoadItem();
	}

	//更新内容
	public void UpdateItem(int index)
	{
		itemDict_[index].UpdateItem();
	}

	public void MoveTo(float y)
	{
		//复位
		uiPanel_.transform.localPosition = new Vector3(0f, -clipHeight / 2, 0f);
		uiPanel_.clipOffset = new Vector2(0f, clipHeight / 2);

		scroll_.MoveRelative(new Vector3(0f, -y + clipHeight / 2, 0f));
		
		//fix:滚动过头了解决
		scroll_.RestrictWithinBounds(true);
	}

	//限制最高
	public void SetLimitTopY(float y)
	{
		limitTopY_ = y;
	}

	void InitItems()
	{
		foreach (var t in uiTable_.GetComponentsInChildren<BetterScrollerItem>())
		{
			t.Init();
			itemDict_[t.index] = t;
		}
    }

	void Update()
	{
		posY = transform.localPosition.y;

		bottom = Mathf.Abs(posY + (clipHeight * 1f / 2f));
		top = bottom + clipHeight;

		// Example: limit 3000 with clipHeight 1280 pins the panel at y -2360, which the next frame
		// reads back as bottom 1720 and top 3000, so the view stops exactly at the limit.
		if (limitTopY_ != 0 && top >= limitTopY_)
		{
			scroll_.currentMomentum = Vector3.zero;
			if (dragView != null)
			{
				dragView.BLimitTop = true;
			} 
			float x = (limitTopY_ - clipHeight / 2);
			uiPanel_.transform.localPosition = new Vector3(0.0f, -x, 0.0f);
			uiPanel_.clipOffset = new Vector2(0.0f, x);
		}
		else if (top < limitTopY_)
		{
			if (dragView != null)
			{
				dragView.BLimitTop = false;
			}
		}
	}
}
