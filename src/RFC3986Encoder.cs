/*
 * Percent-encodes the UTF-8 bytes of a string. For example, a space becomes %20 and é becomes
 * %C3%A9; null or empty input gives an empty string.
 */
using System.Text;

/// <summary>
/// 按RFC3986做百分号编码：只保留 A-Z a-z 0-9 - _ . ~，其它字节(UTF-8)编码为%XX
/// </summary>
public class RFC3986Encoder
{
	public static string UrlEncode(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return string.Empty;
		}
		StringBuilder sb = new StringBuilder();
		foreach (byte b in Encoding.UTF8.GetBytes(value))
		{
			char c = (char)b;
			// Bytes of 0x80 and above never fall in these ranges, so every byte of a multi-byte
			// character is encoded.
			if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
			{
				sb.Append(c);
			}
			else
			{
				sb.Append('%').Append(b.ToString("X2"));
			}
		}
		return sb.ToString();
	}
}
