/*
 * Turns a Unix time in seconds, given as a string, into how long ago it was, using the largest
 * whole unit that fits.
 */
using System;

/// <summary>
/// 把Unix时间(秒)换成“N天前/小时前/分钟前/秒前”
/// </summary>
public class UnixTimeToDeltaTime
{
	private static UnixTimeToDeltaTime instance_ = null;

	public static UnixTimeToDeltaTime Instance()
	{
		if (instance_ == null)
		{
			instance_ = new UnixTimeToDeltaTime();
		}
		return instance_;
	}

	public string GetDeltaStr(string unixTime)
	{
		long time;
		// Text that is not a number gives an empty string.
		if (!long.TryParse(unixTime, out time))
		{
			return string.Empty;
		}
		long delta = HTUtility.DateTimeToUnixTime(DateTime.Now) - time;
		// A time in the future counts as 0 seconds ago.
		if (delta < 0)
		{
			delta = 0;
		}
		// Integer division drops the remainder: 90000 seconds gives 1 day.
		if (delta >= 86400)
		{
			return Format(LanguagePKGameKey.pk_diffTime_days, "{0}天前", delta / 86400);
		}
		if (delta >= 3600)
		{
			return Format(LanguagePKGameKey.pk_diffTime_hours, "{0}小时前", delta / 3600);
		}
		if (delta >= 60)
		{
			return Format(LanguagePKGameKey.pk_diffTime_minutes, "{0}分钟前", delta / 60);
		}
		return Format(LanguagePKGameKey.pk_diffTime_seconds, "{0}秒前", delta);
	}

	private string Format(LanguagePKGameKey key, string def, long value)
	{
		string pattern = LanguageManager.GetInstance().GetText(key.ToString());
		// When the language table gives back the key itself, the built-in pattern is used instead.
		if (pattern == key.ToString())
		{
			pattern = def;
		}
		return string.Format(pattern, value);
	}
}
