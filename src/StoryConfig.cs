/*
 * Identifies one story by chapter id, story id and index within that id. From these it derives a
 * global number, passed and end states, and the next story to play. Chapter data comes lazily from
 * LevelManager, which must be ready before TotalIndex, ChapterConfig or the state checks are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryConfig
{
	int id_;
	//同一个 level 里有不同的story
	//有两个关卡（章节） id为1与2 分别有3个与2个story
	//那么判断哪个关卡要去到积分配置的关卡即可
	//如果两个关卡都有id为1的story 游戏关卡根据id 积压的配置就会产生冲突
	int charpterId_;
	ChapterConfig chapterConfig_;

	ModeType mode_;
	GameType type_;

	int difficulty_;
	int index_;
	int totalIndex_ = -1;

	public StoryConfig(ModeType mode, GameType type)
	{
		mode_ = mode;
		type_ = type;
	}

	//游戏
	public StoryConfig(ChapterConfig charpterConfig, int id,int index , string name)
	{
		chapterConfig_ = charpterConfig;
		charpterId_ = chapterConfig_.Id;
		id_ = id;
		index_ = index;

		// name has the form Type_difficulty, so Quiz_2 gives GameType.Quiz and difficulty 2; a
		// missing part or an unknown type throws.
		string[] strs = name.Split('_');

		type_ = (GameType)Enum.Parse(typeof(GameType), strs[0]);
		difficulty_ = int.Parse(strs[1]);
	}

	public StoryConfig(int chapterId, int storyId,int index)
	{
		charpterId_ = chapterId;
		id_ = storyId;
		index_ = index;
		mode_ = ModeType.EASY;
	}

	/// <summary>
	/// Orders by chapter, then story id, and ignores index.
	/// </summary>
	public int Compare(StoryConfig other)
	{
		if (CharpterId < other.CharpterId || (CharpterId == other.CharpterId && id_ < other.Id))
			return -1;
		else if (CharpterId == other.CharpterId && id_ == other.Id)
			return 0;
		else if (CharpterId > other.CharpterId || (CharpterId == other.CharpterId && id_ > other.Id))
			return 1;
		return 0;
	}

	/// <summary>
	/// Works like Compare, but ties on chapter and id are broken by index.
	/// </summary>
	public int SecondCompare(StoryConfig other)
	{
		if (CharpterId < other.CharpterId || (CharpterId == other.CharpterId && id_ < other.Id) || (CharpterId == other.CharpterId && id_ == other.Id && index_ < other.index_))
			return -1;
		else if (CharpterId == other.CharpterId && id_ == other.Id && index_ == other.index_)
			return 0;
		else if (CharpterId > other.CharpterId || (CharpterId == other.CharpterId && id_ > other.Id) || (CharpterId == other.CharpterId && id_ == other.Id && index_ > other.index_))
			return 1;
		return 0;
	}

	public int TotalIndex
	{
		get
		{
            // -1 means not yet computed. Example: chapters 1 and 2 hold 3 and 2 stories, so story
            // id 1 of chapter 3 gets 3 + 2 + 1 + 1 = 7; chapter ids are assumed to run from 1
            // without gaps.
            if (totalIndex_ == -1)
            {
                var mgr = LevelManager.GetInstance();
                var total = 0;
                for (var i = 1; i < CharpterId; ++i)
                {
                    total += mgr.GetCharpterConfig(i).GetStorys().Count;
                } 
                total += Id;

                totalIndex_ = total + 1;

            }
			return totalIndex_;
		}
	}

	public int Id
	{
		get
		{
			return id_;
		}
	}

	public int CharpterId
	{
		get
		{
			// A zero id is treated as unset and is read from the chapter config instead.
			if (charpterId_ == 0)
			{
				return chapterConfig_.Id;
			}
			return charpterId_;
		}
	}

	public ChapterConfig ChapterConfig
	{
		get
		{
			if (chapterConfig_ == null && CharpterId != 0)
			{
				var config = LevelManager.GetInstance().GetCharpterConfig(CharpterId);
				chapterConfig_ = config;
			}
			return chapterConfig_;
		}
	}

	public ModeType Mode
	{
		get
		{
			return mode_;
		}
	}

	public GameType Type
	{
		get
		{
			return type_;
		}
	}

	public int Difficulty
	{
		get
		{
			return difficulty_;
		}
	}

	public int Index
	{
		get
		{
			return index_;
		}
	}

	public bool IsPassedStory()
	{
		var pConfig = LevelManager.GetInstance().GetPlayerStoryConfig();
		// The player's current position counts as passed too.
		return pConfig.SecondCompare(this) >= 0;
	}

	public bool IsNowPlaying()
	{
		var pConfig = LevelManager.GetInstance().GetPlayerStoryConfig();
		return pConfig.Compare(this) == 0;
	}

	public bool IsEndStory()
	{
		return id_ == ChapterConfig.GetSecondStoryCount() - 1 && ChapterConfig.IsEndChapter();
	}

	public bool IsEndSecondStory(int id = -5)
	{
        // -5 is the sentinel for using this story's own id.
        id = id != -5 ? id : id_;
        return index_ == ChapterConfig.GetStoryByLevel(id).Count - 1;

	}

	public List<StoryConfig> GetAllStoryConfig()
	{
		return ChapterConfig.GetStoryByLevel(id_);
	}

	public bool IsEndOfChapter()
	{
		return id_ == LevelManager.GetInstance().GetCharpterConfig(charpterId_).GetStoryCount() - 1;
	}

	public bool IsOverEnd(int id)
	{
		return id > ChapterConfig.GetSecondStoryCount() - 1 && ChapterConfig.IsEndChapter();
	}

    /// <summary>
    /// Example: id 2, index 0, where id 2 has two entries, is not at its last index, so the result
    /// is (2, 1). At the last index it moves to id 3, index 0. From a chapter's last story it moves
    /// to the next chapter's first, and the final story of the final chapter returns itself.
    /// </summary>
    public StoryConfig GetNextStory()
    {
		int id = id_ == -1 ? id_ + 1 : id_;

        int index = index_ + 1;
		if (IsOverEnd(id_ + 1) && IsEndSecondStory(id))
		{
			return this;
		}
		else if (IsEndOfChapter() && IsEndSecondStory(id))
		{
			return LevelManager.GetInstance().GetCharpterConfig(ChapterConfig.GetNextChapterId()).GetStoryByLevelNSecondLevel(0, 0);
		}
		else if (IsEndSecondStory(id))
		{ 
			return ChapterConfig.GetStoryByLevelNSecondLevel(id_ + 1, 0);
		}
		else
		{
			return ChapterConfig.GetStoryByLevelNSecondLevel(id, index);
		}
    }
}
