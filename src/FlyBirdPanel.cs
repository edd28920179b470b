/*
 * Runs one round of the flying word game. Create instantiates the prefab and sets level, mode and
 * opponent before Start runs. Start builds a shuffled phrase pool, wires the bird and pillar
 * controllers to this panel's callbacks, and freezes the scrolling world. The pillar controller
 * pulls blocks through Dispose, which enqueues phrases via AddPhrase; IsNext checks a touched
 * block against the queue front and scores it. Update advances a clock that fires timed tasks, the
 * first of which starts play, and the round ends in IsGameEnd or BirdDead with a result panel
 * chosen by mode.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(UIComponent))]
public class FlyBirdPanel : MonoBehaviour {
	private static string GUI_PATH = "FlyBird/FlyBirdPanel";
	
	/// <summary>
	/// Holds the panel that most recently ran Awake.
	/// </summary>
	public static FlyBirdPanel GetInstance() {
		return instance_;
	}
	
	/// <summary>
	/// Fields are written after Instantiate returns, so Awake cannot see them, but Start, which
	/// Unity runs later, can.
	/// </summary>
	public static FlyBirdPanel Create(int level, ModeType mode, 
		OpponentInfo opponentInfo = null)
	{
		GameObject parent = (GameObject)Instantiate(Resources.Load(GUI_PATH));
		
		FlyBirdPanel panel = parent.GetComponent<FlyBirdPanel>();
		panel.curLevel_ = level;
		panel.curModule_ = mode;
		panel.opponentInfo_ = opponentInfo;
		
		return panel;
	}
	
	/// <summary>
	/// Match variant: the mode is forced to MATCH, and the bell flag is handed on to the match
	/// result panel.
	/// </summary>
	public static FlyBirdPanel Create(int level, 
		 MatchOpponentInfo matchOpponentInfo = null, bool bBell = false)
	{
		GameObject parent = (GameObject)Instantiate(Resources.Load(GUI_PATH));
		
		FlyBirdPanel panel = parent.GetComponent<FlyBirdPanel>();
		panel.curLevel_ = level;
		panel.curModule_ = ModeType.MATCH;
		panel.matchOpponentInfo_ = matchOpponentInfo;
		panel.bBell_ = bBell;
		
		return panel;
	}
	
	/// <summary>
	/// With no opponent the player is creating a challenge; with one they are answering it, so a
	/// different result panel is shown.
	/// </summary>
	private void CreatePKOverPanel()
	{
		if(opponentInfo_ == null) {
			PKCreateOverPanel.Create(totalScore_, GameType.FlyBird, 0);
		}else{
			PKChallengeOverPanel.Create(totalScore_, 
				GameType.FlyBird, opponentInfo_, 0, 0);
		}
		
	}
	
	/// <summary>
	/// The heartbeat is stopped before the result panel opens.
	/// </summary>
	private void CreateMatchOverPanel()
	{
		StopHeartbeatComponent();
		MatchOverPanel.Create(totalScore_, MatchType.FlyBird, 
			matchOpponentInfo_, GetMatchAddScore(), 0, bBell_);
	}
	
	/// <summary>
	/// A heartbeat runs only in a match against a known opponent whose rank is below the player's
	/// MatchRank. When the heartbeat reports a stop, bHeartStop_ makes BirdDead skip its own result
	/// panel.
	/// </summary>
	private void StartHeartbeatComponent()
	{
		if(curModule_ == ModeType.MATCH && matchOpponentInfo_ != null &&
			PlayerInfo.GetInstance().MatchRank> matchOpponentInfo_.rank) {
			heartbeat_ = gameObject.AddComponent<MatchHeartbeatManager>();
			heartbeat_.StartHeartbeat(
				PlayerInfo.GetInstance().GpId, 
				PlayerInfo.GetInstance().MatchRank,
				matchOpponentInfo_.gpId, 
				matchOpponentInfo_.rank,
			new FunDelegate.BoolDelegate(delegate(bool bl) {
				Debug.Log("~~~~~~~~~~~~~~~~~~~~~~已经停止啦！");
				bHeartStop_ = true;
				SetIsStop(bl);
			}));
		}
	}
	
	private void StopHeartbeatComponent()
	{
		if(heartbeat_ != null) {
			heartbeat_.StopHeartbeat();
		}
	}
	
	/// <summary>
	/// In NET and MATCH the score label is redirected to the PK header's lScore, so every later
	/// score update writes there.
	/// </summary>
	private void InitPKUI()
	{
		if(curModule_ == ModeType.NET || curModule_ == ModeType.MATCH) {
			vsObj.SetActive(true);
			scoreObj.SetActive(false);
			pkUIPanel.SetActive(true);
			wordietems.relativeOffset = new Vector2(0, -0.13f);
			lbScore = lScore;
			
			InitPKInfo();
		}
	}
	
	/// <summary>
	/// Head sprites come from the title config of each side's chapter. Without a match opponent,
	/// the right side shows placeholder text.
	/// </summary>
	private void InitPKInfo()
	{
		lName.text = PlayerInfo.GetInstance().Name;
		
		lHeadPic.gameObject.SetActive(false);
		lHeadSpr.gameObject.SetActive(true);
		int id = PlayerInfo.GetInstance().CurChapterId; 
		ExperienceTitleConfig config = 
			ExperienceTitleManager.Instance().GetConfigForId(id);
		lHeadSpr.spriteName = config.Head;
		
		
		if(matchOpponentInfo_ != null) {
			rHeadPic.gameObject.SetActive(false);
			rHeadSpr.gameObject.SetActive(true);
			config = ExperienceTitleManager.Instance().
				GetConfigForId(matchOpponentInfo_.chapter);
			rHeadSpr.spriteName = config.Head;
			
			rName.text = matchOpponentInfo_.nickName;
			rScore.text = string.Empty + matchOpponentInfo_.score;
		}else{
			rName.text = "待挑战";
			rScore.text = "???";
		}
	}
	
	private void SetWidgetEnabled()
	{
		if(curModule_ == ModeType.NET || curModule_ == ModeType.MATCH) {
			GameObject coinObj = GameObject.FindWithTag("CoinBtnWidget");
			GameObject backObj = GameObject.FindWithTag("BtnGoBackWidget");
			
			if(coinObj != null) {
				coinObj.SetActive(false);
			}
			
			if(backObj != null) {
				backObj.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The suspend hook freezes or resumes every scrolling controller and also calls the bird's
	/// SetIsStop2.
	/// </summary>
	private void Awake()
	{
		GetComponent<UIComponent>().SuspendFunc = 
			new UIComponent.SuspendDelegate(delegate (bool value) {
			SetIsStop(value);
			birdFlyCtrler.SetIsStop2(value);
		});
		
		instance_ = this;
	}
	
	/// <summary>
	/// Init must run before InitGUI and InitEvent, which read lvConfig_. InitGUI must run before
	/// InitEvent, because pillarCtrler.Init builds pillars through addAnswerFunc, and those builds
	/// fill infoQueue_, whose front InitEvent then peeks.
	/// </summary>
	private void Start()
	{	
		InitPKUI();			// 很重要，PK要在最前面
		Init();
		InitGUI();
		InitEvent();
		InitModule();
		
		AddPhrase();
		SetWidgetEnabled();
		
		if(curModule_ == ModeType.NET || curModule_ == ModeType.MATCH) {
			GameObject coinObj = GameObject.FindWithTag("CoinBtnWidget");
			GameObject backObj = GameObject.FindWithTag("BtnGoBackWidget");
			
			if(coinObj != null) {
				coinObj.SetActive(false);
			}
			
			if(backObj != null) {
				backObj.SetActive(false);
			}
		}
		
		StartHeartbeatComponent();
	}
	
	/// <summary>
	/// An empty pool ends the round: the world is frozen and the result panel is picked by mode.
	/// </summary>
	private bool IsGameEnd()
	{
		if(curList_.Count == 0) {
			SetIsStop(true);
			
			if(curModule_ == ModeType.HARD) {
				DekaronTranscriptPanel.Create(totalScore_, 0, GameType.FlyBird);
			}else if(curModule_ == ModeType.MATCH) {
				CreateMatchOverPanel();
			}else if(curModule_ == ModeType.NET) {
				CreatePKOverPanel();
			}else{
				TranscriptPanel.Create(totalScore_, GameType.FlyBird);
			}
			
			return true;
		}
		
		return false;
	}
	
	private ModeType curModule_;
	
	/// <summary>
	/// bDead false is ignored. In HARD, NET and MATCH, an earlier heartbeat stop suppresses the
	/// result panel.
	/// </summary>
	private void BirdDead(GameObject go, bool bDead)
	{
		if(bDead) {
			SetIsStop(true);
			birdIsDead = true;
			if(curModule_ == ModeType.HARD || 
				curModule_ == ModeType.NET ||
				curModule_ == ModeType.MATCH
				) {
				
				if(bHeartStop_) {
					return;
				}
				
				int cost = BuyTimeManager.GetInstance().GetFirstCostCoin(GameType.FlyBird);
				int time = BuyTimeManager.GetInstance().GetFirstTime(GameType.FlyBird);
				int direct = 1;	// 0：成功 	1：失败跳转  2：pk
				int perLife = 0;
				if(curModule_ == ModeType.NET) {
					direct = 2;
				}
				else if(curModule_ == ModeType.MATCH) {
					direct = 3;
					perLife = 15;
				}
				
				if(curModule_ == ModeType.MATCH) {
					CreateMatchOverPanel();
				}else if(curModule_ == ModeType.NET) {
					CreatePKOverPanel();
				}else{
					DekaronTranscriptPanel.Create(totalScore_, 0, GameType.FlyBird);
				}
			}else{
				Debug.Log("success");
				TranscriptPanel.Create(totalScore_, GameType.FlyBird);
			}
		}
	}
	
	/// <summary>
	/// The bar is disabled outside HARD, NET and MATCH.
	/// </summary>
	private void InitModule()
	{
		if(curModule_ == ModeType.HARD ||
			curModule_ == ModeType.NET ||
			curModule_ == ModeType.MATCH) {
		}else{
			bar.SetEnabled(false);
		}
	}
	
	private int curLevel_ = 1;
	/// <summary>
	/// Keyed by phrase Name, so duplicate names keep only the last one written.
	/// </summary>
	private Dictionary<string, MoleInfo> results_ = new Dictionary<string, MoleInfo>();
	/// <summary>
	/// Maps a trigger time in seconds of play to a pair of a remove-after-run flag and the task to
	/// run.
	/// </summary>
	private Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>> taskDict_ 
		= new Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>>();
	
	private void InitEvent()
	{
		// SetIsStop(true) freezes every controller, and resetting bStop_ afterwards keeps this
		// panel's own Update running. The clock therefore reaches the 0.2 s task while the world
		// stays still.
		SetIsStop(true);
		bStop_ = false;
		
		pillarCtrler.Init(lvConfig_.Space, lvConfig_.Speed);
		coinCtrler.Init(lvConfig_.Space, lvConfig_.Speed);
		wordsCtrler.Init(infoQueue_.Peek().GetSureWords());
		roadCtrler.Init(lvConfig_.Speed);
		seaCtrler.Init(lvConfig_.Speed);
		mountainCtrler.Init(lvConfig_.Speed);
		
		taskDict_[0.2f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(true, delegate() {
			
			if(curModule_ == ModeType.MATCH) {
				ReadyGo();
			}else{
				ReadyTalk();
			}
		});
	}
	
	/// <summary>
	/// Counts the first-fly task, plays its talk and starts the countdown when the talk finishes.
	/// </summary>
	private void ReadyTalk()
	{
		SetIsStop(true);
		TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceFly, 1);
		TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceFly,
			new UIEventListener.VoidDelegate(delegate (GameObject go) {
				ReadyGo();
		}));
	}
	
	private void ReadyGo()
	{
		// The world stays frozen until GoPanel's callback resumes it.
		SetIsStop(true);
		GoPanel.Create(new UIEventListener.VoidDelegate(
			delegate (GameObject go) {
			SetIsStop(false);
		}));
	}
	
	/// <summary>
	/// The phrase advances when the current one was passed or any pillar has scrolled on screen.
	/// Otherwise the same phrase is retried.
	/// </summary>
	private void Reset()
	{
		if(curInfo_.IsPass || pillarCtrler.IsHasHittedTag()) {
			NextPhrase();
			wordsCtrler.Init(infoQueue_.Peek().GetSureWords());
		}
		birdFlyCtrler.Reset();
		pillarCtrler.Reset();
		birdIsDead = false;
	}
	
	private FlyBirdConfig lvConfig_;
	private MoleRangeConfig rangeConfig_;
	private List<MoleInfo> curList_;
	private MoleInfo curInfo_;
	private OpponentInfo opponentInfo_;
	private MatchOpponentInfo matchOpponentInfo_;
	private bool bBell_;
	
	/// <summary>
	/// Keeps phrases whose Difficulty or Challenge matches the level, shuffles them and takes at
	/// most TotalPhraseCountInLevel. For example, 12 matches with a limit of 8 give 8 entries, or
	/// fewer if names repeat. The result is shuffled again into curList_.
	/// </summary>
	private void Init()
	{
		lvConfig_ = FlyBirdManager.GetInstance().GetLevelConfig(curLevel_);
		rangeConfig_ = FlyBirdManager.GetInstance().GetRangeConfig();
		
		Dictionary<string, FourShortConfig> dict = null;
		if(curModule_ == ModeType.MATCH) {
			dict = MatchDataManager.Instance().GetMatchDict();
		}else{
			dict = DataManager.Instance().GetFourShortDict();
		}
		
		List<MoleInfo> list = new List<MoleInfo>();
		foreach(KeyValuePair<string, FourShortConfig> pair in dict) {
			MoleInfo info = new MoleInfo(pair.Value);
			if(
				lvConfig_.Difficulty == info.Difficulty ||
				lvConfig_.Challenge  == info.Challenge
			)
			{
				list.Add(info);
			}
		}
		
		MyMathf.confuseList<MoleInfo>(list);
		for(int i = 0; i < Mathf.Min(lvConfig_.TotalPhraseCountInLevel, list.Count); i++) {
			results_[list[i].Name] = list[i];
		}
		curList_ = new List<MoleInfo>(results_.Values);
		MyMathf.confuseList<MoleInfo>(curList_);
	}
	
	/// <summary>
	/// These callbacks are how the bird and pillar controllers reach this panel's death handling,
	/// answer checking and block generation.
	/// </summary>
	private void InitGUI()
	{
		birdFlyCtrler.Init(lvConfig_.Uppower, lvConfig_.Uptime, lvConfig_.Gravity);
		birdFlyCtrler.birdIsDeadFunc = new UIEventListener.BoolDelegate(this.BirdDead);
		birdFlyCtrler.IsRightFunc = new FlyBirdCtrler.IsRightDelegate(this.IsNext);
		pillarCtrler.addAnswerFunc = new FlyBirdPillarCtrler.addAnswerDelegate(this.Dispose);
	}
	
	private int totalScore_;
	private int passSuccessCount_;
	private float totalTime_;
	
	private bool bHasBuyTime_;
	private bool birdIsDead;
	
	/// <summary>
	/// Tallies, for match scoring, how many blocks the scored pillar offered.
	/// </summary>
	private void MatchTreeNum()
	{
		switch(addition){
		case 2:
			towNum_++;
			break;
		case 3:
			threeNum_++;
			break;
		case 4:
			fourNum_++;
			break;
		}
		
		totalNum_++;
	}
	
	// Match加成
	private int GetMatchAddScore()
	{		
		// Weights pillar sizes, scales by 1.3, adds noise in [-0.03, 0.03) and floors at 1.2. For
		// example, two/three/four-block counts of 2/1/1 give 0.8 + 0.25 + 0.175 = 1.225, so about
		// 1.59; with 1000 points the bonus is about 593. The floor keeps the bonus at least 20% of
		// totalScore_.
		int extScore = 0;
		if(totalNum_ != 0) {
			System.Random rand = new System.Random();
			
			float preScale = 1.6f * towNum_ / totalNum_
				+ 1.00f * threeNum_ / totalNum_
				+ 0.7f * fourNum_ / totalNum_;
			
			Debug.Log("两个木桩的比例：" + 0.95f * towNum_ / totalNum_
				+ "  三个木桩的比例：" + (float)threeNum_ / (float)totalNum_
				+ "  四个木桩的比例：" + 1.25f * fourNum_ / totalNum_);
			
			float scale = preScale * 1.3f + rand.Next(-300, 300) / 10000f;
			float preLimit = Mathf.Max(1.2f, scale);
			extScore = Convert.ToInt32(totalScore_ * (preLimit - 1));
			
			Debug.Log("总木桩数：" + totalNum_ + "  两个木桩数：" + towNum_
				+ "  三个木桩数：" + threeNum_ + "  四个木桩数：" + fourNum_
				+ "  基础加成比例：" + preScale + "  添加波动后比例：" + scale
				+ "  1.8上限限制比例：" + preLimit + "  最终加成分数：" + extScore);
		}
		
		return extScore;
	}
	
	/// <summary>
	/// The floating score is placed at the grandparent position of the bird's current pillar item.
	/// The total never drops below zero.
	/// </summary>
	public void ChgScore(int value)
	{
		int score = Calculator(value);
		
		if(curModule_ == ModeType.MATCH) {
			MatchTreeNum();
		}
		
		totalScore_ += score;
		totalScore_ = Mathf.Max(0, totalScore_);
		lbScore.text = totalScore_.ToString();
		
		ScoreTextShow.Create(curScore.gameObject, score,
			true).SetLocalPosition(
			birdFlyCtrler.currentPillar.transform.parent.parent.localPosition);
	}
	
	public void AddScore(int score, Vector3 pos)
	{
		totalScore_ += score;
		totalScore_ = Mathf.Max(0, totalScore_);
		lbScore.text = totalScore_.ToString();
		
		ScoreTextShow.Create(curScore.gameObject, score, true).SetWorldPosition(pos);
	}
	
	private int towNum_;
	private int threeNum_;
	private int fourNum_;
	private int totalNum_;
	/// <summary>
	/// The points depend on how many blocks the last built pillar offered: 2 → 100, 3 → 150, 4 →
	/// 250. Any other count keeps the passed value.
	/// </summary>
	private int Calculator(int value) {
		
		int score = value;
		switch(addition){
		case 2:
			score = 100;
			break;
		case 3:
			score = 150;
			break;
		case 4:
			score = 250;
			break;
		}
		
		return score;
	}
	
	private Queue<MoleInfo> infoQueue_ = new Queue<MoleInfo>();
	/// <summary>
	/// Touching any block of the front phrase marks it passed, even a wrong one. A correct
	/// character plays the word animation, scores, advances the queue and counts a success. A wrong
	/// one freezes the world.
	/// </summary>
	public bool IsNext(FlyBirdPillarItemInfo itemInfo)
	{
		string word = itemInfo.Char;
		
		if(infoQueue_.Count == 0) {
			return false;
		}
		
		MoleInfo curInfo = infoQueue_.Peek();
		if(curInfo.ID == itemInfo.ID) {
			curInfo.IsPass = true;
		}
		
		if(curInfo.Answer == word) {
			// debug start
			wordsCtrler.SetWord(infoQueue_.Peek().Answer, true);
			float showTime = wordsCtrler.PlayFlyBirdWordAni();
			StartCoroutine(DelayShowNextWord(showTime));
			// debug end
			
			ChgScore( lvConfig_.CellScore );
			NextPhrase();
			
			passSuccessCount_++;
			return true;
		}else{
			SetIsStop(true);
			return false;
		}
	}
	
	/// <summary>
	/// Waits for the word animation to finish before showing the next phrase's words; an empty
	/// queue leaves them unchanged.
	/// </summary>
	private IEnumerator DelayShowNextWord(float dt)
	{
		yield return new WaitForSeconds(dt);
		if(infoQueue_.Count > 0) {
			wordsCtrler.Init(infoQueue_.Peek().GetSureWords());
		}
	}
	
	private IEnumerator SuccessInfo()
	{
		yield return new WaitForSeconds(3);
		Debug.Log("wait3miao");
	}
	
	/// <summary>
	/// Refills the queue when the dequeue empties it, so Peek stays valid for the next phrase.
	/// </summary>
	private void NextPhrase()
	{
		infoQueue_.Dequeue();
		
		// 自动补上
		if(infoQueue_.Count > 0) {
		}else{
			AddPhrase();
		}
	}
	
	private List<FlyBirdPillarItemInfo> curItemInfoList_ 
		= new List<FlyBirdPillarItemInfo>();
	
	/// <summary>
	/// Draws random entries until outCount distinct characters are collected, with outCount capped
	/// at the list size. The loop exits only once that count is reached.
	/// </summary>
	private List<FlyBirdPillarItemInfo> GetRandomsInList(List<FlyBirdPillarItemInfo> list, int outCount)
	{
		List<FlyBirdPillarItemInfo> results = new List<FlyBirdPillarItemInfo>();
		
		outCount = Mathf.Min(list.Count, outCount);
		
		while(true) {
			FlyBirdPillarItemInfo value = list[UnityEngine.Random.Range(0, list.Count)];
			
			bool bContains = false;
			foreach(FlyBirdPillarItemInfo info in results) {
				bContains = info.Char == value.Char || bContains;
			}
			
			if(!bContains) {
				results.Add(value);
			}
			
			if(results.Count == outCount) {
				break;
			}
		}
		
		return results;
	}
	
	/// <summary>
	/// Returns outCount distinct ints in [0, max), or an empty list when outCount exceeds max.
	/// </summary>
	private List<int> GetRandom(int max, int outCount)
	{
		List<int> list = new List<int>();
		
		if(outCount > max) {
			Debug.Log("Error GetRandom");
			return list;
		}
		
		while(true) {
			int value = UnityEngine.Random.Range(0, max);
			
			bool bContains = false;
			foreach(int i in list) {
				bContains = i == value || bContains;
			}
			
			if(!bContains) {
				list.Add(value);
			}
			
			if(list.Count == outCount) {
				break;
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Takes a random phrase out of the pool and turns each of its candidate words into a block for
	/// the next pillar. It also enqueues the phrase, so every pillar built from it adds one queue
	/// entry.
	/// </summary>
	private void AddPhrase()
	{
		if(IsGameEnd()) {
			return;
		}
		
		curInfo_ = MyMathf.GetRandomRemoveInList<MoleInfo>(curList_);
		curItemInfoList_.Clear();
		foreach(string word in curInfo_.GetCandidatesWords()) {
			FlyBirdPillarItemInfo info = new FlyBirdPillarItemInfo();
			info.Init(word, curInfo_);
			curItemInfoList_.Add(info);
		}
		infoQueue_.Enqueue(curInfo_);
		Debug.Log("XX" + infoQueue_.Peek().Name + "curInfo"+ curInfo_.Name);
	}
	
	/// <summary>
	/// Every moving controller follows this flag, and the panel's own clock stops with it.
	/// </summary>
	private void SetIsStop(bool value)
	{
		bStop_ = value;
		
		pillarCtrler.SetIsStop(value);
		coinCtrler.SetIsStop(value);
		birdFlyCtrler.SetIsStop(value);
		roadCtrler.SetIsStop(value);
		seaCtrler.SetIsStop(value);
		mountainCtrler.SetIsStop(value);
	}
	
	public delegate void SecondTaskFuncDelegate();
	
	public UILabel lbRemainTime;
	public UILabel lbScore;
	public GameObject curScore;
	public BalluteBar bar;
	public MoleWordCtrler wordsCtrler;
	public FlyBirdPillarCtrler pillarCtrler;
	public FlyBirdCoinCtrler coinCtrler;
	public FlyBirdCtrler birdFlyCtrler;
	public FlyBirdRoadCtrler roadCtrler;
	public FlyBirdRoadCtrler seaCtrler;
	public FlyBirdRoadCtrler mountainCtrler;
	public UIAnchor wordietems;
	
	public GameObject scoreObj;
	public GameObject pkUIPanel;
	public GameObject vsObj;
	public UILabel lName;
	public UILabel lScore;
	public UISprite lHeadSpr;
	public UITexture lHeadPic;
	public GameObject lHeadBG;
	
	public UILabel rName;
	public UILabel rScore;
	public UISprite rHeadSpr;
	public UITexture rHeadPic;
	public GameObject rHeadBG;
	
	/// <summary>
	/// Builds one pillar's blocks. rangeValue, taken from the success count, sets the pillar size.
	/// For example, 3 gives two distinct wrong characters plus the answer, and addition = 3 then
	/// makes a hit worth 150. The candidate list is cleared afterwards, so the next pillar starts
	/// with a fresh AddPhrase.
	/// </summary>
	private void Dispose(out List<FlyBirdPillarItemInfo> list)
	{
		int el = (int)(totalTime_ * 100);
		int rangeValue = rangeConfig_.GetRangeValue(passSuccessCount_);
		if(curItemInfoList_.Count <= 0) {
			AddPhrase();
		}
		
		List<FlyBirdPillarItemInfo> ret = GetRandomsInList(curItemInfoList_, rangeValue - 1);
		FlyBirdPillarItemInfo trueAnswer = new FlyBirdPillarItemInfo();
		trueAnswer.Init(curInfo_.Answer, curInfo_);
		ret.Add(trueAnswer);
		list = ret;
		// 记住选择的个数，用作加分的条件
		addition = list.Count;
		
		MyMathf.confuseList<FlyBirdPillarItemInfo>(list);
		curItemInfoList_.Clear();
	}
	
	private int addition;	// 记住选择的个数，用作加分的条件
	
	private bool bStop_;
	
	private static FlyBirdPanel instance_;
	
	private MatchHeartbeatManager heartbeat_;
	private bool bHeartStop_;
	
	/// <summary>
	/// The loop breaks right after a removal, because changing the dictionary during foreach would
	/// invalidate the enumerator; any other due tasks wait for the next frame.
	/// </summary>
	private void Update()
	{
		if(bStop_) {
			return;
		}
		
		totalTime_ += Time.deltaTime;
		
		foreach(KeyValuePair<float, KeyValuePair<bool, SecondTaskFuncDelegate>> pair in taskDict_) {
			float time = pair.Key;
			bool bRemove = pair.Value.Key;
			SecondTaskFuncDelegate func = pair.Value.Value;
			
			if(totalTime_ > time && func != null) {
				func();
				
				if(bRemove) {
					taskDict_.Remove(time);
					break;
				}
			}
		}
	}
	
}
