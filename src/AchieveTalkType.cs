/*
 * Numeric ids for achievement talk lines: five chapter entries, then one first-time entry per
 * minigame.
 */
using UnityEngine;

public enum AchieveTalkType {
	Chapter_1 = 16,	// 第一章台词
	Chapter_2 = 17,
	Chapter_3 = 18,
	Chapter_4 = 19,
	Chapter_5 = 20,	// 第五章台词
	OnceImageGuess = 21,
	OnceQuiz = 22,
	OnceLink = 23,
	OnceExam = 24,
	OnceMole = 25,	// 首次打木桩
	OnceFly = 26,
	OnceBallute = 27,
	OnceDekaron = 28,
	OncePK = 29,
}
