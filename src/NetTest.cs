/*
 * Request callbacks that print a response, or its rankList field, to the Unity console; the
 * failure callback ignores its input.
 */
using UnityEngine;
using MiniJson;

public class NetTest : MonoBehaviour
{
    void ReqSuccess(JsonValue json)
    {
		Debug.Log("Cool mask");
        Debug.Log(JsonUtility.ToString(json));
    }

    void ReqFail(JsonValue json)
    {

    }

    void RankCallBack(JsonValue json)
    {
        Debug.Log("@@@@@@@@@@@@@@@@@@@");
        Debug.Log(json.Get("rankList").ToString());
        Debug.Log(JsonUtility.ToString(json));
    }
}
