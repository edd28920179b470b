/// <summary>
/// 各平台/审核期的开关。LevelManager.SetShareOff 按审核开关设置 AdShowOff(审核中关闭)；
/// 分享与广告同受这个审核开关控制，所以 ShareOff 与 AdShowOff 一致。
/// </summary>
public class PlatformSpecificContr
{
	private static PlatformSpecificContr instance_ = null;

	/// <summary>
	/// Starts true, so ads and sharing are off until AdShowOff is set. ShareOff reads this same
	/// field.
	/// </summary>
	private bool adShowOff_ = true;
	private string os_ = string.Empty;
	private int versionCode_ = 0;

	/// <summary>
	/// Creates the single instance on first call; later calls return the same object.
	/// </summary>
	public static PlatformSpecificContr Instance()
	{
		if (instance_ == null)
		{
			instance_ = new PlatformSpecificContr();
		}
		return instance_;
	}

	public bool ShareOff
	{
		get { return adShowOff_; }
	}

	public bool AdShowOff
	{
		get { return adShowOff_; }
		set { adShowOff_ = value; }
	}

	public string OS
	{
		set { os_ = value; }
	}

	public int VersionCode
	{
		set { versionCode_ = value; }
	}
}
