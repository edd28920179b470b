using System;

/// <summary>
/// 发行渠道开关：决定用哪家广告。渠道是设置项，从环境变量 GAME_CHANNEL 读取(ChannelType的名字)，
/// 默认 velnevia。velnevia/velnevia_esa 用 Admob，gamebase 用广点通(GDT)。
/// </summary>
public class GamePlatform
{
	private static GamePlatform instance_ = null;

	private ChannelType channel_ = ChannelType.velnevia;

	public static GamePlatform GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new GamePlatform();
		}
		return instance_;
	}

	private GamePlatform()
	{
		string value = Environment.GetEnvironmentVariable("GAME_CHANNEL");
		ChannelType channel;
		if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, out channel))
		{
			channel_ = channel;
		}
	}

	public bool IsAdmobAD()
	{
		return channel_ == ChannelType.velnevia || channel_ == ChannelType.velnevia_esa;
	}

	public bool IsGDTAD()
	{
		return channel_ == ChannelType.gamebase;
	}
}
