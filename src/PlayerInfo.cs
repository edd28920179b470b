/*
 * Holds the local player profile (identity, platform login state, coins, experience, progress,
 * sign-in record, hint cache and per-mode high scores) as one scene component reached through a
 * static instance. On Start, InitUserData either builds a fresh visitor profile with a generated
 * id or hands the saved JSON file to Load, then waits a frame before starting the person-data sync
 * and head picture download. Most mutators call Save, which rewrites the whole profile to the
 * userdata file. Coin changes also update task counters, refresh the coin widget and trigger a
 * network sync. PlatformLogin chains SDK login, token storage and user-info fetch through
 * callbacks before syncing with the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MiniJson;

public class PlayerInfo : MonoBehaviour
{

    static public bool USER_LOGIN = false;

    /// <summary>
    /// 游客登录标记
    /// </summary>
    public const string VISITORS = "visitors";

    /// <summary>
    /// 为保证平台数据的一致，通过watermark为每个用户生成一个唯一的userId，必须保证包含这个编码。
    /// </summary>
    public static string GEN_USER_ID_CODE = "ID";

    /// <summary>
    /// 生成用户标识算法版本，长度为1个字节(16进制2位)。
    /// </summary>
    public static byte GEN_USER_ID_VERSION = 0x01;

    /// <summary>
    /// 生成用户标识的长度。
    /// </summary>
    public static int GEN_USER_ID_LENGTH = 36;

    /// <summary>
    /// 玩家数据的保存文件
    /// </summary>
    public static string USER_DATA_PATH = "userdata";

    public static string USER_DATA_CACHE_PATH = "userdataCache";

    /// <summary>
    /// 兑换了比赛的题目个数
    /// </summary>
    public const int GameCount = 5;

    /// <summary>
    /// Assigned only in Start, so GetInstance returns null until this component has started.
    /// </summary>
    static PlayerInfo instance_;

    /// <summary>
    /// 本地存储的userId
    /// </summary>
    string userId_ = string.Empty;

    /// <summary>
    /// Set equal to userId_ whenever a profile is loaded or created, and written to the file under
    /// "gpId". It is also used in the head picture cache key.
    /// </summary>
    string gpId_ = string.Empty;

    bool loginState_ = false;

    /// <summary>
    /// 平台唯一标识
    /// </summary>
    string loginId_ = string.Empty;

    /// <summary>
    /// Replaced by the previous loginId_ just before a new platform token is stored, so it keeps
    /// the id that was active before the switch.
    /// </summary>
    string loginIdCatch_ = "默认不能为空！";

    string loginType_ = VISITORS;

    bool isUseStore_ = true;

    /// <summary>
    /// 平台的登录信息
    /// </summary>
    JsonValue platformLoginInfo_ = null;

    JsonValue platformUserInfo_ = null;

    int showId_ = 0;

    string name_ = string.Empty;

    Texture2D headPic_ = null;

    string signature_ = string.Empty;

    bool gender_ = true;

    string headUrl_ = string.Empty;

    /// <summary>
    /// Upper bound that AddCoin enforces and that the force paths of AddCoin and DecCoin clamp
    /// into. Save never writes it and Load never reads it.
    /// </summary>
    int coinCapacity_ = 10000;

    int coin_ = 0;

    //观众经验值
    int exp_ = 0;

    //观众等级
    int level_ = 0;

    int curChapterId_ = 1;

    int curLevelIndex_ = -1;

    int curLevelSecondIndex_ = -1;

    /// <summary>
    /// Stored as a JSON array string under "competitionApply", both in the file and in the sync
    /// command.
    /// </summary>
    List<int> joinMatchIds_ = new List<int>();

    /// <summary>
    /// Starts as an empty JsonValue and is replaced wholesale by AddRealInfo or Load, never merged.
    /// </summary>
    JsonValue realInfo_ = new JsonValue();

    /// <summary>
    /// pk等级
    /// </summary>
    int pkLevel_ = 19;
    string pkLevelName_ = "平民";
    /// <summary>
    /// 是否购买物品标记
    /// </summary>
    bool isCoinBuff_ = false;
    bool isHasBuyCoin_ = false;
    int playGameCount_;

    public bool IsCoinBuff
    {
        get
        {
            return isCoinBuff_;
        }
        set
        {
            isCoinBuff_ = value;
            // Only a change to true is persisted at once. Setting false stays in memory until some
            // other call triggers Save.
            if (true == value)
            {
                Save();
            }
        }
    }

    public bool IsHasBuyCoin
    {
        get
        {
            return isHasBuyCoin_;
        }
        set
        {
            isHasBuyCoin_ = value;
            if (true == value)
            {
                Save();
            }
        }
    }

    public int PlayGameCount
    {
        get
        {
            return playGameCount_;
        }
        set
        {
            playGameCount_ = value;
            // Unlike the two flags above, every assignment is saved, including resets to zero.
            Save();
        }
    }
    
    /// <summary>
    /// 分享图片中的pk等级
    /// </summary>
    int pkStar_ = 0;
    int pkStarSum_ = 0;

    /// <summary>
    /// 皇冠数量(大于2局，达到97颗星此值+1)
    /// </summary>
    int pkCrownNum_ = 0;
    /// <summary>
    /// 得分超越玩家
    /// </summary>
    int matchUpNum_ = 0;


    /// <summary>
    /// 三个等级的最高分
    /// [连续猜图片,5.0套路NBA,5.0套路综艺,5.0套路影视,5.0套路城市,5.0套路爆料
    /// [简易5.0关卡名,简易5.0词库名]
    /// [标准5.0关卡名,标准5.0词库名]
    /// [困难5.0关卡名,困难5.0词库名]
    /// [看图猜词游戏]
    /// [极限猜词游戏]
    /// </summary>
    Dictionary<string,int> highestDic = new Dictionary<string, int>();

    string storeOrderID_ = string.Empty;
    int matchRank_ = 1000;
    int account_ = 0;

	LastRanTypeInfo pkLastTypeInfo_ = new LastRanTypeInfo("", 0);
	LastRanTypeInfo lastTypeInfo_ = new LastRanTypeInfo("", 0);

    string phoneNumber_ = string.Empty;

    /// <summary>
    /// Starts as an empty object rather than a JSON null, so IsNull checks on it fail until real
    /// sign-in data replaces it.
    /// </summary>
    JsonValue signInJsonObject_ = JsonValue.Object();


    // =============================================================================
    // =============================================================================

    void Start()
    {
        instance_ = this;
        InitUserData();
    }

    /// <summary>
    /// Returns the component registered in Start. Callers running earlier in the same frame receive
    /// null.
    /// </summary>
    public static PlayerInfo GetInstance()
    {
        return instance_;
    }

    public bool LoginState
    {
        get
        {
            return loginState_;
        }
        set
        {
            loginState_ = value;
        }
    }

    /// <summary>
    /// 无论什么登录，userId为GP登录的id，公共的ID
    /// </summary>
    public string GpId
    {
        get
        {
            // Returns userId_, not gpId_. The two only stay equal because Load and InitUserData
            // copy userId_ into gpId_.
            return userId_;
        }
    }

    /// <summary>
    /// 各个平台的id
    /// </summary>
    public string LoginId
    {
        get
        {
            return loginId_;
        }

    }

    /// <summary>
    /// 当切换登录无法连网时，占用 显示
    /// </summary>
    public string LoginIdCatch
    {
        get
        {
            return loginIdCatch_;
        }
    }

    public string LoginTypeStr
    {
        get
        {
            return loginType_;
        }
        set
        {
            loginType_ = value;
            Save();
        }

    }

    public bool IsUseStore
    {
        get
        {
            return isUseStore_;
        }
        set
        {
            isUseStore_ = value;
        }
    }

    public void PlatformLogin(LoginType type, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate error)
    {
        // When both login info and user info are already cached, no SDK call is made: the success
        // callback gets the cached user info, the error callback gets an empty string, and the
        // method returns.
        if (IsPlatformLogin)
        {
            if (func != null)
                func(platformUserInfo_);
            if (error != null)
                error(string.Empty);
            return;
        }

        // Runs when the SDK returns user info. It stores the nickname, head URL and gender, sets
        // loginState_, then starts a server sync with the caller's success callback and clears
        // cached rank data.
        SDKCallbackContr.SuccessDelegate progressUserInfoFunc =
            delegate(JsonValue json)
            {
                platformUserInfo_ = json;
                name_ = json.Get("nickname").GetString();
                // The nickname goes through HTUtility.SubString with a limit of 12 and an ellipsis
                // suffix, so long platform names are shortened before being shown or saved.
                name_ = HTUtility.SubString(name_, 12, "…");
                headUrl_ = json.Get("headUrl").GetString();

                // The head URL arrives JavaScript-escaped and is unescaped before use as a
                // download address.
                headUrl_ = JsonUtility.UnEscapeJavascriptString(headUrl_);
                Debug.Log("-----------------headUrl_ is：" + headUrl_);

                // Gender is true only when the platform string equals "男". Any other value,
                // including an empty one, yields false.
                gender_ = json.Get("gender").GetString() == "男";
                loginState_ = true;

                // The sync starts only after the profile fields and loginState_ are set, so it
                // works with the new platform identity.
                LoadPersonDataManager.GetInstance().NetSync(true, false, func);

                RankDataManager.Instance().ClearDataInfo();

            };

        SDKCallbackContr.ErrorDelegate errorFunc =
            delegate(string er)
            {
                if (error != null)
                    error(er);
            };

        // 平台登录
        if (platformLoginInfo_ == null)
        {
            QQSDK.GetInstance().DoLogin(type.ToString(), true,
                delegate(JsonValue json)
                {
                    // Copies the id still in use into loginIdCatch_ before SetLoginToken may
                    // replace loginId_.
                    loginIdCatch_ = loginId_;
                    SetLoginToken(json);
                    // 获取微信用户信息，并后续操作
                    QQSDK.GetInstance().GetUserInfo(type.ToString(), progressUserInfoFunc, errorFunc);
                }

            , errorFunc);
        }

        //微信登录了没获取玩家信息那么要获取。
        if (platformLoginInfo_ != null && platformUserInfo_ == null)
        {
            // Handles a session where the login token exists but user info was never fetched: only
            // the user-info request is repeated.
            QQSDK.GetInstance().GetUserInfo(type.ToString(), progressUserInfoFunc, errorFunc);
        }
    }

    public void PlatformLogout(SDKCallbackContr.SuccessDelegate callFun)
    {
    }

    public void SetLoginToken(JsonValue json)
    {
        string str = json.Get("uid").GetString();
        // An empty or missing "uid" or "type" keeps the previous value, so a partial token
        // response never blanks the id or type.
        loginId_ = string.IsNullOrEmpty(str) ? loginId_ : str;

        str = json.Get("type").GetString();
        loginType_ = string.IsNullOrEmpty(str) ? loginType_ : str;

        platformLoginInfo_ = json;

        // The token JSON itself is not written. Only loginId_ and loginType_ reach the file
        // through Save.
        Save();
    }

    public bool IsPlatform
    {

        get
        {
            // True only when both a platform id and a head URL are present. A visitor with just
            // one of them counts as non-platform.
            return !(string.IsNullOrEmpty(loginId_) || string.IsNullOrEmpty(headUrl_));
        }
    }

    public bool IsPlatformLogin
    {
        get
        {
            // Both the token JSON and the user-info JSON must be present. A token alone is not
            // treated as a completed login.
            return platformLoginInfo_ != null && platformUserInfo_ != null;
        }
    }

    public bool IsPlatformUserInfo
    {
        get
        {
            return platformUserInfo_ != null;
        }
    }

    public JsonValue PlatformLoginInfo
    {
        get
        {
            return platformLoginInfo_;
        }
        set
        {
            platformLoginInfo_ = value;
        }
    }

    public JsonValue PlatformUserInfo
    {
        get
        {
            return platformUserInfo_;
        }
        set
        {
            platformUserInfo_ = value;
        }
    }

    // =============================================================================
    // =============================================================================

    /// <summary>
    /// 是本地存储的 或者 服务器上传回来的
    /// 基础信息 + 皇冠+真实信息
    /// </summary>
    public string UserId
    {
        get
        {
            return userId_;
        }
        set
        {
            userId_ = value;
        }
    }

    /// <summary>
    /// 这个在每次服务器同步是值都会改变，所以必须要保存
    /// </summary>
    public int ShowId
    {
        get
        {
            return showId_;
        }
    }

    public string Name
    {
        get
        {
            return name_;
        }
        set
        {
            name_ = value;
        }
    }

    /// <summary>
    /// 在某个需要头像的地方设置值
    /// </summary>
    public Texture2D HeadPic
    {
        get
        {
            return headPic_;
        }
        set
        {
            headPic_ = value;
        }
    }

    public string Signature
    {

        get
        {
            return signature_;
        }
        set
        {
            signature_ = value;
        }
    }

    public bool Gender
    {
        get
        {
            return gender_;
        }
        set
        {
            gender_ = value;
        }
    }

    public string HeadUrl
    {

        get
        {
            return headUrl_;
        }

        set
        {
            headUrl_ = value;
        }
    }

    public int CoinCapacity
    {
        get
        {
            return coinCapacity_;
        }
        set
        {
            coinCapacity_ = value;
        }

    }

    public int Coin
    {
        get
        {
            return coin_;
        }
        set
        {
            coin_ = value;
        }
    }

    public int Exp
    {
        get
        {
            return exp_;
        }
    }

    public int Level
    {
        get
        {
            return level_;
        }
    }

    public int CurChapterId
    {
        get
        {
            return curChapterId_;
        }
        set
        {
            curChapterId_ = value;
        }
    }

    public int CurLevelIndex
    {
        get
        {
            return curLevelIndex_;
        }
        set
        {
            curLevelIndex_ = value;
        }
    }

    public int CurLevelSecondIndex
    {
        get
        {
            return curLevelSecondIndex_;
        }
        set
        {
            curLevelSecondIndex_ = value;
        }
    }

    // =============================================================================
    // =============================================================================

    string SaveJoinMatch()
    {
        // Returns the serialized string rather than the array. Both Save and FillSyncInfo store
        // the match ids as text.
        JsonValue json = JsonValue.Array();
        foreach (int id in joinMatchIds_)
        {
            json.Add(id);
        }

        return JsonUtility.ToString(json);
    }

    public void AddJoinMatchId(int id)
    {
        joinMatchIds_.Add(id);
        Save();
    }

    public string SaveRealInfoStr()
    {
        return JsonUtility.ToString(realInfo_);
    }

    public JsonValue SaveRealInfoJson()
    {
        return realInfo_;
    }

    public void AddRealInfo(JsonValue json)
    {
        //去掉不需要保存的数据
        json.Remove("respCode");
        json.Remove("respDesc");
        json.Remove("hintInfo");
        json.Remove("isReceived");
        json.Remove("myAward");
        realInfo_ = json;
        Save();
    }

    public int PkLevel
    {
        get
        {
            return pkLevel_;
        }
        set
        {
            pkLevel_ = value;
        }
    }

    public string PkLevelName
    {
        get
        {
            return pkLevelName_;
        }

        set
        {
            pkLevelName_ = value;
        }
    }

    public int PkStar
    {
        get
        {
            return pkStar_;
        }

        set
        {
            pkStar_ = value;
        }
    }

    public int PkStarSum
    {
        get
        {
            return pkStarSum_;
        }

        set
        {
            pkStarSum_ = value;
        }
    }

    public int PkCrownNum
    {
        get
        {
            return pkCrownNum_;
        }

        set
        {
            pkCrownNum_ = value;
        }
    }

    public int MatchUpNum
    {
        get
        {
            return matchUpNum_;
        }

        set
        {
            matchUpNum_ = value;
        }
    }

    public bool IsTodaySignIn
    {
        get
        {
            if (SignInJsonObject.IsNull()) return false;

            // The stored day is compared with the day of the year. For example, a record with
            // dayNum 45 read on day 46 returns false whatever isTodaySignIn says.
            return SignInJsonObject.Get("dayNum").GetInt() == System.DateTime.Now.DayOfYear ? SignInJsonObject.Get("isTodaySignIn").GetBoolean() : false;
        }
    }

    public int SignInNum
    {
        get
        {
            if (SignInJsonObject.IsNull()) return 0;

            return SignInJsonObject.Get("signInNum").GetInt();
        }
    }

    public JsonValue SignInJsonObject
    {
        get
        {
            return signInJsonObject_;
        }
        set
        {
            // A null or JSON-null value is ignored, so Load with no "signIn" key keeps the current
            // record.
            if (value != null && !value.IsNull())
                signInJsonObject_ = value;
        }
    }

    string levelId_;

    public string LevelId
    {
        get
        {
            return levelId_;
        }
        set
        {
            levelId_ = value;
        }
    }

    string[] hintAnswers_ = null;

    public string[] HintAnswers
    {
        get
        {
            return hintAnswers_;
        }
        set
        {
            hintAnswers_ = value;
        }
    }

    bool unBuyInfo_ = false;

    public bool UnBuyInfo
    {
        get
        {
            return unBuyInfo_;
        }
        set
        {
            unBuyInfo_ = value;
        }
    }

    int adTestNum_ = 0;

    public int AdTestNum
    {
        get
        {
            return adTestNum_;
        }
        set
        {
            adTestNum_ = value;
        }
    }

    public string StoreOrderID
    {
        get
        {
            return storeOrderID_;
        }
        set
        {
            storeOrderID_ = value;
        }
    }

    public int Account
    {
        get
        {
            return account_;
        }
        set
        {
            account_ = value;
        }
    }

    public int MatchRank
    {
        get
        {
            return matchRank_;
        }
        set
        {
            matchRank_ = value;
        }
    }

    public LastRanTypeInfo PKLastTypeInfo
    {
        get
        {
            return pkLastTypeInfo_;
        }
        set
        {
            pkLastTypeInfo_ = value;
        }
    }

    public LastRanTypeInfo LastTypeInfo
    {
        get
        {
            return lastTypeInfo_;
        }
        set
        {
            lastTypeInfo_ = value;
        }
    }

    public string PhoneNumber
    {
        get
        {
            return phoneNumber_;
        }
        set
        {
            phoneNumber_ = value;
        }
    }



    // =============================================================================
    // =============================================================================

    public void FillSyncInfo(NetCommand command)
    {
        // Fills the server sync command with the profile subset the server stores. PK data, flags
        // and high scores are not sent.
        command.Add("userId", userId_);
        command.Add("nickName", name_);
        command.Add("level", level_);
        command.Add("exp", exp_);
        command.Add("headImg", headUrl_);
        command.Add("coin", coin_);
        command.Add("signature", signature_);

        // Match ids and real info are sent as JSON text here, whereas Save stores real info as a
        // nested object. Load accepts both forms.
        command.Add("competitionApply", SaveJoinMatch());
        command.Add("chapter", curChapterId_);
        command.Add("story", curLevelIndex_);
        command.Add("secondStory", curLevelSecondIndex_);
        command.Add("realInfo", SaveRealInfoStr());

    }

    public void Save()
    {
        // Rebuilds the full profile object on every call, then writes it over the previous file.
        // The PK fields, coin capacity and phone number are not written, so after a restart they
        // keep their field defaults.
        JsonValue json = JsonValue.Object();

        json.Add("userId", userId_);
        json.Add("showId", showId_);
        json.Add("storeSwitch", isUseStore_);

        json.Add("gpId", gpId_);

        json.Add("loginId", loginId_);
        json.Add("loginType", loginType_);

        json.Add("nickName", name_);
        json.Add("signature", signature_);
        json.Add("headImg", headUrl_);
        json.Add("gender", gender_);

        json.Add("coin", coin_);

        json.Add("exp", exp_);
        json.Add("level", level_);

        json.Add("chapter", curChapterId_);
        json.Add("story", curLevelIndex_);
        json.Add("secondStory", curLevelSecondIndex_);

        // Stored as a nested object. Load checks IsObject to tell this form from the string form.
        json.Add("realInfo", SaveRealInfoJson());

        json.Add("competitionApply", SaveJoinMatch());

        json.Add("isCoinBuff", isCoinBuff_);

        json.Add("isHasBuyCoin", isHasBuyCoin_);

        json.Add("playGameCount", playGameCount_);

        json.Add("highest", SaveDekaronHighest());

        json.Add("GuessHintCacheId", levelId_);

        json.Add("GuessHintCacheInfo", unBuyInfo_);

        // SaveHintAnswers enumerates hintAnswers_, so the array must be set before any Save. The
        // fresh-profile path and EmptyLoginData set it to four "0" entries.
        json.Add("GuessHintCacheAnawers", SaveHintAnswers());

        json.Add("adTestNum", adTestNum_);

        json.Add("storeOrderID", storeOrderID_);

        json.Add("signIn", signInJsonObject_);

        // The whole profile lands in the single USER_DATA_PATH file, so every Save replaces all
        // fields written there.
        HTUtility.WriteJsonToFile(json, USER_DATA_PATH);
    }

    /// <summary>
    /// 参加此函数时，是登录过的，存储过的信息
    /// json != null从服务器获取的值
    /// </summary>
    /// <param name="json"></param>
    public void Load(JsonValue json)
    {
        UnityEngine.Debug.Log("[PlayerInfo] Load");

        JsonValue data = json;
        // A null or JSON-null argument means a local reload: the saved file is read instead of
        // server data.
        if (data == null || data.IsNull())
        {
            data = HTUtility.ReadJsonFromFile(USER_DATA_PATH);
        }

        // Most fields use TryGet with the current value as fallback, so keys missing from server
        // data leave the in-memory value unchanged.
        userId_ = data.Get("userId").TryGetString(userId_);
        // 如果id没有生成过，自动生成一个id
        if (!IsUserIdValid())
        {
            // A missing, wrong-length or malformed id is replaced with a new one. The final Save
            // then persists it.
            userId_ = GenUserId();
        }

        // showId is read without a fallback, unlike its neighbours.
        showId_ = data.Get("showId").GetInt();
        isUseStore_ = data.Get("storeSwitch").TryGetBoolean(isUseStore_);

        // gpId_ is realigned to the possibly regenerated userId_, keeping GpId and the picture
        // cache key consistent.
        gpId_ = userId_;

        loginId_ = data.Get("loginId").TryGetString(loginId_);
        loginType_ = data.Get("loginType").TryGetString(loginType_);

        name_ = data.Get("nickName").TryGetString(name_);

        level_ = data.Get("level").TryGetInt(level_);
        exp_ = data.Get("exp").TryGetInt(exp_);

        headUrl_ = data.Get("headImg").TryGetString(headUrl_);
        gender_ = data.Get("gender").TryGetBoolean(gender_);
        coin_ = data.Get("coin").TryGetInt(coin_);
        signature_ = data.Get("signature").TryGetString(signature_);

        // The list is replaced only when the parsed array is non-empty. An empty or absent value
        // keeps the ids already in memory.
        JsonValue jv = JsonUtility.ToObject(data.Get("competitionApply").GetString());
        if (jv != null && !jv.IsNull() && jv.GetLength() != 0)
        {
            joinMatchIds_.Clear();
            for (int i = 0; i < jv.GetLength(); i++)
            {
                joinMatchIds_.Add(jv.Get(i).GetInt());
            }
        }

        curChapterId_ = data.Get("chapter").TryGetInt(curChapterId_);
        curLevelIndex_ = data.Get("story").TryGetInt(curLevelIndex_);
        curLevelSecondIndex_ = data.Get("secondStory").TryGetInt(curLevelSecondIndex_);

        // Accepts real info either as an object, as Save writes it, or as a JavaScript-style
        // string, as FillSyncInfo sends it.
        JsonValue realInfoTemp = data.Get("realInfo");
        if (realInfoTemp.IsObject())
        {
            realInfo_ = realInfoTemp;
        }
        else
        {
            realInfo_ = JsonUtility.ToObjectFromJS(realInfoTemp.GetString());
        }

        isCoinBuff_ = data.Get("isCoinBuff").TryGetBoolean(isCoinBuff_);

        isHasBuyCoin_ = data.Get("isHasBuyCoin").TryGetBoolean(isHasBuyCoin_);

        playGameCount_ = data.Get("playGameCount").TryGetInt(playGameCount_);

        // Goes through the property so a missing "signIn" key does not overwrite the current
        // sign-in record.
        SignInJsonObject = data.Get("signIn");

        levelId_ = data.Get("GuessHintCacheId").TryGetString(levelId_);

        unBuyInfo_ = data.Get("GuessHintCacheInfo").TryGetBoolean(unBuyInfo_);

        LoadHintAnswers(data);

        LoadDekaronHighest(data);

        // Writes the merged result back, so server data becomes the new local file and a
        // regenerated id is kept.
        if (data != null && !data.IsNull())
            Save();

    }

    /// <summary>
    /// 生成一个新的userId
    /// </summary>
    public string GenUserId()
    {
        // Checks that the id prefix is two characters and that the version fits in one hex digit
        // (1 to 15), matching what IsUserIdValid accepts.
        if (GEN_USER_ID_CODE.Length != 2 || GEN_USER_ID_VERSION < 1 || GEN_USER_ID_VERSION > 15)
        {
            throw new Exception("内部错误！");
        }
        String str = PlatformUtility.GenerateGUID();
        int version = GEN_USER_ID_VERSION;
        //转换成16进制

        StringBuilder sb = new StringBuilder();
        // Layout is prefix, then the version as two uppercase hex digits, then the GUID. Version 1
        // gives "ID01" followed by the GUID. To pass IsUserIdValid's 36-character check, the GUID
        // text must be 32 characters.
        sb.Append(PlayerInfo.GEN_USER_ID_CODE)
                .Append(version.ToString("X2"))
                .Append(str);

        // The whole id is uppercased, so the GUID's letters are uppercase and the prefix compare
        // in IsUserIdValid stays case-consistent.
        return sb.ToString().ToUpper();
    }

    /// <summary>
    /// 检测userId的合法性
    /// </summary>
    public bool IsUserIdValid()
    {
        // Requires exactly GEN_USER_ID_LENGTH characters before any substring is taken, so the
        // Substring calls below cannot run past the end.
        if (string.IsNullOrEmpty(userId_) || userId_.Length != GEN_USER_ID_LENGTH)
        {
            return false;
        }

        int convert_version = 0;
        try
        {
            // Characters 2 and 3 are parsed as hex. If parsing throws, convert_version stays 0 and
            // the id is rejected below.
            convert_version = (byte)Convert.ToInt16(userId_.Substring(2, 2), 16);

        }
        catch (Exception) { }
        // Only the low four bits are kept and compared, so the check accepts any value whose low
        // nibble is 1 to 15.
        convert_version &= 0xF;
        return userId_.Substring(0, 2)
                .Equals(GEN_USER_ID_CODE) && convert_version >= 1 && convert_version <= 15;
    }

    public void EmptyLoginData()
    {
        UnityEngine.Debug.Log("[PlayerInfo] Empty ------------------------------------");

        // Resets to a fresh-player state like InitUserData's first-run path, but with an empty
        // userId and login type. The next Load sees the empty id as invalid and generates a new
        // one.
        userId_ = string.Empty;
        showId_ = 0;
        gpId_ = string.Empty;

        loginId_ = string.Empty;
        loginType_ = string.Empty;

        name_ = DataManager.Instance().GetRandomName();
        signature_ = DataManager.Instance().GetRandomMood();
        coin_ = 50;
        exp_ = 0;
        level_ = 0;
        curChapterId_ = 1;
        curLevelIndex_ = -1;
        curLevelSecondIndex_ = -1;
        isCoinBuff_ = false;
        isHasBuyCoin_ = false;
        playGameCount_ = 0;
        pkLevel_ = 19;
        pkLevelName_ = "平民";
        pkStar_ = 0;
        pkStarSum_ = 0;
        //DekaronPointHighest清零
        foreach (GameType item in Enum.GetValues(typeof(GameType)))
        {
            // The ImageGuess score is skipped, so its entry (if any) keeps its old value while
            // every other mode is zeroed.
            if (item == GameType.ImageGuess)
                continue;

            highestDic[item.ToString()] = 0;
        }

        levelId_ = "0";
        hintAnswers_ = new string[4] { "0", "0", "0", "0" };
        unBuyInfo_ = true;

        // The reset profile is written at once, replacing the previous player's saved data.
        Save();
    }

    public void InitUserData()
    {
        // Reads the saved profile. A missing or null file means first launch.
        JsonValue json = HTUtility.ReadJsonFromFile(USER_DATA_PATH);

        if (json == null || json.IsNull())
        {
            // First launch: a generated id, visitor login type, random name and mood, 50 coins and
            // zeroed mode scores.
            userId_ = GenUserId();
            showId_ = 0;
            gpId_ = userId_;

            loginId_ = string.Empty;
            loginType_ = VISITORS;

            name_ = DataManager.Instance().GetRandomName();
            signature_ = DataManager.Instance().GetRandomMood();
            coin_ = 50;
            exp_ = 0;
            level_ = 0;
            curChapterId_ = 1;
            curLevelIndex_ = -1;
            curLevelSecondIndex_ = -1;
            isCoinBuff_ = false;
            isHasBuyCoin_ = false;
            playGameCount_ = 0;
            pkLevel_ = 19;
            pkLevelName_ = "平民";
            pkStar_ = 0;
            pkStarSum_ = 0;
            foreach (GameType item in Enum.GetValues(typeof(GameType)))
            {
                if (item == GameType.ImageGuess)
                    continue;

                highestDic[item.ToString()] = 0;
            }

            levelId_ = "0";
            hintAnswers_ = new string[4] { "0", "0", "0", "0" };
            unBuyInfo_ = true;

            Save();
        }
        else
        {
            // Existing file: Load merges the file contents into the field defaults and saves the
            // result back.
            Load(json);
        }

        // Runs in both branches, so the person-data manager starts only after the profile is in
        // memory.
        StartCoroutine(LoadPersonData());
    }

    /// <summary>
    /// 载入个人数据，延后一帧，等待网络控制启动
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadPersonData()
    {

        // Yields one frame before the manager starts.
        yield return 1;

        LoadPersonDataManager.GetInstance().OnStart();

        DownHeadPic();

    }

    public void DownHeadPic()
    {
        if (!string.IsNullOrEmpty(headUrl_) && !string.IsNullOrEmpty(gpId_))
        {
            // Pictures are cached under "rank_" plus gpId_, so gpId_ must already be set by Load
            // or InitUserData. The callback assigns the texture to HeadPic.
            PicDownloadTool.GetInstance().Add("rank_" + gpId_, headUrl_, delegate(string key, Texture2D tex)
            {
                HeadPic = tex;
            }, false);
        }

        PicDownloadTool.GetInstance().Add("rank_" + gpId_, headUrl_, delegate(string key, Texture2D tex)
        {
            HeadPic = tex;
        }, true);
    }


    private void LoadHintAnswers(JsonValue json)
    {
        // A missing or null entry leaves hintAnswers_ as it is. Otherwise the array is resized to
        // the stored length and filled from each element's ToString.
        JsonValue value = json.Get("GuessHintCacheAnawers");
        if (value == null || value.IsNull())
        {
            return;
        }

        hintAnswers_ = new string[value.GetLength()];
        for (int i = 0; i < value.GetLength(); i++)
        {
            hintAnswers_[i] = value.Get(i).ToString();
        }
    }

    private JsonValue SaveHintAnswers()
    {
        JsonValue json = JsonValue.Array();
        // Writes each hint answer as an array element. The array order is the same order
        // LoadHintAnswers restores.
        foreach (string ans in hintAnswers_)
        {
            json.Add(ans);
        }
        return json;
    }


    /// <summary>
    /// 加载各个游戏模式最高分
    /// </summary>
    private void LoadDekaronHighest(JsonValue json)
    {
        // Clears the dictionary first. If the file has no "highest" object, every mode reads back
        // as -1 from GetDekaronHighest.
        highestDic.Clear();

        JsonValue value = json.Get("highest");
        if (value == null || value.IsNull())
        {
            return;
        }

        foreach (string key in value.GetKeys())
        {
            int score = value.Get(key).GetInt();

            highestDic.Add(key, score);
        }
    }

    /// <summary>
    /// 保存DekaronHighest
    /// </summary>
    private JsonValue SaveDekaronHighest()
    {
        JsonValue json = JsonValue.Object();

        foreach (KeyValuePair<string,int> item in highestDic)
        {
            json.Add(item.Key, item.Value);
        }

        return json;
    }

    public int GetDekaronHighest(GameType gameType)
    {
        // -1 marks a mode with no recorded score, as distinct from a recorded score of 0.
        int highest = -1;

        string key = gameType.ToString();
        if (highestDic.ContainsKey(key))
        {
            highest = highestDic[key];
        }

        return highest;
    }

    public void SetDekaronHighest(int score,GameType gameType)
    {
        string key = gameType.ToString();

        // Overwrites without comparing to the old score and without saving. The value reaches the
        // file on the next Save.
        highestDic[key] = score;
    }


    // =============================================================================
    // =============================================================================

    /// <summary>
    /// 增加成功：true
    /// failed:超过容量上限:false
    /// </summary>
    public bool AddCoin(int value, bool force = false)
    {
        // Negative amounts are rejected with no change. Zero passes and still saves and syncs.
        if (value < 0)
        {
            return false;
        }

        int newCoin = coin_;

        newCoin += value;

        // Without force, an overflowing amount leaves the coins unchanged and returns false. With
        // force, coins are capped at the capacity, but the method still returns false and does not
        // save, refresh the widget or sync.
        if (newCoin > coinCapacity_)
        {
            coin_ = force ? Mathf.Clamp(newCoin, 0, coinCapacity_) : coin_;
            if (force)
            {
                // Only the part that fits is credited to the task. With 9990 coins, capacity 10000
                // and value 30, newCoin is 10020, the overflow is 20, and 10 is credited.
                TaskManager.GetInstance().UpdateTaskAdd(TaskType.CoinGetted, value - (newCoin - coinCapacity_));
            }
            return false;
        }
        else
        {
            // The task counter is credited before the balance changes.
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.CoinGetted, value);
        }
        coin_ = newCoin;
        CoinBtnWidget coinBtn = CoinBtnWidget.GetInstance();
        if (null != coinBtn)
        {
            coinBtn.RefreshCoinText();
        }

        // Only the success path persists the new balance and then pushes it to the server.
        Save();
        UpdateUserInfo();
        return true;
    }

    public bool DecCoin(int value, bool force = false)
    {
        if (value < 0)
        {
            return false;
        }

        int newCoin = coin_;

        newCoin -= value;

        // Insufficient coins return false. With force the balance is clamped to 0 (30 coins minus
        // 50 leaves 0), without a task update, save or sync.
        if (newCoin < 0)
        {
            coin_ = force ? Mathf.Clamp(newCoin, 0, coinCapacity_) : coin_;
            return false;
        }
        else
        {
            // Spending counts toward the CoinCost task only when the full amount is paid.
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.CoinCost, value);
        }
        coin_ = newCoin;
        if (null != CoinBtnWidget.GetInstance())
            CoinBtnWidget.GetInstance().RefreshCoinText();
        Save();
        UpdateUserInfo();
        return true;
    }

    public void AddExp(int value)
    {
        // Adds without checking the sign or recalculating level_, and saves without a server sync.
        exp_ += value;
        Save();
    }

    private void UpdateUserInfo()
    {
        // Asks LoadPersonDataManager for a sync with no completion callback. AddCoin and DecCoin
        // call it after each successful save.
        LoadPersonDataManager.GetInstance().NetSync(null);
    }
}
