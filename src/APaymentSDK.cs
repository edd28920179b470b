/*
 * Bridges Unity game code to the sfunityoffline native library on Android for SDK setup, payment,
 * paid-state checks, exit, pause, resume and a generic extend call. Every wrapper gets the current
 * activity from UnityPlayer through JNI, passes its raw object pointer to the matching native
 * function, and disposes both Java references when the call returns. Payment and exit-with-UI
 * results come back later as strings to PayResult and ExitResult. That is why the delegate-taking
 * overloads pass SelfObject and those method names, and keep the caller's callbacks in static
 * fields. The component initializes the SDK itself in Awake.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class APaymentSDK : MonoBehaviour
{
    /// <summary>
    /// Name handed to the native side as the object that receives results. The GameObject carrying
    /// this component must have this same name for PayResult and ExitResult to be reached.
    /// </summary>
    public const string SelfObject = "APaymentSDK";

    private void Awake()
    {
        // Initializes the SDK as soon as the component is loaded in a scene; off Android, Init
        // does nothing.
        Init();
    }

    [DllImport("sfunityoffline")]
    private static extern void onInit(IntPtr context);

    public static void Init()
    {
        // The native call is made only on Android; on any other platform Init returns without
        // doing anything.
        if (Application.platform == RuntimePlatform.Android)
        {
            // The using blocks release the JNI references to the UnityPlayer class and the
            // activity after the native call returns, and the raw pointer is only valid while they
            // are alive.
            using (AndroidJavaClass cls_Activity =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject obj_Activity =
                    cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                    onInit(obj_Activity.GetRawObject());
        }
    }

    [DllImport("sfunityoffline")]
    private static extern void onInit_listener(IntPtr context, string gameObject, string listener);

    public static void InitListener(string gameObj, string listener)
    {
        // Passes a GameObject name and a listener name along with the activity; like Init, it is
        // skipped off Android.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass cls_Activity =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject obj_Activity =
                    cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                    onInit_listener(obj_Activity.GetRawObject(), gameObj, listener);
        }
    }

    [DllImport("sfunityoffline")]
    private static extern void onExit(IntPtr context);

    public static void Exit()
    {
        // Unlike Init and InitListener, this wrapper and the ones after it have no platform check,
        // so they call into JNI on whatever platform they run.
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                onExit(obj_Activity.GetRawObject());
    }

    /// <summary>
    /// Callback run by ExitResult before the application quits. It is static so that it lasts from
    /// the ExitWithUI call until the later result message.
    /// </summary>
    private static VoidDelegate voidDelegate_;

    public delegate void VoidDelegate();

    [DllImport("sfunityoffline")]
    private static extern void onExitWithUI(IntPtr context, string gameObject, string runtimeScriptMethod);

    public static void ExitWithUI(VoidDelegate callback = null)
    {
        // A null callback leaves any earlier callback in place rather than clearing it.
        if (callback != null)
        {
            voidDelegate_ = callback;
        }

        // Points the native reply at ExitResult on the object named SelfObject.
        ExitWithUI(SelfObject, "ExitResult");
    }

    public static void ExitWithUI(string gameObj, string runtimeScriptMethod)
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                onExitWithUI(obj_Activity.GetRawObject(), gameObj, runtimeScriptMethod);
    }

    /// <summary>
    /// Receives the exit reply. The result string is not inspected, so any reply runs the stored
    /// callback and then quits the application.
    /// </summary>
    private void ExitResult(String result)
    {
        if (voidDelegate_ != null)
        {
            voidDelegate_();
        }

        Application.Quit();
    }

    /// <summary>
    /// These handlers are static so that the ones stored by Pay are still present when PayResult
    /// later runs on the component instance.
    /// </summary>
    private static SFJsonDelegate paySuccessDelegate_;
    private static SFJsonDelegate payFailDelegate_;

    public delegate void SFJsonDelegate(SFJSONObject sfJson);

    [DllImport("sfunityoffline")]
    private static extern void pay(IntPtr context, string id, string gameObject, string runtimeScriptMethod);

    public static void Pay(string id, SFJsonDelegate successFunc, SFJsonDelegate failFunc = null)
    {
        // The success handler is always replaced, even by null, while a null failFunc keeps
        // whatever failure handler an earlier call stored.
        paySuccessDelegate_ = successFunc;
        if (failFunc != null)
        {
            payFailDelegate_ = failFunc;
        }

        // Points the native reply at PayResult on the object named SelfObject.
        Pay(id, SelfObject, "PayResult");
    }

    public static void Pay(string id, string gameObj, string runtimeScriptMethod)
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                pay(obj_Activity.GetRawObject(), id, gameObj, runtimeScriptMethod);
    }

    private void PayResult(String result)
    {
        // Parses the reply and dispatches on its result field compared as a string. "0" calls the
        // success handler, while "1" (failure) and "2" (cancel) both call the failure handler. Any
        // other value calls nothing, and the handler receives the whole parsed object.
        SFJSONObject sfJson = new SFJSONObject(result);
        string payResult = (string) sfJson.get("result");
        string customParams = (string) sfJson.get("customParams");
        // 支付结果
        // 0：成功
        // 1：失败
        // 2：取消
        if ("0" == payResult)
        {
            if (paySuccessDelegate_ != null)
            {
                paySuccessDelegate_(sfJson);
            }
        }
        else if ("1" == payResult)
        {
            if (payFailDelegate_ != null)
            {
                payFailDelegate_(sfJson);
            }
        }
        else if ("2" == payResult)
        {
            if (payFailDelegate_ != null)
            {
                payFailDelegate_(sfJson);
            }
        }
    }

    [DllImport("sfunityoffline")]
    private static extern int isPaid(IntPtr context, string id);

    public static bool IsPaid(string id)
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The native side reports 1 for paid; 0 or any other value gives false.
                return isPaid(obj_Activity.GetRawObject(), id) == 1;
            }
    }

    [DllImport("sfunityoffline")]
    private static extern void viewMoreGames(IntPtr context);

    public static void ViewMoreGames()
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                viewMoreGames(obj_Activity.GetRawObject());
    }

    [DllImport("sfunityoffline")]
    private static extern int isMusicEnabled(IntPtr context);

    public static bool isMusicEnabled()
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Same convention as IsPaid: only a native result of 1 means music is enabled.
                return isMusicEnabled(obj_Activity.GetRawObject()) == 1;
            }
    }

    [DllImport("sfunityoffline")]
    private static extern void onPause(IntPtr context);

    public static void onPause()
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                onPause(obj_Activity.GetRawObject());
    }

    [DllImport("sfunityoffline")]
    private static extern void onResume(IntPtr context);

    public static void onResume()
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                onResume(obj_Activity.GetRawObject());
    }

    [DllImport("sfunityoffline")]
    private static extern void setPaid(IntPtr context, string id);

    public static void setPaid(string id)
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                setPaid(obj_Activity.GetRawObject(), id);
    }

    [DllImport("sfunityoffline")]
    private static extern void extend(IntPtr context, string data, string gameObject, string listener);

    /// <summary>
    /// Passes free-form data plus a GameObject name and a listener name through to the native
    /// extend call.
    /// </summary>
    public static void extend(string data, string gameObj, string listener)
    {
        using (AndroidJavaClass cls_Activity =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity =
                cls_Activity.GetStatic<AndroidJavaObject>("currentActivity"))
                extend(obj_Activity.GetRawObject(), data, gameObj, listener);
    }
}
