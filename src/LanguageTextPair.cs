/*
 * Writes the localized text for an enum key into a UILabel on the owner, or in its children if the
 * owner has none. The name of the enum member is the lookup key in LanguageManager.
 */
using System;
using UnityEngine;

/// <summary>
/// 各 *TextPair 组件共用：把key对应的文本写到组件所在物体(或其子物体)的 UILabel 上。
/// key 为 null_key 或未定义时不改动标签(保留界面上原有的文字)。
/// </summary>
public static class LanguageTextPair
{
	public static void Fill(Component owner, Enum key)
	{
		// IsDefined rejects numbers cast to the enum that match no member.
		if (!Enum.IsDefined(key.GetType(), key) || key.ToString() == "null_key")
		{
			return;
		}
		UILabel label = owner.GetComponent<UILabel>();
		if (label == null)
		{
			label = owner.GetComponentInChildren<UILabel>();
		}
		if (label == null)
		{
			UnityEngine.Debug.Log("[LanguageTextPair] no UILabel on " + owner.name);
			return;
		}
		label.text = LanguageManager.GetInstance().GetText(key.ToString());
	}
}
