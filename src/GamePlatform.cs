/// <summary>
/// 发行渠道开关：决定用哪家广告。velnevia/velnevia_esa 用 Admob，gamebase 用广点通(GDT)。
/// </summary>
public class GamePlatform
{
	private static GamePlatform instance_ = null;

	/// <summary>
	/// Set to velnevia here, so IsAdmobAD returns true and IsGDTAD false while this default stands.
	/// </summary>
	private ChannelType channel_ = ChannelType.velnevia;

	public static GamePlatform GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new GamePlatform();
		}
		return instance_;
	}

	public bool IsAdmobAD()
	{
		// Both velnevia channels take the Admob branch.
		return channel_ == ChannelType.velnevia || channel_ == ChannelType.velnevia_esa;
	}

	public bool IsGDTAD()
	{
		return channel_ == ChannelType.gamebase;
	}
}
