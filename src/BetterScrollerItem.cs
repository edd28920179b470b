/*
 * A slot in the scroller's table that fills itself from a prefab when it comes within the
 * scroller's range widened by safeCheck, and empties itself when it leaves that range. bWidget
 * true means the slot is empty and may load; LoadItem clears the flag and UnLoadItem sets it
 * again.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class BetterScrollerItem : MonoBehaviour {
	public int index = 0;

	[HideInInspector]
	public bool bOutSide = true;

	public bool bWidget = true;

	Vector2 size;
	Vector3 localPos_;


	BetterScroller scroller_;
	float safeCheck_;
	UIWidget widget_;
	float top_;
	float bottom_;

	bool bReadyDel_;

	GameObject newObj;

	public void Init() {
		widget_ = GetComponent<UIWidget>();

		size = new Vector2(widget_.width, widget_.height);
		
		scroller_ = GetComponentInParent<BetterScroller>();
		safeCheck_ = scroller_.safeCheck;

		localPos_ = transform.localPosition;
	}

	void Start()
	{
		Vector3 v = localPos_;
		v.x = 0;
		transform.localPosition = v;
	}

	public void UnLoadItem()
	{
		if (scroller_.DelFunc != null)
		{
			scroller_.DelFunc(gameObject, index);
		}

		MyMathf.PurgeChildren(gameObject, false, false);


		InitSelf(true,index);
	}

	public void LoadItem()
	{
		// AddFunc supplies the template only when no perObj is set.
		GameObject obj = (scroller_.perObj == null && scroller_.AddFunc != null)
			? scroller_.AddFunc(gameObject, index)
			: scroller_.perObj;

		newObj = NGUITools.AddChild(gameObject, obj);

		InitSelf(false, index);
	}

	public void UpdateItem()
	{
		if (scroller_.UpdateFunc != null)
		{
			scroller_.UpdateFunc(newObj,index);
		}
	}

	void InitSelf(bool bWidget,int index)
	{
		this.bWidget = bWidget;
		this.index = index;
	}

	// Update is called once per frame
	void Update () {
		top_ = transform.localPosition.y + size.y;
		bottom_ = transform.localPosition.y;
		
		// A slot is out of range only when all of it lies above top or below bottom by more than
		// safeCheck; e.g. y 500 and height 200, against a range of 200 to 1480 with safeCheck 100,
		// stays inside.
		bOutSide =(bottom_ > scroller_.top + safeCheck_) || (top_ < scroller_.bottom - safeCheck_);

		if (!bWidget && bOutSide)
		{
			if (transform.childCount != 0)
			{
				UnLoadItem();
			}
		}

		if (bWidget && !bOutSide)
		{
			if (transform.childCount == 0)
			{
				LoadItem();
				UpdateItem();
			}
			
		}
	} 
}
