/*
 * At startup, creates the SDK object that fits the current platform, loads local canned replies
 * when running outside a phone, and then sets up the SDK.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

public class QQSDKHelper : MonoBehaviour
{
    void Awake()
    {
        // The first QQSDK becomes the shared instance; on Android the QQAndroidSDK constructed
        // next replaces it.
        QQSDK gameObjectSDK = new QQSDK();
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            QQSDK.CurEnvirType = QQSDK.EnvirType.android;
            gameObjectSDK = new QQAndroidSDK();
        }
        else
        {
            QQSDKLocalReflect.GetInstance().LoadConfig();
        }
        gameObjectSDK.SetGameObject(gameObject.name);
        gameObjectSDK.SetDebugMode(true, false);
        PlatformSpecificContr.Instance();
    }

    IEnumerator DelayLogin()
    {
        yield return new WaitForSeconds(3f);
    }
}
