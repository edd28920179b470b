/*
 * Panels register here on opening and unregister on closing, and the list order is the stack
 * order, with the last entry on top. The static instance is set in Awake, so GetInstance returns
 * null until a UIManager has woken, and afterwards it returns the one that woke last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI根：打开的面板(UIComponent)栈，和根面板id的历史(返回上一个根面板用)。
/// 打开一个根面板(isRoot)时关闭其它所有面板，并记下它的rootId；
/// 关闭栈顶面板时，新的栈顶面板收到 OnResume。
/// </summary>
public class UIManager : MonoBehaviour
{
	private static UIManager instance_ = null;

	/// <summary>
	/// 弹出面板的父节点
	/// </summary>
	public Transform anchor;

	private Camera camera_;

	private List<UIComponent> components_ = new List<UIComponent>();
	private List<int> rootIds_ = new List<int>();

	public static UIManager GetInstance()
	{
		return instance_;
	}

	void Awake()
	{
		instance_ = this;
		// If no anchor is assigned, a child named Anchor is used, and failing that the manager's
		// own transform, so anchor is never null after Awake.
		if (anchor == null)
		{
			anchor = transform.Find("Anchor");
			if (anchor == null)
			{
				anchor = transform;
			}
		}
	}

	/// <summary>
	/// UI相机
	/// </summary>
	public new Camera camera
	{
		get
		{
			// The first Camera among the children is cached, and it is looked up again on each
			// read while none is found.
			if (camera_ == null)
			{
				camera_ = GetComponentInChildren<Camera>();
			}
			return camera_;
		}
	}

	public void PushUIComponent(UIComponent comp)
	{
		// A null panel or one already in the stack is ignored, so pushing twice neither lists it
		// twice nor closes the others again.
		if (comp == null || components_.Contains(comp))
		{
			return;
		}
		Transform trans = comp.transform;
		if (trans.parent == null)
		{
			// Setting Transform.parent keeps the world position, so the local position and scale
			// are saved and restored to keep the panel's own layout under anchor.
			Vector3 pos = trans.localPosition;
			Vector3 scale = trans.localScale;
			trans.parent = anchor;
			trans.localPosition = pos;
			trans.localScale = scale;
		}
		components_.Add(comp);

		if (comp.isRoot)
		{
			// 根面板替换整个界面
			foreach (UIComponent other in components_.ToArray())
			{
				// The loop runs over a copy, so it stays valid if End changes components_.
				if (other != comp && other != null)
				{
					other.End();
				}
			}
			// 回到历史中已有的根面板时，截掉它之后的历史
			int index = rootIds_.IndexOf(comp.rootId);
			// With history [1,3,5], pushing root id 3 finds index 1 and removes one entry, leaving
			// [1,3]. A root id of 0 is never recorded.
			if (index >= 0)
			{
				rootIds_.RemoveRange(index + 1, rootIds_.Count - index - 1);
			}
			else if (comp.rootId != 0)
			{
				rootIds_.Add(comp.rootId);
			}
		}
	}

	public void PopUIComponent(UIComponent comp)
	{
		int index = components_.IndexOf(comp);
		if (index < 0)
		{
			return;
		}
		// Only closing the top panel resumes the panel below it. Destroyed entries, which compare
		// equal to null in Unity, are dropped first so that OnResume never reaches one.
		bool wasTop = index == components_.Count - 1;
		components_.RemoveAt(index);
		components_.RemoveAll(c => c == null);
		if (wasTop && components_.Count > 0)
		{
			components_[components_.Count - 1].OnResume();
		}
	}

	/// <summary>
	/// 去掉当前根面板的id，返回上一个根面板的id(没有时返回0)
	/// </summary>
	public int GetPreRootIdRemove()
	{
		// With history [1,3,5] this gives 3 and leaves [1,3]. With fewer than two ids the history
		// is kept as it is.
		if (rootIds_.Count < 2)
		{
			return (int)RootIDEnum.NONE;
		}
		rootIds_.RemoveAt(rootIds_.Count - 1);
		return rootIds_[rootIds_.Count - 1];
	}

	public void ClearRootIdList()
	{
		rootIds_.Clear();
	}

	public void UnloadUnusedAssets()
	{
		System.GC.Collect();
	}
}
