/*
 * Lays out one exchange row in 93-unit slots: goods icons, then an arrow, then exchange icons, all
 * taken in order from one shared list of icon transforms. SetRowID and SetTotalCount must come
 * before clicks and UpdateCount, which read them. A click sends the exchange request for the row
 * and shows a waiting window.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionItem : MonoBehaviour {

    public Transform mTranArrow;
    public GameObject mClickButton;
    public UILabel mTitle;
    public UILabel mType;
    public UILabel mNum;
    public List<Transform> mTranAwardList = new List<Transform>();
    public UISprite mLeftBack;
    public UISprite mRightBack;


    public DailySignInReardIconTemplate.UintDelegate OnClick;
    /// <summary>
    /// -1 marks a row with no ID; OnClickButton ignores clicks until SetRowID stores a value of 0
    /// or more.
    /// </summary>
    private int mRowID = -1;
    private int mTotalCount = 0;

    public int GetRowID()
    {
        return this.mRowID;
    }

    public void SetTotalCount(int count)
    {
        mTotalCount = count;
    }

    public void UpdateCount(int count)
    {
        if (mNum != null)
        {
            // Uses the total from SetTotalCount; before that call it shows count/0.
            mNum.text = count + "/" + mTotalCount;
        }
    }

    public void SetRowID(int rowID)
    {
        this.mRowID = rowID;
    }

    public void SetData(string title, string type, string num, List<DBRewardRuleItemData> goods, List<DBRewardRuleItemData> excharge)
    {
        // Assigned with =, so repeated SetData calls replace the handler instead of adding to it.
        UIEventListener.Get(mClickButton).onClick = this.OnClickButton;

        if (mTitle != null)
        {
            mTitle.text = title;
        }

        if (mType != null)
        {
            mType.text = type;
        }

        if (mNum != null)
        {
            mNum.text = num;
        }

        //调整背景显示宽高
        if (mLeftBack != null)
        {
            // Scale x grows by 93 per goods entry; 2 goods give 186.
            mLeftBack.transform.localScale = new Vector3(goods.Count * 93, 116, 1);
        }


        int index = 0;
        foreach (DBRewardRuleItemData data in goods)
        {
            // Entries beyond the icon list are skipped without advancing index, so later positions
            // count only the icons actually placed.
            if (index < mTranAwardList.Count)
            {
                DailySignInReardIconTemplate comp = mTranAwardList[index].GetComponent<DailySignInReardIconTemplate>();
				if (comp != null)
				{
					comp.Init();
					comp.OnClick = this.OnClick;
					comp.SetData(data, string.Empty);
                }
                NGUITools.SetActive(mTranAwardList[index].gameObject, true);
                mTranAwardList[index].localPosition = new Vector3(93 * index, mTranAwardList[index].localPosition.y, mTranAwardList[index].localPosition.z);
                index++;
            }
        }

        if (mTranArrow != null)
        {
            // Sits after the last goods icon: with 2 goods it is at 93*1+75 = 168, and with none
            // it lands at -18.
            float arrowPos = 93 * (index - 1) + 75;
            mTranArrow.localPosition = new Vector3(arrowPos, mTranArrow.localPosition.y, mTranArrow.localPosition.z);
        }

        if (mRightBack != null)
        {
            mRightBack.transform.localScale = new Vector3(excharge.Count * 93, 116, 1);
            // Starts just past the goods icons; with 2 goods it sits at 195.
            mRightBack.transform.localPosition = new Vector3(93 * index + 9, mRightBack.transform.localPosition.y, mRightBack.transform.localPosition.z);
        }
        
        foreach (DBRewardRuleItemData data in excharge)
        {
            if (index < mTranAwardList.Count)
            {
                DailySignInReardIconTemplate comp = mTranAwardList[index].GetComponent<DailySignInReardIconTemplate>();
                if (comp != null)
                {
                    comp.Init();
                    comp.OnClick = this.OnClick;
                    comp.SetData(data, string.Empty);
                }
                NGUITools.SetActive(mTranAwardList[index].gameObject, true);
                // The extra 56 leaves room for the arrow; the first exchange icon after 2 goods
                // lands at 242.
                mTranAwardList[index].localPosition = new Vector3(93 * index + 56, mTranAwardList[index].localPosition.y, mTranAwardList[index].localPosition.z);
                index++;
            }            
        }

        // Icons left over from an earlier, longer row are hidden.
        for (; index < mTranAwardList.Count; index++)
        {
            NGUITools.SetActive(mTranAwardList[index].gameObject, false);
        }

    }

    public void OnClickButton(GameObject go)
    {
        if (mRowID >= 0)
        {
            GameApp.GetNetManager().SendGSTReqDoGoodsExchange((uint)mRowID);
            WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (wnd.IsClose())
            {
                // bSpecial is set only when this click is the one that opens the window.
                wnd.bSpecial = true;
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }
    }
}
