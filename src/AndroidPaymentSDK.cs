/*
 * Adapts the PaymentSDK interface to Android. Exit and payment go to static APaymentSDK methods.
 * Game-object registration and the phone-number request go through JNI to a Java activity class
 * and its activity instance.
 */
using UnityEngine;

public class AndroidPaymentSDK : PaymentSDK
{
    private AndroidJavaClass sdkClass_;
    private AndroidJavaObject sdkObj_;

    public AndroidPaymentSDK()
    {
        sdkClass_ = 
            new AndroidJavaClass("com.evvivio.pocketidom.UnityPlayerNativeActivity");

        // Reads the static activity field once. GetPhoneNumber later calls an instance method on
        // this object.
        sdkObj_ = sdkClass_.GetStatic<AndroidJavaObject>("mActivity");
    }

    public override void Quit()
    {
        APaymentSDK.Exit();
    }

    public override void SetGameObject(string gameObjectName)
    {
		sdkClass_.CallStatic("SetGameObject", gameObjectName, SDKCallbackContr.NAME_CALLBACK);
    }

    public override void PaymentYJ(string id, APaymentSDK.SFJsonDelegate func, APaymentSDK.SFJsonDelegate failfunc)
    {
        APaymentSDK.Pay(id, func, failfunc);
    }

    public override void GetPhoneNumber()
    {
        Debug.Log("[PaymentSDK]GetPhoneNumber");
        sdkObj_.Call("GetPhoneNumber");
    }
}
