/*
 * One row of TaskPanel: a daily task's or an achievement's name, its progress towards the next
 * star, its stars, the coins it pays, and a receive button while a star's reward is not yet taken.
 * Receiving pays the coins of every star reached and keeps them as rewarded in the task log.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour
{
	public UILabel nameLb;
	public UILabel progressLb;
	public UILabel starLb;
	public UILabel rewardLb;
	public UIButton receiveBtn;

	private TaskConfig config_;

	void Awake()
	{
		EventDelegate.Add(receiveBtn.onClick, OnReceive);
	}

	public void Init(TaskConfig config)
	{
		config_ = config;
		LanguageTaskKey key = config.Point == TaskSumPoint.Achieve ? LanguageTaskKey.task_achieve_name : LanguageTaskKey.task_daytask_name;
		nameLb.text = LanguageManager.GetInstance().GetText(string.Format(LanguageManager.GetInstance().GetText(key.ToString()), config.ID));
		Refresh();
	}

	private void Refresh()
	{
		progressLb.text = config_.CurValue + "/" + config_.NextValue;
		starLb.text = new string('★', config_.CurStar) + new string('☆', config_.MaxStar - config_.CurStar);
		rewardLb.text = config_.GetReward(Mathf.Max(config_.CurStar, config_.CoinStar + 1)).ToString();
		rewardLb.gameObject.SetActive(config_.CoinStar < config_.MaxStar);
		receiveBtn.gameObject.SetActive(config_.IsCanRecieve);
	}

	private void OnReceive()
	{
		int star = config_.CurStar;
		int coins = config_.GetReward(star);
		config_.CoinStar = star;
		TaskManager.GetInstance().GetLog().SetCoinStar(config_.Point, (TaskType)config_.ID, star);
		PlayerInfo.GetInstance().AddCoin(coins, false);
		Refresh();
	}
}
