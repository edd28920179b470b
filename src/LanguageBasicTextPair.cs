using UnityEngine;

/// <summary>
/// 用 LanguageBasicKey 的文本填充本物体(或子物体)上的 UILabel
/// </summary>
public class LanguageBasicTextPair : MonoBehaviour
{
	public LanguageBasicKey key = LanguageBasicKey.null_key;

	public void Refresh()
	{
		LanguageTextPair.Fill(this, key);
	}
}
