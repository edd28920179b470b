/*
 * The in-app purchase facade. Instance() makes the platform's SDK: AndroidPaymentSDK on Android,
 * this base elsewhere. The base has no payment channel, so every payment answers unpaid: Payment
 * calls the fail delegate with result "1".
 */
using UnityEngine;

public class PaymentSDK
{
	protected static PaymentSDK instance_ = null;

	public PaymentSDK()
	{
	}

	public static PaymentSDK Instance()
	{
		if (instance_ == null)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				instance_ = new AndroidPaymentSDK();
			}
			else
			{
				instance_ = new PaymentSDK();
			}
		}
		return instance_;
	}

	public virtual void Quit()
	{
		Debug.Log("[PaymentSDK Base]Quit");
	}

	public virtual void SetGameObject(string gameObjectName)
	{
		Debug.Log("[PaymentSDK Base]SetGameObject");
	}

	/// <summary>
	/// 支付
	/// </summary>
	public void Payment(string id, APaymentSDK.SFJsonDelegate func, APaymentSDK.SFJsonDelegate failfunc)
	{
		PaymentYJ(id, func, failfunc);
	}

	public virtual void PaymentYJ(string id, APaymentSDK.SFJsonDelegate func, APaymentSDK.SFJsonDelegate failfunc)
	{
		Debug.Log("[PaymentSDK Base]PaymentYJ " + id);
		if (failfunc != null)
		{
			failfunc(new SFJSONObject("{\"result\":\"1\",\"customParams\":\"" + id + "\"}"));
		}
	}

	public virtual void GetPhoneNumber()
	{
		Debug.Log("[PaymentSDK Base]GetPhoneNumber");
	}
}
