/*
 * Exclamation badge whose visibility follows counts kept per MenuNotifyEnum type. SetNotify stores
 * a count and shows the badge when any stored count is positive, and Update hides it again once
 * none is. Clicks on Object_Click call the callback given to Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class MulNotifyLabelCtrl : MonoBehaviour
{
    public delegate void NotifyClickedCallback();
    public UILabel Label_Nums;
    public GameObject Object_Click;

    private NotifyClickedCallback mClickedCallback;
    private int mNotifyNums = 10;

    private Dictionary<int, int> mNotifyDic = new Dictionary<int, int>();

    public void Awake()
    {
        if (Object_Click != null)
            UIEventListener.Get(Object_Click).onClick = OnNotifyBtnClicked;
        gameObject.SetActive(false);
    }

    public void Init(int notifyNums = 0, NotifyClickedCallback clickedCallback = null)
    {
        this.mNotifyNums = notifyNums;
        this.mClickedCallback = clickedCallback;
    }

    public void IncNotify()
    {
        ++mNotifyNums;
        gameObject.SetActive(true);
    }

    public void DecNotify()
    {
        --mNotifyNums;
    }

    public void SetNotify(MenuNotifyEnum notifyType, int notifyNums)
    {
        mNotifyDic[(int)notifyType] = notifyNums;

        foreach (int nums in mNotifyDic.Values)
        {
            if (nums > 0)
            {
                gameObject.SetActive(true);
            }
        }
    }

    public void ClearNotify()
    {
        mNotifyNums = 0;
    }

    /// <summary>
    /// Update runs only while the badge is active, so once hidden it stays hidden until SetNotify
    /// or IncNotify shows it. IncNotify's showing lasts only until the next Update unless a stored
    /// count is positive.
    /// </summary>
    void Update()
    {
        bool isActive = _IsActive();
        gameObject.SetActive(isActive);
        Label_Nums.text = "!";
    }


    private bool _IsActive()
    {
        foreach (int nums in mNotifyDic.Values)
        {
            if (nums > 0)
            {
                return true;
            }
        }
        return false;
    }

    public void OnNotifyBtnClicked(GameObject go)
    {
        if (this.mClickedCallback != null)
            mClickedCallback();
    }
}
