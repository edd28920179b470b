/*
 * Scene component holding the AdMob interstitial and banner unit ids; Awake makes the most
 * recently awakened instance the shared one.
 */
using UnityEngine;

public class AdmobHelper : MonoBehaviour
{
    private static AdmobHelper instance_;

    public string INTERSTITIAL_AD_ID = string.Empty;
    public string BANNER_AD_ID = string.Empty;
    // Use this for initialization
    public AdmobHelper()
    {
    }

    void Awake()
    {
        instance_ = this;
    }

    public static AdmobHelper GetInstance()
    {
        return instance_;
    }
}
