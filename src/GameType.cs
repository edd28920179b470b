/*
 * Mini-game kinds numbered zero to six, with Exam as the default.
 */
using UnityEngine;

public enum GameType
{
	Exam 	  = 0,	//巡回赛
	ImageGuess = 1,//疯狂猜图
	Mole 	  = 2,	//打地鼠
	Ballute  = 3,	//成语气球
	FlyBird   = 4,
	Quiz 	  = 5, //谁是卧底
	Link      = 6,	//莲连看
	NULL      = -1,	//no game: a sentinel, skipped by the panels that list every game
}
