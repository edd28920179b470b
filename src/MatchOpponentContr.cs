/*
 * Requests the opponent list on Start and builds one unit per opponent in a grid. The same reply
 * supplies the player's rank, stored in PlayerInfo before the info box redraws it, and the logs
 * handed to the info box. MatchJson must be set before the reply arrives, since each unit's game
 * type is read from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class MatchOpponentContr : MonoBehaviour {

	public MatchInfoBoxContr infoBoxContr;

	public GameObject unitObj;
	public UIScrollView scrollView;
	public UIGrid grid;

	private JsonValue matchJson_;
    public JsonValue MatchJson {
        set { matchJson_ = value; }
    }

    private const string UNIT_NAME = "unit_";

	private List<GameObject> unitObjsList_ = new List<GameObject>();

	void Start() {
		SetOpponentInfo();
	}
	
	public void SetOpponentInfo() {

		SendSeverGetOpponent(
			delegate (JsonValue json) {
				Init(json);
			}
		);
	}

	private void SendSeverGetOpponent(NetCallbackFun.NetDelegate successFun = null) {
		SocketNetCommand command = new SocketNetCommand ("/pi/competition/get_opponents", delegate (JsonValue json) {
			Debug.Log ("寻找对手成功：" + JsonUtility.ToString (json));
			if (successFun != null) successFun(json);
		}, delegate (JsonValue json) {
			Debug.Log ("寻找对手失败：" + JsonUtility.ToString (json));
		});
		command.IsSendAgain = true;
		SocketManager.GetInstance().Send(command);
	}

	//initialize units
	private void Init(JsonValue json) {
		JsonValue jsonValue = json.Get("opponents");
		JsonValue logJson = json.Get("logs");
		// Stored first because SetMatchRank(0) reads the rank back from PlayerInfo.
		PlayerInfo.GetInstance().MatchRank = json.Get("rank").GetInt();

		infoBoxContr.SetMatchRank(0);	//传空表示我的排行
		infoBoxContr.SetLog(logJson);
		
		SetUnits (jsonValue);
	}

	// Ininitializes dynamic list node. 
	private void SetUnits(JsonValue json) {
		// Old units are destroyed immediately so the grid repositions only the new ones.
		foreach (GameObject obj in unitObjsList_) {
			DestroyImmediate(obj);
		}
		unitObjsList_.Clear();
		for (int i = 0; i < json.GetLength(); i++) {
            JsonValue jsonValue = json.Get(i);
            GameObject objClone = NGUITools.AddChild( grid.gameObject, unitObj);
			objClone.SetActive(true);
			objClone.name = UNIT_NAME + i;
			unitObjsList_.Add(objClone);
			MatchOpponentUnitContr unitContr = objClone.GetComponent<MatchOpponentUnitContr>();
			unitContr.SetInfo(jsonValue);
            // The integer gameType is mapped to its MatchType name; an undefined value gives null.
            unitContr.GameType = Enum.GetName(typeof(MatchType), matchJson_.Get("gameType").GetInt()); 
		}
		grid.Reposition();
        grid.ConstrainWithinPanel();
		scrollView.ResetPosition ();
	}

}
