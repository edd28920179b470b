/// <summary>
/// A lazily created singleton that maps a game type name to its game panel and to its localized
/// mode title. CreateGame picks one of the three names at random when none is given, then opens the
/// matching panel with 100 and network mode; an unknown name opens nothing. GetModelText returns
/// null for an unknown name.
/// </summary>
public class PKCreateGameManager
{
	/// <summary>
	/// The pool for the random pick. Each name must match a case in both switch statements below.
	/// </summary>
	private string[] pkTypeArr = new string[]{"FlyBird", "Mole", "Ballute"};
	
	private PKCreateGameManager(){}
	private static PKCreateGameManager instance_ = null;
	public static PKCreateGameManager Instance()
	{
		if(instance_ == null)
		{
			instance_ = new PKCreateGameManager();
		}
		return instance_;
	}

	/// <summary>
	/// 创建游戏的方法
	/// </summary>
	/// <param name="gameType">游戏模式</param>
	/// <param name="opponentInfo">对手信息</param>
	public void CreateGame(string gameType = null, OpponentInfo opponentInfo = null)
	{
		if(gameType == null)
		{
			int len = pkTypeArr.Length;
      		// The integer Random.Range excludes its upper bound, so the index is 0 to 2.
      		int randomIndex = UnityEngine.Random.Range(0, len);
			gameType = pkTypeArr[randomIndex];
		}
		switch(gameType)
		{
		case "FlyBird": FlyBirdPanel.Create(100, ModeType.NET, opponentInfo); break;
		case "Mole": MolePanel.Create(100, ModeType.NET, opponentInfo); break;
		case "Ballute": BallutePanel.Create(100, ModeType.NET, opponentInfo); break;
		default: break;
		}
	}

	public string GetModelText(string gameType)
	{
		string str = null;
		switch(gameType)
		{
			case "FlyBird" : str = LanguageManager.GetInstance().GetText(LanguageBasicKey.flybird_title_dekaron.ToString()); break;
			case "Mole" : str = LanguageManager.GetInstance().GetText(LanguageBasicKey.mole_title_dekaron.ToString()); break;
			case "Ballute" : str = LanguageManager.GetInstance().GetText(LanguageBasicKey.ballute_title_dekaron.ToString()); break;
			default : str = null; break;
		}
		return str;
	}
}

/// <summary>
/// 对手信息
/// </summary>
public class OpponentInfo
{
	public string ptId;
	public int score;
	public string gpId;
	public string nickName;
	public int pkLevel;
	public int pkStar;
	public int pkStarSum;
	public string pkLevelName;
	public UnityEngine.Texture2D headPic;

	/// <summary>
	/// headPic may be null. The result panel then keeps its default head sprite.
	/// </summary>
	public OpponentInfo(string ptId, int score, string gpId, string nickName, int pkLevel, int pkStar, int pkStarSum, string pkLevelName, UnityEngine.Texture2D headPic)
	{
		this.ptId = ptId;
		this.score = score;
		this.gpId = gpId;
		this.nickName = nickName;
		this.pkLevel = pkLevel;
		this.pkStar = pkStar;
		this.pkStarSum = pkStarSum;
		this.pkLevelName = pkLevelName;
		this.headPic = headPic;
	}
}
