/*
 * On Android, handles the back key (reported as Escape): it calls the currently registered
 * BtnGoBackWidget, or shows the payment SDK's exit UI when none is registered.
 */
using UnityEngine;
using System.Collections;

public class BtnGoBackCtrler : MonoBehaviour
{
    private bool bDoubleClicked_ = false;
    private int clickedCount_ = 0;

    void Update()
    {
        // Unity reports the Android hardware back button as KeyCode.Escape.
        if (Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Escape))
        {
            if (BtnGoBackWidget.CurWidget != null)
            {
                BtnGoBackWidget.CurWidget.OnBtnGoBackClicked();
            }
            else
            {
                APaymentSDK.ExitWithUI(null);
            }
        }
    }

    IEnumerator ResetClickedState(int value)
    {
        yield return new WaitForSeconds(1);
        if (value != clickedCount_)
        {
            yield break;
        }
        bDoubleClicked_ = false;
    }
}
