/*
 * Builds and refreshes a repeated-recharge activity panel. InitView caches labels, sprites, grids
 * and row templates by child path and wires the start button. SetVisible(true) calls InitData,
 * which destroys and rebuilds the reward icons and one introduction row per configured day from
 * RepeatedlyRecharge.Instance, then calls UpdateGotState to set the button art, money text,
 * activity description and each row's completion text. InitView must run before InitData, because
 * the rebuild and the refresh use the references it caches, and SetData sets the activity type
 * used for the description lookup. Clicking the button while a reward is unclaimed sends a request
 * and shows a waiting window.
 */
using UnityEngine;
using System.Collections.Generic;

public class RepeatedlyRechargeComponent : MonoBehaviour
{
    UILabel mDayRechargeNum;
    UILabel mRechargeDesc;
    UISprite mButtonBackSprite;
    UISprite mButtonSprite;
    UIGrid mGridAwards;
    UIGrid mGridIntroductions;
    GameObject mRewardTemplate;
    GameObject mIntroductionTemplate;
    /// <summary>
    /// Maps a zero-based day index to its introduction row. InitData rebuilds it with the rows, and
    /// UpdateGotState reads it to refresh completion text without recreating the rows.
    /// </summary>
    private Dictionary<int, GameObject> mMapCondition = new Dictionary<int, GameObject>();
    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;
    /// <summary>
    /// Activity type that UpdateGotState passes to GetActInfoByActType to find the description
    /// text.
    /// </summary>
    private int _type;

    public void SetData(int actID)
    {
        _type = actID;
    }

    public void SetVisible(bool visible)
    {
        // Only showing rebuilds the panel; hiding does nothing here.
        if (visible == true)
        {
            InitData();
        }
    }

    public void InitView()
    {
        mDayRechargeNum = transform.Find("RepeatedlyRecharge/DayRecharge/MoneyLabel").GetComponent<UILabel>();
        mRechargeDesc = transform.Find("RepeatedlyRecharge/BottomLabel").GetComponent<UILabel>();

        mButtonBackSprite = transform.Find("RepeatedlyRecharge/StartButton/Background").GetComponent<UISprite>();
        mButtonSprite = transform.Find("RepeatedlyRecharge/StartButton/BuySprite").GetComponent<UISprite>();

        mGridAwards = transform.Find("RepeatedlyRecharge/Rewards").GetComponent<UIGrid>();
        mGridIntroductions = transform.Find("RepeatedlyRecharge/Panel/Introductions").GetComponent<UIGrid>();

        mRewardTemplate = transform.Find("RepeatedlyRecharge/RewardTemplate").gameObject;
        mIntroductionTemplate = transform.Find("RepeatedlyRecharge/IntroductionTemplate").gameObject;


        GameObject buttonObj = transform.Find("RepeatedlyRecharge/StartButton").gameObject;

        // Assigning onClick replaces any earlier handler rather than adding one, so calling
        // InitView again does not make a click fire twice.
        UIEventListener.Get(buttonObj).onClick = OnGetReward;
    }

    public void InitData()
    {
        // Only the reward template and reward grid are checked; the introduction grid and template
        // used further down are the ones cached by InitView.
        if (mRewardTemplate != null && mGridAwards != null)
        {
            // Children are gathered into a list before any are destroyed, so the index loop over
            // childCount runs over a fixed set.
            List<GameObject> listChild = new List<GameObject>();
            for (int i = 0; i < mGridAwards.transform.childCount; i++)
            {
                listChild.Add(mGridAwards.transform.GetChild(i).gameObject);
            }

            foreach (var item in listChild)
            {
                NGUITools.Destroy(item);
            }
            // The same list is cleared and reused to gather the introduction rows.
            listChild.Clear();
            foreach (var item in RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.rewards)
            {
                // Each configured reward becomes an active clone of mRewardTemplate; clicks on its
                // icon are passed through ClickPreview to OnClick.
                GameObject child = NGUITools.AddChild(mGridAwards.gameObject, mRewardTemplate);
                NGUITools.SetActive(child, true);

                var iconTemplate = child.GetComponentInChildren<DailySignInReardIconTemplate>();
                if (iconTemplate != null)
                {
                    iconTemplate.Init();
                    iconTemplate.SetData(item, string.Empty);
                    iconTemplate.SetItemName(string.Empty);
                    iconTemplate.OnClick = ClickPreview;
                }
                else
                {
                    Debuger.Log("Can Not Find Template");
                }
            }
            mGridAwards.Reposition();


            for (int i = 0; i < mGridIntroductions.transform.childCount; i++)
            {
                listChild.Add(mGridIntroductions.transform.GetChild(i).gameObject);
            }

            foreach (var item in listChild)
            {
                NGUITools.Destroy(item);
            }
            listChild.Clear();
            // The map is cleared together with the old rows so that keys 0 to day-1 can be added
            // again without Dictionary.Add throwing on a duplicate key.
            mMapCondition.Clear();

            for (int i = 0; i < RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.day; i++)
            {
                GameObject child = NGUITools.AddChild(mGridIntroductions.gameObject, mIntroductionTemplate);
                child.name = i.ToString();
                mMapCondition.Add(i, child);
                NGUITools.SetActive(child, true);
                // Day i counts as complete when ComplateDays > i; with ComplateDays = 2, rows 0
                // and 1 show the completed text and rows from 2 on show the other text.
                bool isComplate = RepeatedlyRecharge.Instance.ComplateDays > i;
                SetIntroData(child.transform,RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.buyID,isComplate,i);
            }

            mGridIntroductions.Reposition();
        }
        // Runs whether or not the rows were rebuilt, so the button state and labels always match
        // the current RepeatedlyRecharge state.
        UpdateGotState();
    }

    public void UpdateGotState()
    {
        // NORECEIVED and FALSE both use the grey background but different foreground sprites, and
        // UNREWARDED uses the normal one. Any other state leaves the sprites as they were.
        // MakePixelPerfect resizes the foreground sprite to its new image.
        if (RepeatedlyRecharge.Instance.GotState == (uint)gsp_buyip_activity_state.ACT_STATE_NORECEIVED)
        {
            mButtonBackSprite.spriteName = "HuiAnNiu";
            mButtonSprite.spriteName = "yilingqu";
            mButtonSprite.MakePixelPerfect();
        }
        else if (RepeatedlyRecharge.Instance.GotState == (uint)gsp_buyip_activity_state.ACT_STATE_UNREWARDED)
        {
            mButtonBackSprite.spriteName = "AnNiu";
            mButtonSprite.spriteName = "lingqu";
            mButtonSprite.MakePixelPerfect();
        }
        else if (RepeatedlyRecharge.Instance.GotState == (uint)gsp_buyip_activity_state.ACT_STATE_FALSE)
        {
            mButtonBackSprite.spriteName = "HuiAnNiu";
            mButtonSprite.spriteName = "huilinqu";
            mButtonSprite.MakePixelPerfect();
        }
        if (mDayRechargeNum != null)
        {
            mDayRechargeNum.text = CommonFunc.GetMoneyFomat(RepeatedlyRecharge.Instance.DayRechargeCount.ToString());
        }

        DBActivitiesBaseData.ActInfo data = DBActivitiesBaseData.Instance().GetActInfoByActType(_type);
        if (mRechargeDesc != null && data != null)
        {
            mRechargeDesc.text = data.actDesc;
        }

        // Only the result label of each existing row is rewritten, using the same ComplateDays >
        // index rule as InitData.
        foreach(var item in mMapCondition)
        {
            bool isComplate = RepeatedlyRecharge.Instance.ComplateDays > item.Key;
            SetCondtion(item.Value.transform, isComplate);
        }
    }

    public void OnGetReward(GameObject go)
    {
        // Only the UNREWARDED state acts on a click. The other two states are explicit no-ops, so
        // a claimed or unavailable reward sends no request.
        if (RepeatedlyRecharge.Instance.GotState == (uint)gsp_buyip_activity_state.ACT_STATE_NORECEIVED)
        {

        }
        else if (RepeatedlyRecharge.Instance.GotState == (uint)gsp_buyip_activity_state.ACT_STATE_UNREWARDED)
        {
            // The request is sent on every click in this state, but the waiting window is opened
            // only if it is currently closed.
            GameApp.GetNetManager().ReqRepeatedlyRecharge();
            WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waiting.IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }
        else if (RepeatedlyRecharge.Instance.GotState == (uint)gsp_buyip_activity_state.ACT_STATE_FALSE)
        {

        }
    }

    /// <summary>
    /// Fills one introduction row: the left text, the buy ID in the num label, the day text in the
    /// right label placed just after the number, and the completion text in the ret label.
    /// </summary>
    public void SetIntroData(Transform parent,uint num,bool isComplate,int k)
    {
        UILabel leftLabel = parent.Find("left").GetComponent<UILabel>();
        if (leftLabel!=null)
        {
            leftLabel.text = GameApp.GetLocalization().GetText("UILocal", "60042");
        }

        UILabel numLabel = parent.Find("num").GetComponent<UILabel>();
        // Stays 0 when there is no num label, so the right label is then moved to x = 0.
        float rightLabelX = 0;
        if (numLabel != null)
        {
            numLabel.text = num.ToString();
            // The right edge of the number is its x position plus relativeSize.x scaled by
            // localScale.x, plus a 5-unit gap. For example, x = 10, relativeSize.x = 2 and scale.x
            // = 20 give 10 + 40 + 5 = 55.
            rightLabelX = numLabel.transform.localPosition.x + numLabel.relativeSize.x * numLabel.transform.localScale.x + 5f;
        }

        UILabel rightLabel = parent.Find("right").GetComponent<UILabel>();
        if (rightLabel!=null)
        {
            // The day text key is offset by the row index, so k = 0 reads key 2301 and k = 3 reads
            // key 2304.
            string dayText = GameApp.GetLocalization().GetText("UILocal", (2301 + k).ToString());
            rightLabel.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "60043"), dayText);
            Vector3 pos = rightLabel.transform.localPosition;
            pos.x = rightLabelX;
            rightLabel.transform.localPosition = pos;
        }

        UILabel retLabel = parent.Find("ret").GetComponent<UILabel>();
        if (retLabel!=null)
        {
            if (isComplate == true)
            {
                retLabel.text = GameApp.GetLocalization().GetText("UILocal", "60033");
            }
            else
            {
                retLabel.text = GameApp.GetLocalization().GetText("UILocal", "28028");
            }
        }
    }

    /// <summary>
    /// Same completion-text choice as the end of SetIntroData, used by UpdateGotState to refresh
    /// rows that already exist.
    /// </summary>
    private void SetCondtion(Transform parent, bool isComplate)
    {
        UILabel retLabel = parent.Find("ret").GetComponent<UILabel>();
        if (retLabel != null)
        {
            if (isComplate == true)
            {
                retLabel.text = GameApp.GetLocalization().GetText("UILocal", "60033");
            }
            else
            {
                retLabel.text = GameApp.GetLocalization().GetText("UILocal", "28028");
            }
        }
    }

    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        // An open recharge window is only reactivated. The type is set only when the window is
        // newly opened, so an open window keeps its earlier type.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            wnd.SetType(type);
        }
    }

    private void ClickPreview(uint id)
    {
        // Forwards a reward icon click to the outside OnClick handler, if one is attached.
        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    /// <summary>
    /// 查看奖励窗口
    /// </summary>
    public void ShowReward()
    {
        // The reward window is opened before Show is called on its Instance with the full
        // configured reward list.
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
        string title = GameApp.GetLocalization().GetText("UILocal", "50268");
        ActiveRewardWnd.Instance.Show(title, RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.rewards, ActiveRewardWnd.WinStyle.Blue);
    }
}
