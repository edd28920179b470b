using System;

/// <summary>
/// 平台相关的工具方法
/// </summary>
public class PlatformUtility
{
	/// <summary>
	/// 32位16进制的唯一标识(不带连字符)
	/// </summary>
	public static string GenerateGUID()
	{
		return Guid.NewGuid().ToString("N");
	}
}
