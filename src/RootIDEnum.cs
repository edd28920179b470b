/// <summary>
/// Panel identifiers grouped by hundreds: 100 is the main panel, the 200s are mode menus, 301 is
/// the dekaron panel, and the 400s are game and rank panels.
/// </summary>
public enum RootIDEnum
{
	NONE		= 0,
	MainPanel 	= 100,		
	LevelPanel	= 201,		
	PKPanel		= 203,
	ClassicalIdiomStoriesPanel = 204,
	MatchPanel = 205,
	DekaronPanel= 301,	
	GuessPanel  = 401,	
	QuizPanel = 402,	
	BallutePanel = 403,		
	MolePanel 	= 404,		
	FlyBirdPanel	= 405,
	LinkPanel		= 406,
	ExamPanel		= 407,
	PKRankListsPanel = 408,
	MatchRankPanel = 409,

}
