using UnityEngine;

/// <summary>
/// 按钮文字在两种文本间切换：Refresh(0) 用 key，Refresh(1) 用 key1
/// (如考试结束：通过时“下一关”，未通过时“再试一次”)
/// </summary>
public class BtnTextPairHelper : MonoBehaviour
{
	public LanguageBtnKey key = LanguageBtnKey.dialog_button_next;
	public LanguageBtnKey key1 = LanguageBtnKey.dialog_button_tryagain;

	public void Refresh(int index)
	{
		LanguageTextPair.Fill(this, index == 0 ? key : key1);
	}
}
