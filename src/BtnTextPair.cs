using UnityEngine;

/// <summary>
/// 用 LanguageBtnKey 的文本填充按钮上的 UILabel
/// </summary>
public class BtnTextPair : MonoBehaviour
{
	public LanguageBtnKey key = LanguageBtnKey.null_key;

	public void Refresh()
	{
		LanguageTextPair.Fill(this, key);
	}
}
