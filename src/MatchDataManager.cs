/*
 * Keeps the match question bank in memory, keyed by entry name, and in step with the server.
 * GetMatchDict loads the saved file on first use. CheckData sends the local md5 sign and, when the
 * server flags a mismatch, offers a download that reloads the dictionary and rewrites the file.
 * CheckClientVersion separately asks whether this client may enter matches. Both checks call
 * successFun only on the accepted path, and dPanel_ holds the open dialog for the callbacks to
 * close.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using MiniJson;
using Random = UnityEngine.Random;

public class MatchDataManager {

    private static MatchDataManager instance_ = null;

    /// <summary>
    /// Entries with the same Name overwrite each other, so the count is the number of distinct
    /// names.
    /// </summary>
    private Dictionary<string, FourShortConfig> matchData_ = new Dictionary<string, FourShortConfig>();

    private DialogBoxPanel dPanel_;

    private const string MATCH_DATA_FONDER = "MatchFile";
    private const string MATCH_DATA_PATH = MATCH_DATA_FONDER + "/MatchData";

    private MatchDataManager() {
    }

    public static MatchDataManager Instance() {
        if (instance_ == null) {
            instance_ = new MatchDataManager();
        }
        return instance_;
    }

    #region 加载、校验和下载题库
    public Dictionary<string, FourShortConfig> GetMatchDict() {
        // The file is read only while the dictionary is empty, so a bank that yields no entries is
        // read again on every call.
        if (matchData_.Count <= 0) {
            LoadMatchData();
        }
        return matchData_;
    }

    /// <summary>
    /// Without json the bank comes from the saved file; with json, as after a download, the file is
    /// not read.
    /// </summary>
    private void LoadMatchData(JsonValue json = null) {
        JsonValue matchDataJson = json;
        if (json == null) {
            matchDataJson = JsonUtility.ToObjectFromJS(HTUtility.ReadJsonFromFile(MATCH_DATA_PATH).ToString());
        }
		// A bank that cannot be parsed sends the player back to the main panel instead of leaving
		// an empty dictionary.
		if (matchDataJson == null) {
			Debug.Log("参赛题库错误，请重新进入参赛页面！");
			RootIDCtrler.GoMainPanel();
			return;
		}
        // Entries are added over the existing ones; matching names are replaced and other names
        // stay.
        for (int i = 0; i < matchDataJson.GetLength(); i++) {
			FourShortConfig fourShortConfig = new FourShortConfig();
			fourShortConfig.Load(matchDataJson.Get(i));
			matchData_[fourShortConfig.Name] = fourShortConfig;
        }
    }

    /// check match data
    public void CheckData(NetCallbackFun.NetDelegate successFun = null) {
        SocketNetCommand command = new SocketNetCommand("/pi/library/test_library",
            json => {
                Debug.Log("题库校验成功！" + JsonUtility.ToString(json));
                // The server's sign is stored before deciding whether a download is needed.
                string _matchDataMd5Sign = json.Get("md5Sign").GetString();
                GameSettingManager.GetInstance().MatchDataMd5Sign = _matchDataMd5Sign;
                bool download = json.Get("flag").GetBoolean();
                // flag true means the local bank differs; if the user accepts the update,
                // successFun runs only after the download succeeds.
                if (download) {
                    dPanel_ = DialogBoxPanel.Create("题库不统一,是否更新题库?", "立即更新",
                        delegate {
                            MatchDataDownload(successFun);
                        },
                        delegate {
                            dPanel_.CloseBoxPanel();
                        }
                    );
                }
                else if (successFun != null) {
                    successFun(json);
                }
            },
            json => {
                Debug.Log("题库校验失败！" + JsonUtility.ToString(json));
            }
        );
        command.IsSendAgain = true;
        command.Add("md5Sign", GameSettingManager.GetInstance().MatchDataMd5Sign);
        // Type 0 only compares signs; MatchDataDownload sends type 1 to the same path to receive
        // the bank.
        command.Add("type", 0);
        SocketManager.GetInstance().Send(command);
    }

    //download match data
    private void MatchDataDownload(NetCallbackFun.NetDelegate successFun = null) {
        SocketNetCommand command = new SocketNetCommand("/pi/library/test_library",
            json => {
                // Closes the dialog that offered the update; dPanel_ still refers to the box
                // created in CheckData.
                dPanel_.CloseBoxPanel();
                Debug.Log("题库下载成功！" + JsonUtility.ToString(json));
                string _matchDataMd5Sign = json.Get("md5Sign").GetString();
                JsonValue matchDataJson = json.Get("idiomLibrarys");
                GameSettingManager.GetInstance().MatchDataMd5Sign = _matchDataMd5Sign;
				// The new bank is loaded into memory, then written to MATCH_DATA_PATH so a later
				// GetMatchDict on an empty dictionary reads it.
				LoadMatchData(matchDataJson);
                SaveMatchData(matchDataJson);
                if (successFun != null) successFun(json);
            },
            json => {
                Debug.Log("题库下载失败！" + JsonUtility.ToString(json));
            }
        );
        command.IsSendAgain = true;
        command.Add("md5Sign", GameSettingManager.GetInstance().MatchDataMd5Sign);
        command.Add("type", 1);
        SocketManager.GetInstance().Send(command);
    }

    //save match data to file
    private void SaveMatchData(JsonValue json) {
        // The folder is created first because the file is written inside MATCH_DATA_FONDER.
        string path = HTUtility.GetWritablePath(MATCH_DATA_FONDER);
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        HTUtility.WriteJsonToFile(json, MATCH_DATA_PATH);
    }
    #endregion

    #region 客户端版本校验 	/pi/competition/test_competition_version
    public void CheckClientVersion(NetCallbackFun.NetDelegate successFun = null) {
        SocketNetCommand command = new SocketNetCommand("/pi/competition/test_competition_version",
            json => {
                Debug.Log("版本校验成功！" + JsonUtility.ToString(json));
                bool flag = json.Get("flag").GetBoolean();
                // flag false means this client may not enter matches, and successFun is not
                // called.
                if (!flag) {
                    dPanel_ = DialogBoxPanel.Create("版本过旧无法参赛,是否更新?", "立即更新",
                        delegate {
                        },
                        delegate {
                            dPanel_.CloseBoxPanel();
                        }
                    );
                }
                else if (successFun != null) {
                    successFun(json);
                }
            },
            json => {
                Debug.Log("版本校验失败！" + JsonUtility.ToString(json));
            }
        );
        command.IsSendAgain = true;
        // Sends the platform name and a fixed version code.
        command.Add("os", QQSDK.CurEnvirType.ToString());
        command.Add("versionCode", 2);
        SocketManager.GetInstance().Send(command);
    }
    #endregion
}
