/// <summary>
/// Play modes numbered 0 to 3, with EASY as the default.
/// </summary>
public enum ModeType
{
 	EASY = 0,	//Easy Mode
 	HARD = 1,	//Hard Mode
 	NET = 2,	//Net Game Mode
    MATCH = 3,   //Match
}
