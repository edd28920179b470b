/*
 * Lazily created singleton that starts a mini-game against a match opponent, choosing the game by
 * name or at random.
 */
using UnityEngine;

//创建对手对战信息
public class MatchCreateGameManager {

	private static MatchCreateGameManager instance_ = null;

	//游戏类型
	private string[] pkTypeArr = { "FlyBird", "Mole", "Ballute"};

	private MatchCreateGameManager() {
	}

	public static MatchCreateGameManager Instance() {

		if (instance_ == null)
		{
			instance_ = new MatchCreateGameManager();
		}

		return instance_;
	}

    //创建游戏
    public void CreateGame(string gameType = null, MatchOpponentInfo matchOpponentInfo = null, bool bBell = false){
        // Integer Random.Range excludes its upper bound, so with three names the index is 0, 1 or
        // 2, each equally likely.
        if (gameType == null) {
            int length = pkTypeArr.Length;
            int i = Random.Range(0, length);
            gameType = pkTypeArr[i];
        }
        switch(gameType){
            case "FlyBird":
                FlyBirdPanel.Create(100, matchOpponentInfo, bBell);
                break;
            case "Mole":
                MolePanel.Create(100, matchOpponentInfo, bBell);
                break;
            case "Ballute":
                BallutePanel.Create(100, matchOpponentInfo, bBell);
                break;
            // An unknown name opens no game.
            default:
                break;
        }
    }
}
