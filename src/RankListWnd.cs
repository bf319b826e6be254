/*
 * Shows a three-tab ranking window. OnOpen builds a back button from the shared button-group
 * prefab, loads the card prefab, hooks the three tab objects to OnTabSelected, and caches the row
 * template, list grid, list panel and own-rank labels. Selecting a tab sends a rank request of
 * type 1, 2 or 3 and shows a waiting state. CreateRankList takes the reply, clears the old rows,
 * resets the panel and clones one template row per entry, each with up to three cards. Clicking a
 * card slot opens PreviewWnd for that card. OnClose destroys the button group and drops the label
 * references, so OnOpen looks them up again next time.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankListWnd : BaseWnd
{
    /// <summary>
    /// Hidden row prototype; every list row is a clone of it.
    /// </summary>
    private GameObject goRankTemplate;
    private UIGrid m_RankListGrid;
    private GameObject m_RankListRoot;

    private ButtonGroup btnSet;
    private GameObject m_CardPrefab;
    private UILabel m_LblMyRank;
    private UILabel m_LblMyRankValue;
    private Transform m_tranListPanel;
    private GameObject m_goZhanLiTab;
    private GameObject m_goDengJiTab;
    private GameObject m_goGuanKaTab;
    /// <summary>
    /// Rows created by CreateRankList, kept so ClearRankList can destroy them before the next list
    /// or on back.
    /// </summary>
    private List<GameObject> m_RankList = new List<GameObject>();
    
    protected override void OnOpen()
    {
        // The button group is made once per open; OnClose destroys it and sets this field to null,
        // so the next open builds a fresh one.
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.bottom_middle, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", new UIEventListener.VoidDelegate(OnBackClicked));
        btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.bottom_middle).SetClickedSound("1");

        m_CardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;

        //设置战力菜单按钮
        m_goZhanLiTab = WndRootGameobject.transform.Find("SwitchBtn/BtnZhanLi").gameObject;
        // All three tabs share OnTabSelected, which tells them apart by comparing the sender with
        // these cached objects.
        if (m_goZhanLiTab != null)
        {
            UIEventListener.Get(m_goZhanLiTab).onSelect = OnTabSelected;
        }

        //设置等级菜单按钮
        m_goDengJiTab = WndRootGameobject.transform.Find("SwitchBtn/BtnDengJi").gameObject;
        if (m_goDengJiTab != null)
        {
            UIEventListener.Get(m_goDengJiTab).onSelect = OnTabSelected;
        }

        //设置星数菜单按钮
        m_goGuanKaTab = WndRootGameobject.transform.Find("SwitchBtn/BtnGuanKa").gameObject;
        if (m_goGuanKaTab != null)
        {
            UIEventListener.Get(m_goGuanKaTab).onSelect = OnTabSelected;
        }

        if (null == goRankTemplate)
        {
            goRankTemplate = WndRootGameobject.transform.Find("RankTemplate").gameObject;
            // Kept inactive so the prototype itself does not show in the list; clones are
            // activated one by one in CreateRankList.
            goRankTemplate.SetActive(false);
        }
        
        if (null == m_RankListRoot)
        {
            m_RankListRoot = WndRootGameobject.transform.Find("ListPanel/List").gameObject;
        }
        if (null == m_RankListGrid)
        {
            m_RankListGrid = WndRootGameobject.transform.Find("ListPanel/List").GetComponent<UIGrid>();
        }
        if (null == m_tranListPanel)
        {
            m_tranListPanel = WndRootGameobject.transform.Find("ListPanel");
        }
        // These two labels are nulled in OnClose, so they are looked up again on each open. The
        // grid, list root and panel stay cached across opens.
        if (null == m_LblMyRank)
        {
            m_LblMyRank = WndRootGameobject.transform.Find("RankTitle/LblMyRank").GetComponent<UILabel>();
        }
        if (null == m_LblMyRankValue)
        {
            m_LblMyRankValue = WndRootGameobject.transform.Find("RankTitle/LblMyRankValue").GetComponent<UILabel>();
        }
    }

    protected override void OnClose()
    {
        if (btnSet != null)
        {
            Destroy(btnSet.gameObject);
        }
        btnSet = null;
        m_CardPrefab = null;
        m_LblMyRank = null;
        m_LblMyRankValue = null;
    }

    //绘制排行榜
    public void CreateRankList (AckGetUserIndicatorRankMsg selfRankInfo, List<AckGetUserIndicatorRankMsgRow> otherRankInfoList)
    {
        // Old rows are removed first so a second reply, for example after switching tabs, replaces
        // the list instead of adding to it.
        ClearRankList();
        ResetListPanelPosition();

        //刷新自己排行榜
        m_LblMyRank.text = GameApp.GetLocalization().GetText("UILocal", "10489") + selfRankInfo.selfRank.ToString();

        // The reply type picks which own value is shown: 1 fight score, 2 level, 3 star count. Any
        // other type leaves the previous text in the label.
        if (selfRankInfo.type == 1)
        {
            m_LblMyRankValue.text = GameApp.GetLocalization().GetText("UILocal", "10490") + selfRankInfo.selfFightScore.ToString();
        }
        if (selfRankInfo.type == 2)
        {
            m_LblMyRankValue.text = GameApp.GetLocalization().GetText("UILocal", "10491") + selfRankInfo.selfLevel.ToString();
        }
        if (selfRankInfo.type == 3)
        {
            m_LblMyRankValue.text = GameApp.GetLocalization().GetText("UILocal", "10492") + selfRankInfo.selfStar.ToString();
        }
        

        //排行榜显示
        string leftColor = "[fffed3]";
        string rightColor = "[ffd800]";
        for (int i = 0; i < otherRankInfoList.Count; ++i)
        {
            GameObject goTemplate = NGUITools.AddChild(m_RankListRoot, goRankTemplate);
            goTemplate.SetActive(true);
            
            //名字
            UILabel lblName = goTemplate.transform.Find("LblName").GetComponent<UILabel>();
            // Names longer than 12 by GetMixStringLength get the smaller scale 20 instead of 22.
            if (CommonFunc.GetMixStringLength(otherRankInfoList[i].mUserName) > 12)
            {
                lblName.transform.localScale = new Vector3(20, 20, 20);
            }
            else
            {
                lblName.transform.localScale = new Vector3(22, 22, 22);
            }
            lblName.text = leftColor + otherRankInfoList[i].mUserName + "[-]" + rightColor + "Lv." + otherRankInfoList[i].mRoleLevel.ToString();

            //排行类型
            UISprite sprRankSprite = goTemplate.transform.Find("RankSprite").GetComponent<UISprite>();
            // Same type codes as the own-rank labels. Type 2 shows the role level; types 1 and 3
            // show mRankValue. All three use the same Lv. prefix.
            if (selfRankInfo.type == 1)
            {
                sprRankSprite.spriteName = "ZhanLi";
                goTemplate.transform.Find("LblRankNum").GetComponent<UILabel>().text = "Lv." + otherRankInfoList[i].mRankValue.ToString();
            }
            if (selfRankInfo.type == 2)
            {
                sprRankSprite.spriteName = "DengJi";
                goTemplate.transform.Find("LblRankNum").GetComponent<UILabel>().text = "Lv." + otherRankInfoList[i].mRoleLevel.ToString();
            }
            if (selfRankInfo.type == 3)
            {
                sprRankSprite.spriteName = "XingShu";
                goTemplate.transform.Find("LblRankNum").GetComponent<UILabel>().text = "Lv." + otherRankInfoList[i].mRankValue.ToString();
            }
            // Resizes the sprite to the native size of the image just assigned.
            sprRankSprite.MakePixelPerfect();

            //名次选择
            UISprite sprMingCiDiBan = goTemplate.transform.Find("MingCiDiBan").GetComponent<UISprite>();
            UILabel lblMingCi = goTemplate.transform.Find("LblMingCi").GetComponent<UILabel>();
            // Ranks 1 to 3 get their own badge sprite and hide the number label. Every other rank
            // shows its number over the shared badge; for example, rank 7 shows 7.
            if (otherRankInfoList[i].mRank == 1)
            {
                lblMingCi.enabled = false;
                sprMingCiDiBan.spriteName = "DiYiMing";
            }
            else if (otherRankInfoList[i].mRank == 2)
            {
                lblMingCi.enabled = false;
                sprMingCiDiBan.spriteName = "DiErMing";
            }
            else if (otherRankInfoList[i].mRank == 3)
            {
                lblMingCi.enabled = false;
                sprMingCiDiBan.spriteName = "DiSanMing";
            }
            else
            {
                lblMingCi.enabled = true;
                lblMingCi.text = otherRankInfoList[i].mRank.ToString();
                sprMingCiDiBan.spriteName = "QiTaMingCi";
            }
            sprMingCiDiBan.MakePixelPerfect();

            //左侧卡片
            DBPetData leftPetData = DBManager.GetDBPet().GetPetData((int)otherRankInfoList[i].mCardDBIDLeft);
            // A slot is filled only when the card ID has a DB entry; otherwise that slot stays
            // empty and gets no click handler.
            if (leftPetData != null)
            {
                GameObject goLeftRoot = goTemplate.transform.Find("LeftCardRoot").gameObject;
                CardTemplateControl leftCardTemplate = NGUITools.AddChild(goLeftRoot, m_CardPrefab).GetComponent<CardTemplateControl>();
                // The listener goes on the slot root, not on the card; OnCardClicked finds the
                // card again with GetComponentInChildren.
                UIEventListener.Get(leftCardTemplate.gameObject.transform.parent.gameObject).onClick = OnCardClicked;

                // The pet is rebuilt locally from the DB ID, and only the level from the reply is
                // applied to it before CardInit draws it.
                Pet pet = new Pet((int)otherRankInfoList[i].mCardDBIDLeft, 0);
                pet.Level = otherRankInfoList[i].mCardLevelLeft;
                leftCardTemplate.CardInit(false, true, 0.65f, pet, false);
            }

            //中间卡片
            DBPetData middlePetData = DBManager.GetDBPet().GetPetData((int)otherRankInfoList[i].mCardDBIDMiddle);
            if (middlePetData != null)
            {
                GameObject goMiddleRoot = goTemplate.transform.Find("MiddleCardRoot").gameObject;
                CardTemplateControl middleCardTemplate = NGUITools.AddChild(goMiddleRoot, m_CardPrefab).GetComponent<CardTemplateControl>();
                UIEventListener.Get(middleCardTemplate.gameObject.transform.parent.gameObject).onClick = OnCardClicked;

                Pet pet = new Pet((int)otherRankInfoList[i].mCardDBIDMiddle , 0);
                pet.Level = otherRankInfoList[i].mCardLevelMiddle;
                middleCardTemplate.CardInit(false, true, 0.65f, pet, false);
            }

            //右侧卡片
            DBPetData rightPetData = DBManager.GetDBPet().GetPetData((int)otherRankInfoList[i].mCardDBIDRight);
            if (rightPetData != null)
            {
                GameObject goRightRoot = goTemplate.transform.Find("RightCardRoot").gameObject;
                CardTemplateControl rightCardTemplate = NGUITools.AddChild(goRightRoot, m_CardPrefab).GetComponent<CardTemplateControl>();
                UIEventListener.Get(rightCardTemplate.gameObject.transform.parent.gameObject).onClick = OnCardClicked;

                Pet pet = new Pet((int)otherRankInfoList[i].mCardDBIDRight, 0);
                pet.Level = otherRankInfoList[i].mCardLevelRight;
                rightCardTemplate.CardInit(false, true, 0.65f, pet, false);
            }

            m_RankList.Add(goTemplate);
        }
        // Lays out the new rows once, after all of them are added.
        m_RankListGrid.Reposition();
    }

    private void OnTabSelected(GameObject go, bool active)
    {
        // onSelect also fires with active false when a tab loses selection, so only the newly
        // selected tab sends a request. The type numbers match the ones CreateRankList switches
        // on.
        if (active)
        {
            if (go == m_goZhanLiTab)
            {
                GameApp.GetNetManager().SendReqUserIndicatorRankMsg(1);
                CommonFunc.SimplyWaiting(true);
            }
            else if (go == m_goDengJiTab)
            {
                GameApp.GetNetManager().SendReqUserIndicatorRankMsg(2);
                CommonFunc.SimplyWaiting(true);
            }
            else if (go == m_goGuanKaTab)
            {
                GameApp.GetNetManager().SendReqUserIndicatorRankMsg(3);
                CommonFunc.SimplyWaiting(true);
            }
        }
    }

    //清空排行榜
    void ClearRankList()
    {
        if(m_RankList.Count > 0)
        {
            for (int i = 0; i < m_RankList.Count; ++i)
            {
                // DestroyImmediate is used instead of the deferred Destroy, so the old rows are
                // gone before the grid is repositioned later in the same CreateRankList call.
                DestroyImmediate(m_RankList[i]);
            }
            m_RankList.Clear();
        }
    }

    private void OnCardClicked(GameObject go)
    {
        // go is the slot root the listener was put on; the card under it holds the pet.
        CardTemplateControl cardCon = go.GetComponentInChildren<CardTemplateControl>();
        if (cardCon == null)
        {
            return;
        }
        // The window is opened first and then configured through PreviewWnd.mInstance in this
        // order: level, then card ID, then empty strings.
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.SetDBPetLevel((int)cardCon.myPet.Level);
        PreviewWnd.mInstance.PreviewDBInit(cardCon.myPet.DBData.ID, false);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);
    }

    void ResetListPanelPosition()
    {
        // Puts the list panel back to a fixed position and clip region before each new list, so an
        // offset left by an earlier list does not carry over.
        m_tranListPanel.localPosition = new Vector3(0, 0, -0.5f);
        m_tranListPanel.GetComponent<UIPanel>().clipRange = new Vector4(40, -65, 553.3f, 440);
    }

    private void OnBackClicked(GameObject go)
    {
        // Rows are destroyed before the window closes, because OnClose itself does not touch
        // m_RankList.
        ClearRankList();
        CloseWnd();
    }
}
