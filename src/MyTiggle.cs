/*
 * Makes a set of buttons act as tabs. On Start, each non-null button gets OnToggleBtn added to its
 * onClick, and index 0 is selected. Selecting an index activates the matching onToggles marker and
 * toggleObjs content and deactivates all the others, with the three arrays matched by position.
 */
using UnityEngine;

public class MyTiggle : MonoBehaviour 
{
    public UIButton[] toggleBtns;
    public GameObject[] onToggles;
    public GameObject[] toggleObjs;

    private int currentIndex_ = 0;

	void Start () 
    {
        Init();
	}

    private void Init()
    {
        AddBtnsEvent();
        SetCurrentToggle(0);
    }

    private void SetCurrentToggle(int index)
    {
        currentIndex_ = index;
        SetToggleBtns(currentIndex_);
        SetToggleObjs(currentIndex_);
    }

    private void AddBtnsEvent()
    {
        UIButton btn;
        for (int i = 0; i < toggleBtns.Length; ++i)
        {
            btn = toggleBtns[i];
            if (btn != null)
            {
                // UIButton.current identifies which button was clicked, so this one handler serves
                // every button.
                EventDelegate.Add(btn.onClick, OnToggleBtn);
            }
        }
    }

    private void OnToggleBtn()
    {
        for (int i = 0; i < toggleBtns.Length; i++)
        {
            // If the clicked button is not in the array, currentIndex_ keeps its old value and the
            // same tab is applied again.
            if (UIButton.current == toggleBtns[i])
            {
                currentIndex_ = i;

                break;
            }
        }

        SetToggleBtns(currentIndex_);
        SetToggleObjs(currentIndex_);
    }

    private void SetToggleBtns(int index = 0)
    {
        for (int i = 0; i < toggleBtns.Length; i++)
        {
            UIButton btn = toggleBtns[i];
            // onToggles needs at least as many entries as toggleBtns, or this indexing throws.
            GameObject onToggle = onToggles[i];

            if (i == index)
            {
                onToggle.SetActive(true);
            }
            else
            {
                onToggle.SetActive(false);
            }
        }
    }

    private void SetToggleObjs(int index = 0)
    {
        // toggleObjs may differ in length from toggleBtns; an index past its end simply
        // deactivates every object.
        for (int i = 0; i < toggleObjs.Length; ++i)
        {
            GameObject obj = toggleObjs[i];
            if (i == index)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }
    }
}
