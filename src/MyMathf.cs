/*
 * Static helpers: in-place shuffling and random picks from lists using UnityEngine.Random, a
 * vector's angle, destroying a GameObject's children, and reading a JSON array into ints. The
 * random pickers and DequeueList return default(T) on a null or empty list instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

/// <summary>
/// 数学、随机与列表的辅助方法
/// </summary>
public static class MyMathf
{
	/// <summary>
	/// 打乱列表(原地)
	/// </summary>
	public static void confuseList<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			// Random.Range with ints excludes its maximum, so j runs over 0..i and every ordering
			// is equally likely, as in a Fisher–Yates shuffle.
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	/// <summary>
	/// 随机取一个，列表为空时返回默认值
	/// </summary>
	public static T GetRandomInList<T>(List<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// 随机取出一个并从列表中移除
	/// </summary>
	public static T GetRandomRemoveInList<T>(this List<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		int index = Random.Range(0, list.Count);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}

	/// <summary>
	/// 随机取count个不重复的(不改变原列表)
	/// </summary>
	public static List<T> GetRandomsInList<T>(this List<T> list, int count)
	{
		List<T> temp = new List<T>(list);
		List<T> result = new List<T>();
		// Returns min(count, list.Count) items taken from distinct positions. A count of 0 or less
		// gives an empty list, and equal values in the source can still appear twice.
		while (count-- > 0 && temp.Count > 0)
		{
			result.Add(temp.GetRandomRemoveInList());
		}
		return result;
	}

	/// <summary>
	/// 取出第一个并从列表中移除
	/// </summary>
	public static T DequeueList<T>(List<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		T item = list[0];
		// RemoveAt(0) shifts every remaining element down one place.
		list.RemoveAt(0);
		return item;
	}

	/// <summary>
	/// 方向与x轴正方向的夹角(度)，范围(-180, 180]
	/// </summary>
	public static float GetAngle(Vector2 dir)
	{
		// For example, (0,-1) gives -90 and (-1,0) gives 180.
		return (float)(System.Math.Atan2(dir.y, dir.x) * 180.0 / System.Math.PI);
	}

	/// <summary>
	/// 销毁所有子物体；immediate立即销毁(编辑器下)，detach先脱离父节点使childCount立即归零
	/// </summary>
	public static void PurgeChildren(GameObject root, bool immediate, bool detach)
	{
		if (root == null)
		{
			return;
		}
		Transform trans = root.transform;
		// Children are collected first because detaching one changes childCount and the child
		// indexes while the loop runs.
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < trans.childCount; i++)
		{
			children.Add(trans.GetChild(i).gameObject);
		}
		foreach (GameObject child in children)
		{
			if (detach)
			{
				child.transform.parent = null;
			}
			if (immediate)
			{
				Object.DestroyImmediate(child);
			}
			else
			{
				Object.Destroy(child);
			}
		}
	}

	public static void ParseJsonIntArray(out int[] result, JsonValue array)
	{
		// A null array gives an empty result. An object node gives one 0 per key, because
		// GetLength counts keys while Get(int) returns a null node outside arrays.
		result = new int[array == null ? 0 : array.GetLength()];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = array.Get(i).GetInt();
		}
	}
}
