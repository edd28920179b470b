/*
 * The dialogue panel: shows a TalkConfig line by line, who speaks and what is said. The next
 * button moves on; after the last line the panel closes and calls back.
 */
using UnityEngine;

public class TalkPanel : MonoBehaviour
{
	private const string PANEL_PATH = "GUI/TalkPanel";

	public UILabel nameLab;
	public UILabel contentLab;
	public UIButton nextBtn;

	private TalkConfig config_;
	private UIEventListener.VoidDelegate callFunc_;
	private int index_;
	private UIComponent component_;

	/// <summary>
	/// With no dialogue to show, it calls back at once and makes no panel.
	/// </summary>
	public static TalkPanel Create(TalkConfig config, UIEventListener.VoidDelegate callFunc)
	{
		if (config == null || config.Count == 0)
		{
			if (callFunc != null)
			{
				callFunc(null);
			}
			return null;
		}
		GameObject go = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		TalkPanel panel = go.GetComponent<TalkPanel>();
		panel.config_ = config;
		panel.callFunc_ = callFunc;
		panel.Init();
		return panel;
	}

	private void Init()
	{
		component_ = GetComponent<UIComponent>();
		EventDelegate.Add(nextBtn.onClick, OnNext);
		ShowLine();
	}

	private void ShowLine()
	{
		nameLab.text = config_.GetName(index_);
		contentLab.text = config_.GetContent(index_);
	}

	private void OnNext()
	{
		if (index_ >= config_.Count)
		{
			return;
		}
		index_++;
		if (index_ < config_.Count)
		{
			ShowLine();
			return;
		}
		component_.End();
		if (callFunc_ != null)
		{
			callFunc_(gameObject);
		}
	}
}
