/*
 * The daily sign-in. OnRequest shows the panel when the player hasn't signed in today. Seven days
 * make a round: signing in the day after the last sign-in moves on a day (after the seventh the
 * round starts again), any later day starts at day one. Each day gives its coins. The sign-in is
 * kept in PlayerInfo's SignInJsonObject (dayNum, isTodaySignIn, signInNum), which the user data
 * file saves, so the panel shows once a day.
 */
using System;
using UnityEngine;
using MiniJson;

public class EveryDaySignInPanel : MonoBehaviour
{
	private const string PANEL_PATH = "GUI/EveryDaySignInPanel";

	private static int[] REWARD_COINS = { 10, 20, 30, 40, 50, 60, 100 };

	private static EveryDaySignInPanel instance_ = null;

	public UILabel titleLab;
	/// <summary>
	/// The seven days, each a sprite showing its SignState with a "Label" child showing its coins.
	/// </summary>
	public UISprite[] days;
	public UIButton signBtn;

	private UIComponent component_;
	private int signInNum_;

	public static void OnRequest()
	{
		if (instance_ != null || PlayerInfo.GetInstance().IsTodaySignIn)
		{
			return;
		}
		GameObject go = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		instance_ = go.GetComponent<EveryDaySignInPanel>();
		instance_.Init();
	}

	private void Init()
	{
		component_ = GetComponent<UIComponent>();

		int lastDay = PlayerInfo.GetInstance().SignInJsonObject.Get("dayNum").TryGetInt(0);
		bool bGoOn = lastDay == DateTime.Now.AddDays(-1).DayOfYear;
		signInNum_ = bGoOn ? PlayerInfo.GetInstance().SignInNum % REWARD_COINS.Length + 1 : 1;

		titleLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_signIn_title.ToString());
		string rewardStr = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_signIn_rewardCion.ToString());
		for (int i = 0; i < days.Length; i++)
		{
			SignState state = SignState.NONE;
			if (i + 1 < signInNum_)
			{
				state = SignState.SIGNED;
			}
			else if (i + 1 == signInNum_)
			{
				state = SignState.CURSIGN;
			}
			days[i].spriteName = "signIn_" + state.ToString();
			days[i].transform.Find("Label").GetComponent<UILabel>().text = string.Format(rewardStr, REWARD_COINS[i]);
		}
		EventDelegate.Add(signBtn.onClick, OnSignIn);
	}

	private void OnSignIn()
	{
		if (PlayerInfo.GetInstance().IsTodaySignIn)
		{
			return;
		}
		JsonValue sign = JsonValue.Object();
		sign.Add("dayNum", DateTime.Now.DayOfYear);
		sign.Add("isTodaySignIn", true);
		sign.Add("signInNum", signInNum_);
		PlayerInfo.GetInstance().SignInJsonObject = sign;
		PlayerInfo.GetInstance().Save();
		PlayerInfo.GetInstance().AddCoin(REWARD_COINS[signInNum_ - 1], false);
		component_.End();
	}

	void OnDestroy()
	{
		if (instance_ == this)
		{
			instance_ = null;
		}
	}
}
