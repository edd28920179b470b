/*
 * Runs a word-building balloon game: balloons carrying single characters float up, the player taps
 * them into four answer slots, and the four characters joined together are checked against the
 * current answer phrase. Create instantiates the prefab and sets the level and mode, then Start
 * builds the config and a queue of phrases before a ready screen clears the pause flag bStop_.
 * Phrases move from copy_ (phrases still to ask) into curList_ (characters waiting to spawn) and
 * then into itemList_ (balloons on screen). Update spawns balloons in waves, makes them sway, and
 * ends the game when a normal balloon passes the top border. The game also ends on a wrong answer
 * or when time runs out. Each ending shows a result panel chosen by mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class BallutePanel : MonoBehaviour
{
	/// <summary>
	/// Called with each spawned balloon GameObject, if processRecruitFunc is set.
	/// </summary>
	public delegate void ProcessRecruitDelegate(GameObject go);

	public delegate void SecondTaskFuncDelegate();

	/// <summary>
	/// Filled by InitConfig. cellSpeed.y holds the level's base upward power.
	/// </summary>
	public class BallutePhysicsConfig
	{
		public Vector3 cellSpeed;//格子速度
		public float uppowerMax;//最大向上的力
		public float alterFactor;
		public float acceleration;//加速度
		public float amp;//波动大小
	}

	public class BalluteOtherConfig
	{
		public int challenge;
		public int difficulty;
		public int phraseCountInScene;//一个场景中词组数量
		public int phraseAppearCount;
		public int totalPhraseCountInLevel;//一关中出现的总词组数量
		public int gameTimeLength;//游戏时间
		private string cellScore;
		public int comboScore;
		public int needScore;

		/// <summary>
		/// cellScore holds "min,max". The int form of Random.Range excludes max, so "10,20" gives
		/// 10 to 19. This throws if SetCellScore has not been called first.
		/// </summary>
		public int GetCellScore()
		{
			string[] range = cellScore.Split(',');
			return UnityEngine.Random.Range(Int32.Parse(range[0]), Int32.Parse(range[1]));
		}

		public void SetCellScore(string value)
		{
			cellScore = value;
		}
	}

	private BalluteLevelConfig levelConfig_;
	private BallutePhysicsConfig physicsConfig_ = new BallutePhysicsConfig();
	private BalluteOtherConfig otherConfig_ = new BalluteOtherConfig();
	/// <summary>
	/// Compared with totalTime_ * 100, so it is in hundredths of a second: 300 means a wave every 3
	/// seconds.
	/// </summary>
	private int intervalTime_;
	//存储 几秒后触发的 动作
	private Dictionary<float, KeyValuePair<Boolean, SecondTaskFuncDelegate>> taskDict_ = new Dictionary<float, KeyValuePair<Boolean, SecondTaskFuncDelegate>>();

	private ProcessRecruitDelegate processRecruitFunc;

	private static string GUI_PATH = "Ballute/BallutePanel";
	private int curLevel_ = 1;

	private ModeType curModule_;

	private const string PK_UP_SPRITENAME = "shang";

	//top objects
	public GameObject scoreObj;
	public GameObject topTensile;
	public UISprite topLeft;
	public UISprite topRight;
	//PK top
	public GameObject pkUIPanel;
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

	public Bounds border;
	public UIPanel clipPanel;
	public GameObject bgObj;

	public GameObject[] wordItems = new GameObject[4];
	public GameObject preItem;

	public UILabel lbScore;
	public GameObject curScore;
	public ProgressBar bar;

	public ParticleSystem wordsParSys;
	public GameObject comboObj;

	public GameObject tweenTimeHelper;

	private int curIndex_;
	/// <summary>
	/// Starts true, so Update does nothing until the ready screen's callback clears it.
	/// </summary>
	private bool bStop_ = true;
	private float countTime_;
	private float totalTime_;
	private float gameTimeLength_;
	/// <summary>
	/// The time of the next balloon wave, in the same hundredths-of-a-second units as
	/// totalTimeHelper in Update.
	/// </summary>
	private int nextTime_;
	private bool isStartCount_;
	private bool isOverBorder_ = true;

	private int totalScore_;
	private int basicScore_;
	private int comboCount_ = 0;
	private int maxComboCount_ = 0;
	bool ballBuff = false;

	private OpponentInfo opponentInfo_;

	private MatchOpponentInfo matchOpponentInfo_;
	private Boolean bBell_;
	private MatchHeartbeatManager heartbeat_;

	private int addTime_ = 0;
	private int subTime_ = 0;

	private string answer_ = string.Empty;

	public Vector3 rightPosition = new Vector3(220f, -850f, 0f);

	/// <summary>
	/// The roll in CreateSpecialBallute is 1 to 100, so 5 means a 5% chance for each wave.
	/// </summary>
	private int specialBalluteCount_ = 5;//百分比，出现特殊泡泡的概率
	private int specialBalluteScore_ = 100;

	private ComboToTimeConfig comboToTimeConfig_;

	private int count;

	private bool isBuyTime_;

	private Vector3 curTempVc3_;

	/// <summary>
	/// Marks a phrase whose ModelType has not been chosen yet.
	/// </summary>
	private static int UNDEFINE_INT = -1;

	/// <summary>
	/// The phrases picked for this level, keyed by phrase ID. A duplicate ID overwrites the earlier
	/// entry.
	/// </summary>
	private Dictionary<float, MoleInfo> results_ = new Dictionary<float, MoleInfo>();
	private List<MoleInfo> copy_ = new List<MoleInfo>();
	private List<BalluteItemInfo> curList_ = new List<BalluteItemInfo>();
	private List<BalluteItem> itemList_ = new List<BalluteItem>();
	/// <summary>
	/// Velocities saved on pause. They line up by index with itemList_ and are restored in the same
	/// order.
	/// </summary>
	private List<Vector2> itemsVelocity = new List<Vector2>();
	/// <summary>
	/// A scratch map from phrase ID to count, reused by both CalcuCategory methods.
	/// </summary>
	private Dictionary<int, int> sumHelper = new Dictionary<int, int>();

	/// <summary>
	/// Used for the solo and PK modes. A null opponentInfo means there is no opponent yet, which
	/// changes both the PK header and the result panel.
	/// </summary>
	public static BallutePanel Create(int level, ModeType mode, OpponentInfo opponentInfo = null)
	{
		GameObject go = GameObject.Instantiate(Resources.Load(GUI_PATH)) as GameObject;
		BallutePanel panel = go.GetComponent<BallutePanel>();
		panel.curLevel_ = level;
		panel.curModule_ = mode;
		panel.opponentInfo_ = opponentInfo;
		return panel;
	}

	/// <summary>
	/// Always sets MATCH mode. bBell is only passed on to MatchOverPanel.
	/// </summary>
	public static BallutePanel Create(int level, MatchOpponentInfo matchOpponentInfo = null, Boolean bBell = false)
	{
		GameObject go = GameObject.Instantiate(Resources.Load(GUI_PATH)) as GameObject;
		BallutePanel panel = go.GetComponent<BallutePanel>();
		panel.curLevel_ = level;
		panel.curModule_ = ModeType.MATCH;
		panel.matchOpponentInfo_ = matchOpponentInfo;
		panel.bBell_ = bBell;
		return panel;
	}

	void CreatePKOverPanel()
	{
		// The combo bonus depends on the best combo and the total score. It is 0 when no combo
		// config was loaded, which is the case in EASY mode.
		int comboAdditionalScore = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
		if (opponentInfo_ == null)
			PKCreateOverPanel.Create(totalScore_, GameType.Ballute, comboAdditionalScore);
		else
			PKChallengeOverPanel.Create(totalScore_, GameType.Ballute, opponentInfo_, comboAdditionalScore, maxComboCount_);
	}

	void CreateMatchOverPanel()
	{
		StopHeartbeatComponent();

		int comboAdditionalScore = 0;
		MatchOverPanel.Create(totalScore_, MatchType.Ballute, matchOpponentInfo_, comboAdditionalScore, maxComboCount_, bBell_);
	}

	/// <summary>
	/// The heartbeat only starts when the player's MatchRank is greater than the opponent's rank.
	/// Its callback pauses or resumes the game through bStop_.
	/// </summary>
	void StartHeartbeatComponent()
	{
		if (curModule_ == ModeType.MATCH && matchOpponentInfo_ != null &&
		    PlayerInfo.GetInstance().MatchRank > matchOpponentInfo_.rank)
		{
			heartbeat_ = gameObject.AddComponent<MatchHeartbeatManager>();
			heartbeat_.StartHeartbeat(PlayerInfo.GetInstance().GpId, PlayerInfo.GetInstance().MatchRank, matchOpponentInfo_.gpId, matchOpponentInfo_.rank, (bool bl) => {
				bStop_ = bl;
			});
		}
	}

	void StopHeartbeatComponent()
	{
		if (heartbeat_ != null)
		{
			heartbeat_.StopHeartbeat();
		}
	}

	/// <summary>
	/// Points lbScore at the left PK score label, so every later AddScore updates the player's side
	/// of the PK header.
	/// </summary>
	void InitPKUI()
	{
		if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
		{
			topTensile.SetActive(false);
			topLeft.spriteName = PK_UP_SPRITENAME;
			topLeft.MakePixelPerfect();
			topRight.spriteName = PK_UP_SPRITENAME;
			topRight.MakePixelPerfect();

			pkUIPanel.SetActive(true);
			scoreObj.SetActive(false);

			lbScore = lScore;
			InitPKInfo();
		}
	}

	/// <summary>
	/// The left head comes from the player's current chapter and the right head from the opponent's
	/// chapter. With no match opponent, placeholder text is shown instead.
	/// </summary>
	void InitPKInfo()
	{
		lName.text = PlayerInfo.GetInstance().Name;

		lHeadPic.gameObject.SetActive(false);
		lHeadSpr.gameObject.SetActive(true);
		int chapter = PlayerInfo.GetInstance().CurChapterId;
		ExperienceTitleConfig etc = ExperienceTitleManager.Instance().GetConfigForId(chapter);
		lHeadSpr.spriteName = etc.Head;

		if (matchOpponentInfo_ != null)
		{
			rHeadPic.gameObject.SetActive(false);
			rHeadSpr.gameObject.SetActive(true);
			etc = ExperienceTitleManager.Instance().GetConfigForId(matchOpponentInfo_.chapter);
			rHeadSpr.spriteName = etc.Head;

			rName.text = matchOpponentInfo_.nickName;
			rScore.text = "" + matchOpponentInfo_.score;
		}
		else
		{
			rName.text = "待挑战";
			rScore.text = "???";
		}
	}

	void SetWidgetEnabled()
	{
		if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
		{
			GameObject coinBtnWidget = GameObject.FindWithTag("CoinBtnWidget");
			GameObject goBackWidget = GameObject.FindWithTag("BtnGoBackWidget");
			if (coinBtnWidget != null)
				coinBtnWidget.SetActive(false);
			if (goBackWidget != null)
				goBackWidget.SetActive(false);
		}
	}

	void Awake()
	{
		// The suspend hook pauses Update, the progress bar timer and the balloon physics together.
		// SetItemsVelocity(bool) saves the velocities on pause and puts them back on resume.
		GetComponent<UIComponent>().SuspendFunc = (bool value) => {
			bStop_ = value;
			bar.IsStopTime = value;
			SetItemsVelocity(value);
		};
		// Bounds come from the background widget. The clip rect is 100 units shorter than the
		// background.
		border = NGUIMath.CalculateRelativeWidgetBounds(bgObj.transform);
		clipPanel.SetRect(0, 0, border.size.x, border.size.y - 100);
		StartCoroutine(DelayBorder());
	}

	private IEnumerator DelayBorder()
	{
		// Yielding an int waits one frame, and then the bounds are measured again.
		yield return 5;
		border = NGUIMath.CalculateRelativeWidgetBounds(bgObj.transform);
		clipPanel.SetRect(0, 0, border.size.x, border.size.y - 100);
	}

	/// <summary>
	/// The order matters: InitConfig must come before Init and InitEvent, since both read
	/// otherConfig_. InitConfig also sets basicScore_ to comboScore after ComboBarInit has set up
	/// the bar callbacks.
	/// </summary>
	void Start()
	{
		ComboBarInit();
		InitPKUI();
		InitConfig();
		Init();
		InitEvent();
		InitModule();

		if (curModule_ == ModeType.MATCH)
		{
			ReadyGo();
		}
		else
		{
			ReadyTalk();
		}

		SetWidgetEnabled();

		if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
		{
			GameObject coinBtnWidget = GameObject.FindWithTag("CoinBtnWidget");
			if (coinBtnWidget != null)
				coinBtnWidget.SetActive(false);
			GameObject goBackWidget = GameObject.FindWithTag("BtnGoBackWidget");
			if (goBackWidget != null)
				goBackWidget.SetActive(false);
		}

		StartHeartbeatComponent();
	}

	/// <summary>
	/// Not used in EASY mode. Each bar event (level up, down, fever) replaces basicScore_ with the
	/// bar's value, and CountScore later uses that value.
	/// </summary>
	void ComboBarInit()
	{
		if (curModule_ != ModeType.EASY)
		{
			bar.Init(BalluteManager.GetInstance().GetBalluteComboList());
			comboToTimeConfig_ = ComboToTimeManager.Instance().GetConfigByModel(GameType.Ballute.ToString());
			bar.levelUpFunc = (GameObject go, float value) => {
				basicScore_ = (int)value;
			};
			bar.downFunc = (GameObject go, float value) => {
				basicScore_ = (int)value;
			};
			bar.ferverFunc = (GameObject go, float value) => {
				basicScore_ = (int)value;
			};
		}
	}

	/// <summary>
	/// Adds one to the OnceBallute task counter and plays its talk. Play only starts after the talk
	/// finishes.
	/// </summary>
	private void ReadyTalk()
	{
		bStop_ = true;
		TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceBallute, 1);
		TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceBallute, (GameObject go) => {
			ReadyGo();
		});
	}

	private void ReadyGo()
	{
		bStop_ = true;
		// bStop_ stays true until the go panel calls back.
		GoPanel.Create((GameObject a) => {
			bStop_ = false;
		});
	}

	/// <summary>
	/// The combo bar only works in HARD, NET and MATCH modes.
	/// </summary>
	void InitModule()
	{
		if (curModule_ == ModeType.HARD || curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
		{
			bar.SetEnabled(true);
		}
		else
		{
			bar.SetEnabled(false);
		}
	}

	public void InitConfig()
	{
		levelConfig_ = BalluteManager.GetInstance().GetBalluteLevelConfig(curLevel_);
		// In hundredths of a second; see Update.
		intervalTime_ = levelConfig_.IntervalTime;

		physicsConfig_.cellSpeed.y = levelConfig_.UpPower;
		physicsConfig_.uppowerMax = levelConfig_.UpPowerMax;
		physicsConfig_.alterFactor = levelConfig_.AlterFactor;
		physicsConfig_.acceleration = levelConfig_.Acceleration;
		physicsConfig_.amp = levelConfig_.Amp;

		otherConfig_.difficulty = levelConfig_.Difficulty;
		otherConfig_.challenge = levelConfig_.Challenge;
		otherConfig_.phraseCountInScene = levelConfig_.PhraseCountInScene;
		otherConfig_.phraseAppearCount = levelConfig_.PhraseAppearCount;
		otherConfig_.totalPhraseCountInLevel = levelConfig_.TotalPhraseCountInLevel;
		otherConfig_.gameTimeLength = levelConfig_.GameTimeLength;
		otherConfig_.SetCellScore(levelConfig_.GetCellScore);
		otherConfig_.comboScore = levelConfig_.ComboScore;
		otherConfig_.needScore = levelConfig_.NeedScore;
		basicScore_ = otherConfig_.comboScore;

		if (levelConfig_ == null)
		{
			Debug.Log("配置文件没有找到，无法游戏");
		}
	}

	public BalluteLevelConfig GetConfig()
	{
		return levelConfig_;
	}

	public BallutePhysicsConfig GetPhysicsConfig()
	{
		return physicsConfig_;
	}

	public void InitEvent()
	{
		gameTimeLength_ = otherConfig_.gameTimeLength;
	}

	/// <summary>
	/// Builds the queue of phrases to ask. Phrases matching the level's difficulty or challenge are
	/// shuffled, and up to totalPhraseCountInLevel of them go into results_. The queue then takes
	/// up to phraseAppearCount entries per step from round i % phraseAppearCount, skipping empty
	/// rounds. For example, phrases A,B,C with phraseAppearCount 2 give the queue A,B,A,B,C.
	/// </summary>
	public void Init()
	{
		GameObject coinWidgetGo = GetComponentInChildren<CoinBtnWidget>().gameObject;
		coinWidgetGo.transform.localScale = new Vector3(0.9f, 0.9f, 0f);

		Dictionary<string, FourShortConfig> dict = null;
		if (curModule_ == ModeType.MATCH)
			dict = MatchDataManager.Instance().GetMatchDict();
		else
			dict = DataManager.Instance().GetFourShortDict();
		List<MoleInfo> list = new List<MoleInfo>();

		foreach (KeyValuePair<string, FourShortConfig> pair in dict)
		{
			MoleInfo info = new MoleInfo(pair.Value);
			if (info.Difficulty == otherConfig_.difficulty || otherConfig_.challenge == info.Challenge)
			{
				list.Add(info);
			}
		}

		MyMathf.confuseList(list);

		for (int i = 0; i < Mathf.Min(otherConfig_.totalPhraseCountInLevel, list.Count); i++)
		{
			results_[list[i].ID] = list[i];
		}

		var rounds = new List<List<MoleInfo>>();
		for (int i = 0; i < otherConfig_.phraseAppearCount; i++)
		{
			var item = new List<MoleInfo>(results_.Values);
			rounds.Add(item);
		}

		for (int i = 0; i < results_.Count; i++)
		{
			for (int j = 0; j < otherConfig_.phraseAppearCount; j++)
			{
				var item = rounds[i % otherConfig_.phraseAppearCount];
				if (item.Count == 0)
				{
					continue;
				}
				copy_.Add(item[0]);
				item.RemoveAt(0);
			}
		}

		// Loads the first phrases into curList_. AddPhrase keeps adding until the scene quota is
		// met.
		AddPhrase();
	}

	/// <summary>
	/// curIndex_ is the next free answer slot, and 4 means all slots are full. A normal balloon
	/// fills that slot. A special balloon only gives specialBalluteScore_. Filling the fourth slot
	/// stops the answer timer and checks the answer.
	/// </summary>
	public void OnSelectItem(GameObject go)
	{
		if (curIndex_ == 4) { return; }

		BalluteItem item = go.GetComponent<BalluteItem>();
		if (!item.IsSpecialBallute)
		{
			wordItems[curIndex_].GetComponent<BalluteWordItem>().Init(item.GetInfo());
			curIndex_++;
			curList_.Remove(item.GetInfo());

			AddScore(item.GetInfo().Score, go);
		}
		else
		{
			AddScore(specialBalluteScore_, go);
		}

		ParticlePlayer playerHelper = ParticlePlayer.PlayAtDepth(item.transform.parent.gameObject, "balluteNormal", 2);
		playerHelper.SetLocalPosition(item.transform.localPosition);
		isOverBorder_ = false;
		itemList_.Remove(item);
		DestroyObject(item.gameObject);

		if (curIndex_ == 4)
		{
			isStartCount_ = false;
			IsNext();
		}

	}

	/// <summary>
	/// Pops every normal balloon on screen and awards the sum of their scores times coefficientK,
	/// cut to an int. For example, scores 10, 12 and 8 with k 1.5 give 45.
	/// </summary>
	void OnClearItem(GameObject go, float coefficientK)
	{
		int score = 0;

		foreach (var item in itemList_)
		{
			if (item.IsSpecialBallute) { continue; }

			ParticlePlayer helper = ParticlePlayer.PlayAtDepth(item.transform.parent.gameObject, "balluteNormal", 2);
			helper.SetLocalPosition(item.transform.localPosition);
			score += item.GetInfo().Score;
			curList_.Remove(item.GetInfo());
			DestroyObject(item.gameObject);
		}
		itemList_.Clear();

		AddScore((int)(score * coefficientK), go);
	}

	/// <summary>
	/// Called when a filled slot is clicked. It frees one slot so the next tapped balloon fills it.
	/// </summary>
	public void UnSelectWord(BalluteWordItem item)
	{
		curIndex_--;
		BalluteItemInfo info = item.GetInfo();
	}

	public float GetCurAddPower()
	{
		return physicsConfig_.acceleration;
	}

	/// <summary>
	/// The base upward power plus acceleration, capped at uppowerMax. For example, 2 + 1 with a cap
	/// of 2.5 gives 2.5.
	/// </summary>
	public float GetCurUpPower()
	{
		return Mathf.Min(physicsConfig_.cellSpeed.y + GetCurAddPower(), physicsConfig_.uppowerMax);
	}

	/// <summary>
	/// Scales the velocity of normal balloons only. 0 freezes them when the game stops, and 1
	/// resumes them after buying time.
	/// </summary>
	void SetItemsVelocity(float factor)
	{
		foreach (var item in itemList_)
		{
			if (item.IsSpecialBallute) { continue; }
			item.SetItemVelocity(factor);
		}
	}

	/// <summary>
	/// Saving and restoring go by index, so itemList_ must not change between pause and resume.
	/// </summary>
	void SetItemsVelocity(bool value)
	{
		if (value) { itemsVelocity.Clear(); }
		for (int i = 0; i < itemList_.Count; i++)
		{
			if (value)
			{
				itemsVelocity.Add(itemList_[i].GetVelocity());
				itemList_[i].rigidbody2D.velocity = Vector2.zero;
			}
			else
			{
				itemList_[i].rigidbody2D.velocity = itemsVelocity[i];
			}
		}
	}

	/// <summary>
	/// Takes the next phrase from the queue and makes one balloon entry per character. Each entry
	/// gets a random cell score. The entries are shuffled and appended to curList_. answer_ is
	/// overwritten on every call. CalcuCategoryInCurList may call back here until enough different
	/// phrases are queued.
	/// </summary>
	void AddPhrase()
	{
		count ++;
		if (copy_.Count == 0)
		{
			return;
		}

		MoleInfo info = copy_[0];
		copy_.RemoveAt(0);
		answer_ = info.Name;
		Debug.Log("Answer " + info.Name);
		//获取modeltype
		int modelType = UNDEFINE_INT;
		// A phrase keeps the model type it got the first time, so repeats of it look the same.
		if (results_[info.ID].ModelType == UNDEFINE_INT)
		{
			modelType = GetBalluteRandomModelType();
			results_[info.ID].ModelType = modelType;
		}
		else
		{
			modelType = results_[info.ID].ModelType;
		}

		List<BalluteItemInfo> list = new List<BalluteItemInfo>();

		foreach (string word in info.GetList())
		{
			BalluteItemInfo detailInfo = new BalluteItemInfo();
			detailInfo.ID = info.ID;
			detailInfo.Char = word;
			detailInfo.ModelType = modelType;
			detailInfo.Score = otherConfig_.GetCellScore();
			list.Add(detailInfo);
		}
		//打乱顺序
		MyMathf.confuseList(list);

		curList_.AddRange(list);

		CalcuCategoryInCurList();
	}

	/// <summary>
	/// Ends the game only when no phrases, queued characters or on-screen balloons are left.
	/// </summary>
	bool IsGameEnd()
	{
		if (copy_.Count == 0 && curList_.Count == 0 && itemList_.Count == 0)
		{
			bStop_ = true;
			SetItemsVelocity(0f);
			if (curModule_ == ModeType.HARD)
			{
				int comboAdditionalScore = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
				DekaronTranscriptPanel.Create(totalScore_, comboAdditionalScore, GameType.Ballute);
			}
			else if (curModule_ == ModeType.MATCH)
			{
				CreateMatchOverPanel();
			}
			else if (curModule_ == ModeType.NET)
			{
				CreatePKOverPanel();
			}
			else
			{
				TranscriptPanel.Create(totalScore_, GameType.Ballute);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// In HARD, NET and MATCH modes, the first timeout offers one time purchase: buying adds time
	/// to gameTimeLength_ and resumes, and declining shows the result. Any later timeout goes
	/// straight to the result. Other modes always end at once. The model type passed to PropPanel
	/// is 1, 2 or 3 by mode, and MATCH also passes 15.
	/// </summary>
	private void FuncGameTimeZero()
	{
		bStop_ = true;
		SetItemsVelocity(0f);

		if (curModule_ == ModeType.HARD || curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
		{
			int cost = BuyTimeManager.GetInstance().GetFirstCostCoin(GameType.Ballute);
			int time = BuyTimeManager.GetInstance().GetFirstTime(GameType.Ballute);
			int modelType = 1;
			int remainTime = 0;
			if (curModule_ == ModeType.NET)
			{
				modelType = 2;
			}
			else if (curModule_ == ModeType.MATCH)
			{
				modelType = 3;
				remainTime = 15;
			}

			if (!isBuyTime_)
			{
				isBuyTime_ = true;

				BagType bagType = BagType.AddTime;
				BagCell _bagCell = BagManager.GetInstance().GetBagCellByID(bagType);
				// Sets the elapsed time to the current game length.
				totalTime_ = gameTimeLength_;

				PropPanel.Create(1, bagType, (GameObject gog) => {
					bStop_ = false;
					SetItemsVelocity(1f);
					gameTimeLength_ += time;
				}, (GameObject gog) => {
					if (curModule_ == ModeType.MATCH)
					{
						CreateMatchOverPanel();
					}
					else if (curModule_ == ModeType.NET)
					{
						CreatePKOverPanel();
					}
					else
					{
						int comboAdditionalScore = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
						DekaronTranscriptPanel.Create(totalScore_, comboAdditionalScore, GameType.Ballute);
					}
				}, modelType, remainTime);
			}
			else
			{
				if (curModule_ == ModeType.MATCH)
				{
					CreateMatchOverPanel();
				}
				else if (curModule_ == ModeType.NET)
				{
					CreatePKOverPanel();
				}
				else
				{
					int comboAdditionalScore = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
					DekaronTranscriptPanel.Create(totalScore_, comboAdditionalScore, GameType.Ballute);
				}
			}
		}
		else
		{
			TranscriptPanel.Create(totalScore_, GameType.Ballute);
		}
	}

	/// <summary>
	/// Counts the different phrase IDs among queued characters. When there are fewer than
	/// phraseCountInScene, it adds another phrase, which calls back here. This repeats until the
	/// quota is met or the phrase queue is empty. For example, a quota of 3 with only phrase 5
	/// queued adds two more phrases.
	/// </summary>
	void CalcuCategoryInCurList()
	{
		sumHelper.Clear();
		foreach (var item in curList_)
		{
			if (sumHelper.ContainsKey(item.ID))
			{
				sumHelper[item.ID] ++;
			}
			else
			{
				sumHelper[item.ID] = 1;
			}
		}

		if (sumHelper.Count < otherConfig_.phraseCountInScene)
		{
			AddPhrase();
		}
	}

	/// <summary>
	/// Counts the different phrases among balloons on screen, ignoring special balloons and Buff
	/// balloons. When there are too few, it refills curList_ and returns true.
	/// </summary>
	bool CalcuCategoryInItemList()
	{
		sumHelper.Clear();
		foreach (var item in itemList_)
		{
			if (item.IsSpecialBallute) { continue;}
			if (item.GetInfo().Type == (int)BalluteType.Buff) { continue; }
			if (sumHelper.ContainsKey(item.GetInfo().ID))
			{
				sumHelper[item.GetInfo().ID] ++;
			}
			else
			{
				sumHelper[item.GetInfo().ID] = 1;
			}
		}

		if (sumHelper.Count < otherConfig_.phraseCountInScene)
		{
			CalcuCategoryInCurList();
			return true;
		}
		return false;
	}

	private int GetBalluteRandomColor()
	{
		return 0;
	}

	/// <summary>
	/// Draws random model types until one is not used by any queued character or on-screen normal
	/// balloon. After balluteNames.Length * 10 draws it gives up and returns 0; with 6 names, that
	/// is 60 draws.
	/// </summary>
	private int GetBalluteRandomModelType()
	{
		int count = 0;
		while (true)
		{
			count++;
			//检查是否已经出现在场景中
			bool isSame = false;
			int modelValue = BalluteFactory.GetInstance().GetRandomModelTypeValue();
			foreach (var queued in curList_)
			{
				isSame = queued.ModelType == modelValue || isSame;
			}
			foreach (var item in itemList_) 
			{
				if (item.IsSpecialBallute) { continue;}
				BalluteItemInfo info = item.GetInfo();
				isSame = info.ModelType == modelValue || isSame;
			}
			if (!isSame)
			{
				return modelValue;
			}
			else
			{
				if (count > BalluteFactory.GetInstance().balluteNames.Length * 10)
				{
					return 0;
				}
			}
		}
	}

	/// <summary>
	/// Joins the characters in the four slots and compares them with answer_. A correct answer
	/// highlights the slots (except in EASY), raises the combo and the bar, scores by speed, and
	/// clears the slots after 0.5 s. A wrong answer resets the combo and ends the game in every
	/// mode.
	/// </summary>
	bool IsNext()
	{
		string ans = string.Empty;
		for (int i = 0; i < 4; i++)
		{
			ans += wordItems[i].GetComponent<BalluteWordItem>().GetInfo().Char;
		}

		if (ans == answer_ && ans.Equals(answer_))
		{
			if (curModule_ != ModeType.EASY)
			{
				StartCoroutine(PlayRights());
			}
			wordsParSys.Play();

			if (curModule_ != ModeType.EASY)
			{
				comboCount_ ++;
				if (comboCount_ > maxComboCount_) { maxComboCount_ = comboCount_; }
				bar.UpdateBar(true);
			}
			AddScore(CountScore(basicScore_));
			StartCoroutine(ClearWordItems());

			AudioManager.GetInstance().PlayClipAtCamera("phrasesuccess", null);
			return true;
		}
		else
		{
			StartCoroutine(PlayWrongAns());

			if (curModule_ != ModeType.EASY)
			{
				bar.UpdateBar(false);
			}
			AudioManager.GetInstance().PlayClipAtCamera("phraseerror", null);
			comboCount_ = 0;
			this.GameEnd();
			return false;
		}
	}
	/// <summary>
	/// The delay lets the green highlight show before the slots are emptied.
	/// </summary>
	private IEnumerator ClearWordItems()
	{
		yield return new WaitForSeconds(0.5f);
		curIndex_ = 0;
		for (int i = 0; i < 4; i++)
		{
			wordItems[i].GetComponent<BalluteWordItem>().Clear();
			wordItems[i].GetComponentInChildren<UILabel>().color = Color.white;
		}
	}

	/// <summary>
	/// Waits one frame, then turns all four slot labels green.
	/// </summary>
	private IEnumerator PlayRights()
	{
		yield return null;
		for (int i = 0; i < 4; i++)
		{
			wordItems[i].GetComponentInChildren<UILabel>().color = new Color(162f / 255f, 1f, 15f / 255f);
		}
	}

	private IEnumerator PlayWrongAns()
	{
		yield return 5;
		for (int i = 0; i < 4; i++)
		{
			wordItems[i].GetComponent<BalluteWordItem>().PlayTwinkle();
		}
	}

	/// <summary>
	/// 20% of basicScore is always given, and the other 80% shrinks over 12 seconds of answer time.
	/// With basicScore 100 and countTime_ 3, the score is 20 + 80 × 9/12 = 80. After 12 seconds it
	/// is just 20. The timer is reset for the next phrase.
	/// </summary>
	int CountScore(int basicScore)
	{
		int score = 0;			//分数
		int basicRate = Convert.ToInt32(basicScore * 0.2f);	//基础分
		int timeScore = Convert.ToInt32(basicScore * 0.8f); //时间分

		int timeCost = 12;	//消除所用时间
		score = (int)Math.Truncate((double)(basicRate + (timeScore * (Mathf.Max(0f, timeCost - countTime_) / timeCost))));
		countTime_ = 0;
		return score;
	}

	/// <summary>
	/// Shows the score popup at rightPosition. The overload below shows it at the tapped object
	/// instead.
	/// </summary>
	void AddScore(int value)
	{
		totalScore_ += value;
		ScoreTextShow.Create(curScore.gameObject, value, true).SetLocalPosition(rightPosition);
		lbScore.text = totalScore_.ToString();
	}

	void AddScore(int value, GameObject go)
	{
		totalScore_ += value;
		ScoreTextShow.Create(curScore.gameObject, value, true).SetLocalPosition(go.transform.localPosition);
		lbScore.text = totalScore_.ToString();
	}

	/// <summary>
	/// Hides the label after one second, then destroys it.
	/// </summary>
	private IEnumerator SetDestorys(UILabel obj)
	{
		yield return new WaitForSeconds(1f);
		obj.gameObject.SetActive(false);
		DestroyObject(obj.gameObject);
	}

	/// <summary>
	/// totalTime_ is in seconds and totalTimeHelper is in hundredths of a second: 12.345 s gives
	/// 1234.
	/// </summary>
	void Update()
	{
		if (bStop_)
		{
			return;
		}
		totalTime_ += Time.deltaTime;
		int totalTimeHelper = (int)(totalTime_ * 100);

		if (isStartCount_)
		{
			countTime_ += Time.deltaTime;
		}

		// A task runs every frame once totalTime_ passes its key, until it is removed. Removing
		// changes the dictionary, so the loop must break right after, before the enumerator moves
		// on.
		foreach (var item in taskDict_)
		{
			var key = item.Key;
			var isOnce = item.Value.Key;
			var func = item.Value.Value;
			if (totalTime_ > key  && func != null)
			{
				func();
				if (isOnce)
				{
					taskDict_.Remove(key);
					break;
				}
			}
		}

		// Each wave takes the next four queued characters, puts them in spawn slots 0 to 3, and
		// starts the answer timer.
		if (totalTimeHelper >= nextTime_ && curList_.Count != 0)
		{
			nextTime_ = totalTimeHelper + intervalTime_;
			for (int i = 0; i < 4; i++)
			{
				GameObject obj = NGUITools.AddChild(bgObj.transform.parent.gameObject, preItem);
				BalluteItem item = obj.GetComponent<BalluteItem>();
				BalluteItemInfo info = curList_[0];
				curList_.RemoveAt(0);

				item.Clickfunc = OnSelectItem;
				item.Init(info);
				item.RePosi(i, false);

				if (processRecruitFunc != null)
				{
					processRecruitFunc(obj);
				}
				itemList_.Add(item);
			}
			isStartCount_ = true;
			CreateSpecialBallute();
		}

		// Adds a sine-based horizontal sway that depends on height, scaled by amp and each
		// balloon's factor. A special balloon past the top is skipped. A normal balloon past the
		// top ends the game. The break is needed because the list was just changed during
		// enumeration.
		foreach (var item in itemList_)
		{
			Transform transform = item.transform;
			float rollHelper = Mathf.Sin(transform.localPosition.y / item.GetRollFactor()) * physicsConfig_.amp * item.GetFactor();
			curTempVc3_ = transform.localPosition;
			curTempVc3_.x += rollHelper * Time.deltaTime * 5;
			transform.localPosition = curTempVc3_;
			if (transform.localPosition.y > border.max.y)
			{
				if (item.IsSpecialBallute)
				{
					continue;
				}
				itemList_.Remove(item);
				Destroy(item.gameObject);
				isOverBorder_ = true;
				GameEnd();//游戏结束判断！！！
				break;
			}
		}

		//屏幕中对应的大类数量不够时补充
		if (CalcuCategoryInItemList() && isStartCount_ && ItWasAnswer())
		{
			StartCoroutine(ClearWordItems());
		}
	}

	/// <summary>
	/// True only when all four slot labels show text.
	/// </summary>
	private bool ItWasAnswer()
	{
		for (int i = 0; i < 4; i++)
		{
			string value = wordItems[i].GetComponent<BalluteWordItem>().lbWord.text;
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Stops the game and opens the result panel for the mode. Only HARD mode adds the combo bonus
	/// here.
	/// </summary>
	private void GameEnd()
	{
		bStop_ = true;
		if (curModule_ == ModeType.HARD)
		{
			int comboAdditionalScore = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
			DekaronTranscriptPanel.Create(totalScore_, comboAdditionalScore, GameType.Ballute);
		}
		else if (curModule_ == ModeType.MATCH)
		{
			CreateMatchOverPanel();
		}
		else if (curModule_ == ModeType.NET)
		{
			CreatePKOverPanel();
		}
		else
		{
			TranscriptPanel.Create(totalScore_, GameType.Ballute);
		}
	}

	/// <summary>
	/// Seeds a new Random from the clock ticks cut to an int. A roll of 1 to 100 no greater than
	/// specialBalluteCount_ adds a special balloon. It has no phrase info and moves with velocity
	/// factor 3.
	/// </summary>
	private void CreateSpecialBallute()
	{
		System.Random rand = new System.Random((int)System.DateTime.Now.Ticks);
		int roll = rand.Next(1, 101);
		if (roll <= specialBalluteCount_)
		{
			GameObject obj = NGUITools.AddChild(bgObj.transform.parent.gameObject, preItem);
			BalluteItem item = obj.GetComponent<BalluteItem>();

			item.Clickfunc = OnSelectItem;
			item.IsSpecialBallute = true;
			item.RePosi();
			item.SetItemVelocity(3);
			itemList_.Add(item);
		}
	}
}
