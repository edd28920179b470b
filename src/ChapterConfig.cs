/*
 * Builds one chapter from its JSON entry. Init reads the chapter ID, the next chapter ID and a
 * nested levels array, turning each inner string into a StoryConfig keyed by its outer index. The
 * getters return stories by outer level and inner position. IsEndChapter treats a next ID of -1 as
 * the last chapter.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 章节categoryconfig在 json配制文件里面，章节的具体格式如下
///	"contents":[
//				{"id":122,
//					"enable":true,"nextChapterId":20000, "randomMap":-1,	//章节ID,所属ID,下一章节ID,
//					
//					"levels":[
//					{"0":"plotLevel","1":"treLevel","2":"51","3":"legcLevel"}	//每一关
//				}			
//			]		
/// categoryconfig 也作为 章节 和 故事
///  章-》节-》游戏
/// </summary>
public class ChapterConfig {
		
	private int id_;										/** 章节的ID */	
	private int nextChapterId_;								/** 章节完成后， 进入的下个章节的ID */	
	private Dictionary<int, List<StoryConfig>> storyDict_
		= new Dictionary<int, List<StoryConfig>>();			/** 章节下的故事列表 */
	
	
	public ChapterConfig(){}
	
	public void Init(MiniJson.JsonValue json){
		id_ = json.Get ("id").GetInt();
		nextChapterId_ = json.Get ("nextChapterId").GetInt();
			
		// For example, levels [["a","b"],["c"]] gives {0:[a,b], 1:[c]}, with each StoryConfig told
		// its chapter, outer index and inner index. GetStoryCount is then 2 and GetStorys returns
		// [a, c].
		MiniJson.JsonValue array = json.Get("levels");		
		
		for (int i = 0; i < array.GetLength(); i++) {
			if(!storyDict_.ContainsKey(i)){
				storyDict_[i] = new List<StoryConfig>();	
			}
			
			MiniJson.JsonValue secondjson = array.Get(i);
			for (int j = 0; j < secondjson.GetLength(); j++){
				
				StoryConfig config = new StoryConfig(this,i,j,secondjson.Get(j).GetString ());
				storyDict_[i].Add(config);
			}
		}

	}
	
	/// <summary>
	/// 获得章节ID
	/// </summary>
	/// <value>章节ID.</value>
	public int Id{
		get{
			return id_;
		}
	}
	
	/// <summary>
	/// 获得下个章节的ID
	/// </summary>
	/// <returns>The next chapter identifier.</returns>
	public int GetNextChapterId(){
		return nextChapterId_;
	}
	
	/// <summary>
	/// 获取章节中 一级 故事的数量
	/// </summary>
	/// <returns>The story count.</returns>
	public int GetStoryCount(){
		return storyDict_.Keys.Count;
	}
	
	/// <summary>
	/// 获取章节中 二级 故事的数量
	/// </summary>
	/// <returns>The second story count.</returns>
	public int GetSecondStoryCount(){
		return storyDict_.Values.Count;
	}

	/// <summary>
	/// 获得章节中一级故事的所有二级故事的第一个
	/// </summary>
	/// <returns>The storys.</returns>
	public List<StoryConfig> GetStorys(){
		List<StoryConfig> story = new List<StoryConfig>();
		foreach (var v in storyDict_.Values) {
			// Each level list must be non-empty, because v[0] throws on an empty one.
			story.Add (v[0]);
		}
		return story;
	}
	
	/// <summary>
	/// 获得某故事下的第一个的二级故事
	/// </summary>
	/// <returns>The story.</returns>
	/// <param name="level">Level.</param>
	public StoryConfig GetStory(int level){		
		return GetStoryByLevel(level)[0];
	}
	
	/// <summary>
	/// 获得某故事下的二级故事
	/// </summary>
	/// <returns>The story by level.</returns>
	/// <param name="level">Level.</param>
	public List<StoryConfig> GetStoryByLevel(int level){
		List<StoryConfig> list = new List<StoryConfig>();
		
		// On a miss TryGetValue sets list to null, so callers get null after the log.
		if(!storyDict_.TryGetValue(level,out list)){
			Debug.Log ("Coundnot find story id :" + level + "in chapter id :" + id_);
		}
		return list;		
	}
	
	/// <summary>
	/// 根据一级，二级故事的配制值，获得二级故事的配制
	/// </summary>
	/// <returns>The story by level neated by level.</returns>
	/// <param name="level">Level.</param>
	/// <param name="secondlevel">Secondlevel.</param>
	public StoryConfig GetStoryByLevelNSecondLevel(int level, int secondlevel){
		// A secondlevel of -1 means no inner story and returns null. Otherwise secondlevel must be
		// within the level's list; (0,1) on the example above gives b.
		if(secondlevel==-1) return null;
		
		//拷贝避免影响原列表
		List<StoryConfig> source = GetStoryByLevel(level);
		List<StoryConfig> list = source != null ? new List<StoryConfig>(source) : null;
		
		if(list!=null){
			return list[secondlevel];
		}
		return null;
	}
	
	/// <summary>
	/// 是否最后一个章节。
	/// </summary>
	/// <returns><c>true</c> if this instance is end chapter; otherwise, <c>false</c>.</returns>
	public bool IsEndChapter(){		
		return nextChapterId_ == -1;
	}
}
