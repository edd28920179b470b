/*
 * Base SDK type; its constructor records the newest instance, and GetInstance falls back to
 * creating a QQSDK.
 */
using UnityEngine;

public class SDK
{
	protected static SDK instance_ = null;

	public SDK()
	{
		instance_ = this;
	}

    public static SDK GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new QQSDK();
        }
        return instance_;
    }

    public virtual void Quit()
    {

    }
}
