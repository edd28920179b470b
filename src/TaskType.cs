/// <summary>
/// Numeric task kinds shared by achievements and daily tasks. AchieveTaskType and DayTaskType copy
/// their values from these members, so renumbering a member here also changes those enums.
/// </summary>
public enum TaskType {
	/// <summary>
	/// Zero is NONE, so a default or unset TaskType names no task.
	/// </summary>
	NONE = 0,
	NormalCount = 1,//巡回赛
	DekaronCount = 2,//擂台赛：守擂最大次数
	PromptCount = 3,
	PKCount = 4,
	PKSucceedCount = 5,
	PKFailedCount = 6,
	SharedCount = 7,
	QuizCount = 8,
	BalluteCount = 9,
	MoleCount = 10,
	LinkCount = 11,
	FlyBirdCount = 12,//飞扬的小鸟

	CoinGetted = 13,//累积获得金币数
	GameTime = 14,//游戏时间统计
	PKStreakWinner = 15,//衣锦还乡　连胜统计

	Chapter_1 = 16,//1章通关统计
	Chapter_2 = 17,//2章通关统计
	Chapter_3 = 18,//3章通关统计
	Chapter_4 = 19,//4章通关统计
	Chapter_5 = 20,//5章通关统计

	OnceImageGuess = 21,//看图猜成语一场次数统计
	OnceQuiz = 22,//江湖救急一场次数统计
	OnceLink = 23,//连连看一场次数统计
	OnceExam = 24,//连环夺命点一场次数统计
	OnceMole = 25,//打地鼠一场次数统计
	OnceFly = 26,//飞扬的小鸟一场次数统计
	OnceBallute = 27,//成语气球一场次数统计
	OnceDekaron = 28,//擂台挑战一场次数统计
	OncePK = 29,	//PK赛挑战一场次数统计

	CoinCost = 30,//累积花费金币数

	/// <summary>
	/// These three kinds appear in AchieveTaskType but not in DayTaskType.
	/// </summary>
	DayTaskCount = 31,
	MatchCount = 32,
	MatchChallengeCount = 33,
}
