/*
 * Enums whose member names act as keys for localized text, grouped by screen: basic dialogs,
 * buttons, titles, content, transcripts, PK duels, link, prompts, bag, errors, balloons and tasks,
 * plus the supported language settings. Most groups start at 1 with null_key, so zero is not a
 * named key in them; the transcript and error groups start at zero instead. Some names appear in
 * more than one group with different numbers, so a key's value only means something together with
 * its enum type.
 */
using System;

[Serializable]
public enum LanguageSettingKeys
{
    /// <summary>
    /// No values are given, so zh_cn is 0, tw is 1 and en is 2.
    /// </summary>
    zh_cn,
    tw,
    en,
}

[Serializable]
public enum LanguageBasicKey
{
    /// <summary>
    /// Later members count on from 1, so dialog_button_close is 2, dialog_button_enter is 3 and
    /// dialog_level_btn_exam works out to 18.
    /// </summary>
    null_key = 1,
    dialog_button_close,
    dialog_button_enter,
    dialog_confirm_title,
    dialog_no_enough_coin,
    dialog_button_yes,
    dialog_button_no,
    dialog_button_share,
    dialog_button_receive,
    dialog_button_received,
    dialog_button_goback,
    dialog_button_continue,
    dialog_button_again,
    dialog_button_tryagain,
    dialog_title_score,
    dialog_button_result,
    dialog_button_next,
    dialog_level_btn_exam,
    dialog_tip_addCoin_format,
    dialog_tip_decCoin_format,
    dialog_prompt_neterror_sendagain,
    dialog_prompt_rankrror_sendagain,
    dialog_prompt_clicked_again_quit,
    dialog_buy_hint_info,
    dialog_buy_right_answer,
    dialog_buy_delete_wrong,
    dialog_buy_time,
    dialog_idiom_mean,
    dialog_idiom_from,
    dialog_rank_title,
    dialog_rank_rankUpdataTip,
    dialog_rank_rankNum,
    dialog_rank_score,

    /// <summary>
    /// The implicit count continues here. Inserting a member above shifts every later value, which
    /// would change any number already stored or serialized.
    /// </summary>
    guess_title,
    exam_title,
    exam_label_rightnum,
    exam_label_oddtime,
    quiz_title,
    quiz_title_dekaron,
    quiz_label_score,
    link_title_dekaron,
    flybird_title_dekaron,
    mole_title_dekaron,
    ballute_title_dekaron,

    dekaron_mole_deblock_tip,
    dekaron_quiz_deblock_tip,
    dekaron_ballute_deblock_tip,
    dekaron_link_deblock_tip,
    dekaron_flybird_deblock_tip,
    dekaron_mole_tip_btn,
    dekaron_quiz_tip_btn,
    dekaron_ballute_tip_btn,
    dekaron_link_tip_btn,
    dekaron_flybird_tip_btn,

    dekaron_no_heart,
    dialog_signIn_title,
    dialog_signIn_rewardCion,
    tips_noNet,
    dialog_chapter_prompt_exam_passed,
    dialog_chapter_prompt_exam_end,
    dialog_tips_cdkey_succeed,
    dialog_tips_cdkey_failed,
    dialog_tips_cdkey_passed,
    dialog_couldnt_write_file,
    dialog_share_content_imgguess,
    dialog_share_content_rank,
    dialog_share_content_challenge,
    dialog_share_content_pkSuccess,
    dialog_share_content_stories,
	dialog_share_content_match_over,
    stories_gril_say,
    stories_boy_say,
    stories_free_gril_say,
    stories_free_boy_say,

    login_button_qq,
    login_button_qihoo,
    login_button_immediately
}

public enum LanguageBtnKey
{
    null_key = 1,
    /// <summary>
    /// Here dialog_level_btn_exam is explicitly 2, while the same name is 18 in LanguageBasicKey;
    /// dialog_button_yes then follows as 3.
    /// </summary>
    dialog_level_btn_exam = 2,
    dialog_button_yes,
    dialog_button_no,
    // 分享奖励参数
    dialog_button_share,
    dialog_button_receive,
    dialog_button_received,
    dialog_button_goback,
    dialog_button_continue,
    dialog_button_again,
    dialog_button_tryagain,
    dialog_button_result,
    dialog_button_next,
    /// <summary>
    /// dialog_button_sure is 14 and appears only in this group, not in LanguageBasicKey.
    /// </summary>
    dialog_button_sure,
    // 更多参数
    dialog_button_appraise,
    dialog_button_feedback,
    dialog_button_logoff,
    dialog_button_keyexchange,
    dialog_button_cancel,
    dialog_button_exchange,
    dialog_button_share_WechatTimeline,
    dialog_button_share_WechatFriend,
    dialog_button_share_QzoneShare,
    dialog_button_share_QQfriend,
}

public enum LanguageTitleKey
{
    null_key = 1,
    /// <summary>
    /// Titles start at 2 after null_key, so dialog_title_rank_myRank ends up as 11.
    /// </summary>
    dialog_title_exam_passed = 2,
    dialog_title_exam_failed,
    dialog_title_sign,
    dialog_title_cdkey_input,
    dialog_title_cdkey_exchange_giftbag,
    dialog_title_setting_feedback,
    dialog_title_invitation,
	dialog_title_totalrank,
	dialog_title_weekrank,
	dialog_title_rank_myRank,
}

public enum LanguageContentKey
{
	null_key = 1,
	dialog_content_help = 2,
    dialog_content_login = 3,
}

/// <summary>
/// 成语关卡运行game语言枚举
/// </summary>
[Serializable]
public enum LanguageTranscriptKey
{
	/// <summary>
	/// Unlike most groups, null_key is zero here, so a default LanguageTranscriptKey is null_key.
	/// </summary>
	null_key = 0,
	transcript_text_right_answers = 1,
	transcript_btn_play_again = 2,
	transcript_prompt_nice = 3,
	transcript_text_getscore = 4,
	transcript_text_wrong_answers = 5,

}

/// <summary>
/// pk賽语言枚举
/// </summary>
[Serializable]
public enum LanguagePKGameKey
{
    null_key = 1,

    /// <summary>
    /// Every PK key has an explicit value running from 2 to 27, so reordering these lines keeps the
    /// numbers unchanged.
    /// </summary>
    pk_into_if = 2,         // dialog 界面的战绩文字
    pk_score = 3,           // 挑战场景的挑战界面分数
    pk_win = 4,             // 得分高胜利    
    pk_fail = 5,            // 得分低失败
    pk_dogfall = 6,         // 平局
    pk_waiting = 7,         // Count down
    pk_look_rival = 8,      // view player

    pk_look_cooling = 9,        // view player cooling

    pk_attack = 10,              // challenge button
    pk_defence = 11,            // Defending
    pk_revenge = 12,            // Take revenge
    pk_revenged = 13,           // Revenged
    pk_spend_coin = 14,         // need coins

    pk_upload = 15,             // upload player score
    pk_remove = 16,             // remove player score
    pk_create = 17,             // create player name
    pk_coin_num = 18,           // rewards coin num

    /// <summary>
    /// The four time-difference keys run from 19 to 22, ordered from days down to seconds.
    /// </summary>
    pk_diffTime_days = 19,      // diff time days
    pk_diffTime_hours = 20,     // diff time hours
    pk_diffTime_minutes = 21,   // diff time minutes
    pk_diffTime_seconds = 22,   // diff time seconds
    pk_unlock = 23,             // unlock pk game

    pk_rank_total_grade = 24,   // 总等级最高
    pk_rank_total_winrate = 25, // 总胜率最高
    pk_rank_week_grade = 26,    // 周等级最高
    pk_rank_week_winrate = 27,  // 周胜率最高
}

[Serializable]
public enum LanguageLinkKey
{
    null_key = 1,
    link_title = 2,
    link_time_title = 3,
    link_score_title = 4,
    link_pass_game = 5,
    link_time_over = 6,
    link_buy_time = 7,
    link_combos_score = 8,
    link_buy_prompt = 9,
    link_no_find_wrong = 10,
    link_pair_success = 11,
}

public enum LanguagePromptKey
{
	null_key = 1,
	dialog_prompt_link_btnremove_fail = 2,
}

//背包界面对应Key
[Serializable]
public enum LanguageBagKey
{
	null_key = 1,

	bagcell_name = 2,
	bagcell_desc = 3,

	prop_buyProp = 4,
	prop_useProp = 5,

	/// <summary>
	/// The 1001–1005 suffixes match BagType PromptInfo through Revive in the name only; the enum
	/// values themselves are 6–10 here and 11–15 for the descriptions.
	/// </summary>
	bagcell_name_1001 = 6,
	bagcell_name_1002 = 7,
	bagcell_name_1003 = 8,
	bagcell_name_1004 = 9,
	bagcell_name_1005 = 10,

	bagcell_desc_1001 = 11,
	bagcell_desc_1002 = 12,
	bagcell_desc_1003 = 13,
	bagcell_desc_1004 = 14,
	bagcell_desc_1005 = 15,

}

//Game中的异常提示
[Serializable]
public enum LanguageGameError
{
	/// <summary>
	/// game_notFindError is zero, so an unset LanguageGameError equals it.
	/// </summary>
	game_notFindError = 0,

    pk_no_room = 1,

    sdk_buy_success = 2,
    sdk_buy_fail = 3,
}

[Serializable]
public enum LanguageBalluteKey
{
	/// <summary>
	/// Balloon keys are explicit from 1 to 10, with 9 as the completion-pass key.
	/// </summary>
	null_key = 1,

	//气球匹配语言
	ballute_combo_score = 2,

	// Prop提示
	ballute_buff_crazy = 3,
	ballute_buff_frozen = 4,

	// 找不到提示
	ballute_noFind_config = 5,

	// 成语数
	ballute_phrase_count = 6,
	ballute_complete_curLevel = 7,

	ballute_time_over = 8,
	ballute_pass_curLevel = 9,
	
	//成语不正确
	ballute_not_rightAns =10,
}

// Task描述语言枚举
[Serializable]
public enum LanguageTaskKey
{
    null_key = 1,
    task_daytask_name = 2,
    /// <summary>
    /// task_achieve_name and task_achieve_desc take 3 and 4 implicitly, so the explicit 5 that
    /// follows leaves no gap.
    /// </summary>
    task_achieve_name,
    task_achieve_desc,
    task_notify_daytask = 5,
    task_notify_achieve = 6,
    task_attendance_success = 7,
    task_attendance_coin = 8,
}
