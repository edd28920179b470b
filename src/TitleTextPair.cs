using UnityEngine;

/// <summary>
/// 用 LanguageTitleKey 的文本填充标题 UILabel：Refresh() 与 Refresh(0) 用 key，Refresh(1) 用 key1
/// </summary>
public class TitleTextPair : MonoBehaviour
{
	public LanguageTitleKey key = LanguageTitleKey.null_key;
	public LanguageTitleKey key1 = LanguageTitleKey.null_key;

	public void Refresh()
	{
		Refresh(0);
	}

	public void Refresh(int index)
	{
		LanguageTextPair.Fill(this, index == 0 ? key : key1);
	}
}
