/*
 * Runs the ornament refining window, which takes up to six ornaments of one rank and trades them
 * for a reward. sendUlong holds the chosen ornament UUIDs and SendTye their rank. Both also index
 * the 1-based ShiPinOrnamentConf and DirectPrise tables. OnOpen wires the buttons and redraws any
 * kept selection, and AutoLianHua or the select window fills it. SendLianHua or DirectLianHua
 * sends the request and opens a waiting window. responeLianHua then clears the selection, queues
 * the rewards and sets RewardSw. Update plays the effects on that flag and hands off to
 * AnimationEndGo and ResetWnd, which show each reward card and finally reopen the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShiPinLianHuaWnd : BaseWnd
{
    public LianHuaWndPanel myLianHuaPanel;
    /// <summary>
    /// Static intro text, stored by setcardSynthesisconf and shown on the next OnOpen.
    /// </summary>
    public static string ThisIntrotext;
    /// <summary>
    /// Indexed by SendTye - 1, so entry 0 holds the cost settings for rank 1 inputs.
    /// </summary>
    public List<OrnamentConf> ShiPinOrnamentConf = new List<OrnamentConf>();
    /// <summary>
    /// UUIDs of the chosen ornaments, one per slot in ChoseCardli, capped at six by AutoLianHua. It
    /// survives OnClose and is cleared only by CloseThis and responeLianHua.
    /// </summary>
    public List<ulong> sendUlong = new List<ulong>();
    private ButtonGroup btnSet;
    /// <summary>
    /// Rank of the chosen ornaments, from 1 to 4. Zero means nothing is chosen, and the send paths
    /// treat that as unusable.
    /// </summary>
    public uint SendTye;
    public GameObject prefabRole;
    /// <summary>
    /// Card objects spawned into the slots or the reward position; every rebuild destroys and
    /// clears them first.
    /// </summary>
    private List<ShiPinTemplate> InstanceCardLi = new List<ShiPinTemplate>();

    /// <summary>
    /// Diamond price of direct refining per rank, indexed by SendTye - 1.
    /// </summary>
    public static List<int> DirectPrise = new List<int>();
    /// <summary>
    /// Database IDs of card-type rewards, shown one at a time by ResetWnd.
    /// </summary>
    private List<int> RewardList = new List<int>();
    private List<DBRewardRuleItemData> RemianChipData = new List<DBRewardRuleItemData>();
    /// <summary>
    /// True from the refining response until the window reopens. It blocks sending, auto-fill and
    /// card choosing while the result plays.
    /// </summary>
    private bool RewardSw;
    private float tickTime;

    /// <summary>
    /// Target ornament currently ticked in the direct panel.
    /// </summary>
    private GameObject NowDirectTemp;

    protected override void OnOpen()
    {
        Transform centerAnchor = WndRootGameobject.transform.Find("Anchor-Center");
        centerAnchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        // The group is built once per open. OnClose nulls it, so a reopen builds a new one.
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        myLianHuaPanel = WndRootGameobject.transform.Find("Anchor-Center/LianHuaPanel").gameObject.GetComponent<LianHuaWndPanel>();


        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "28179", "QiangHua", new UIEventListener.VoidDelegate(SendLianHua));
        btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "28116", "TianJiaHaoYou", new UIEventListener.VoidDelegate(AutoLianHua));
        btnSet.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "28583", "QiangHua", new UIEventListener.VoidDelegate(ClickDirect));
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", new UIEventListener.VoidDelegate(CloseThis));
        UIEventListener.Get(myLianHuaPanel.GoFengJieButton).onClick = QieHuanKaPai;

        UIEventListener.Get(myLianHuaPanel.directSendButton).onClick = ClickSendDirect;
        UIEventListener.Get(myLianHuaPanel.directCancelButton).onClick = ClickCancelDirect;

        foreach (GameObject gameobj in myLianHuaPanel.ChoseCardli)
        {
            UIEventListener.Get(gameobj).onClick += ChoseCard;
        }

        prefabRole = myLianHuaPanel.prefabe;

        myLianHuaPanel.jinbi_.text = GameApp.GetMainRole().Gold.ToString();
        myLianHuaPanel.yuanBao_.text = GameApp.GetMainRole().DiamondNum.ToString();
        myLianHuaPanel.IntroLabel_.text = ThisIntrotext;


        myLianHuaPanel.myDirectpanel.SetActive(false);

        // Redraw a selection kept from before the window was closed, for example after returning
        // from the select window.
        if (SendTye != 0 && sendUlong.Count > 0)
        {
            myLianHuaPanel.cost_.text = ((OrnamentConf)ShiPinOrnamentConf[(int)(SendTye - 1)]).NeedGoldNum.ToString();

            // The localization ID is SendTye plus a fixed offset, so SendTye 2 reads entry 28373.
            myLianHuaPanel.willGetLabel_.text = GameApp.GetLocalization().GetText("UILocal", (int)SendTye + 28371);


            InitLianHua();
        }

        // With a full set of six, the shortfall and rate labels are hidden.
        if (sendUlong.Count >= 6)
        {
            myLianHuaPanel.Rate_.gameObject.SetActive(false);
            myLianHuaPanel.notEnoughLabel.gameObject.SetActive(false);
        }

        tickTime = 0;
        // Clearing the flag here is what ends the post-refine lock, since ResetWnd reaches this
        // point by reopening the window.
        RewardSw = false;
        UIEventListener.Get(WndRootGameobject.transform.Find("Anchor-Center/LianHuaPanel/starLianHua").gameObject).onClick += QieHuanLianHua;
    }

    //去到卡牌分解
    private void QieHuanKaPai(GameObject go)
    {
        // New players below the level from system-open entry 14 get a notice instead of the
        // decompose window.
        if (GameApp.Instance().NewBie == true && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(14).PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(14).LocalID.ToString(), true);
            return;
        }
        SelectCardWnd ShiPinWnd = GameApp.GetUIManager().GetWnd("SelectCardWnd") as SelectCardWnd;

        if (ShiPinWnd != null)
        {
            // The select type is set before opening, so the window opens in decompose mode.
            ShiPinWnd.SetSelectType(SelectCardPanel.SelectCardType.FenJie);
            if (ShiPinWnd.IsClose())
            {
                CloseThis(myLianHuaPanel.GoFengJieButton);
                GameApp.GetUIManager().OpenWnd("SelectCardWnd", true, true, eUILayer.MaxLayer);
            }

        }
    }

    //点开直充炼化
    private void ClickDirect(GameObject go)
    {
        // Direct refining needs a rank to price and list targets, so an empty selection only shows
        // a notice.
        if (SendTye == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("40027", true);
            return;
        }
        myLianHuaPanel.myDirectpanel.SetActive(true);
        
        myLianHuaPanel.myDirectpanel.transform.Find("prise_").GetComponent<UILabel>().text = DirectPrise[(int)SendTye - 1].ToString();
        // DestroyImmediate removes the old entries at once, so the grid rebuilt below does not
        // count them. A deferred Destroy would leave them until the frame ends.
        ShiPinTemplate[] templates = myLianHuaPanel.myDirectpanel.GetComponentsInChildren<ShiPinTemplate>();


        foreach (ShiPinTemplate oldTemplate in templates)
        {
            DestroyImmediate(oldTemplate.gameObject);
        }

        foreach (KeyValuePair<uint, OrnamentData> item in CardDegreeData.Instance().GetOrnamentDic())
        {
            // Lists every ornament type one rank above the inputs: with SendTye 2, only rank 3
            // types appear. The property carries only its DBID, which is all the request needs.
            if (item.Value.Rank == SendTye + 1)
            {
                GameObject hoverObj = NGUITools.AddChild(myLianHuaPanel.myDirectpanel.transform.GetComponentInChildren<UIGrid>().gameObject, prefabRole);
                OrnamentProperty info = new OrnamentProperty();
                info.DBID = item.Key;
                hoverObj.GetComponent<ShiPinTemplate>().SetShiPinData(info);
                UIEventListener.Get(hoverObj).onClick = ChoseDirectOrnament;
            }
        }

        myLianHuaPanel.myDirectpanel.transform.GetComponentInChildren<UIGrid>().Reposition();

    }

    //选择点击的饰品

    private void ChoseDirectOrnament(GameObject go)
    {
        // Only one target stays ticked: the previous one is unticked before the new one is marked.
        if (NowDirectTemp != null)
        {
            NowDirectTemp.GetComponent<ShiPinTemplate>().SetSelect(false);
        }
        NowDirectTemp = go;
        NowDirectTemp.GetComponent<ShiPinTemplate>().SetSelect(true);
    }

    //点击发送炼化请求
    private void ClickSendDirect(GameObject go)
    {
        if (NowDirectTemp == null)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("40028", true);
            return;
        }

        DirectLianHua();
    }

    //点击取消直接炼化
    private void ClickCancelDirect(GameObject go)
    {
        myLianHuaPanel.myDirectpanel.SetActive(false);
        NowDirectTemp = null;
    }

    private void DirectLianHua()
    {
        // Same guards as SendLianHua, except the price is checked against diamonds from
        // DirectPrise.
        if (RewardSw == true)
            return;
        if (sendUlong.Count < 6)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29267", true);
            return;
        }
        Debuger.Log(DirectPrise[(int)SendTye - 1] + "########################################################");
        if (GameApp.GetMainRole().DiamondNum < DirectPrise[(int)SendTye - 1])
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("40026", true);
            return;
        }
        // Sends the chosen target type's DBID with the six input UUIDs. The waiting window stays
        // up until responeLianHua closes it.
        GameApp.GetNetManager().SendReqOrnamentDirectSynthesis(NowDirectTemp.GetComponent<ShiPinTemplate>().myShiPin.DBID, sendUlong);
        OpenWainting();

    }

    /// <summary>
    /// 切换炼化
    /// </summary>
    private void QieHuanLianHua(GameObject go)
    {
        // Swaps to the other refining window only when that one is closed, clearing this window's
        // selection through CloseThis.
        if (GameApp.GetUIManager().GetWnd("LianHuaWnd").IsClose())
        {
            CloseThis(myLianHuaPanel.gameObject);
            GameApp.GetUIManager().OpenWnd("LianHuaWnd", true, true, eUILayer.MaxLayer);
        }
    }

    /// <summary>
    /// 开启时再放出选择的卡片
    /// </summary>
    public void InitLianHua()
    {
        // Each card is placed while still a child of the panel and then moved under its slot.
        // Setting the parent keeps the world position, and the z offset of -2 puts the card in
        // front of the slot.
        for (int i = 0; i < sendUlong.Count; i++)
        {
            GameObject hoverObj = NGUITools.AddChild(myLianHuaPanel.gameObject, prefabRole);
            hoverObj.GetComponent<ShiPinTemplate>().SetShiPinData((OrnamentProperty)CardDegreeData.Instance().GetOrnamentPropertyDic()[sendUlong[i]]);
            hoverObj.transform.localPosition = myLianHuaPanel.ChoseCardli[i].transform.localPosition + new Vector3(0, 0, -2);
            hoverObj.transform.parent = myLianHuaPanel.ChoseCardli[i].transform;
            InstanceCardLi.Add(hoverObj.GetComponent<ShiPinTemplate>());
        }
    }

    //发送炼化请求
    void SendLianHua(GameObject go)
    {
        // Ignored while a result is playing.
        if (RewardSw == true)
            return;
        if (sendUlong.Count < 6)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29267", true);
            return;
        }
        Debuger.Log(ShiPinOrnamentConf[(int)SendTye - 1].NeedGoldNum + "########################################################");
        if (GameApp.GetMainRole().Gold < ShiPinOrnamentConf[(int)SendTye - 1].NeedGoldNum)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("193", true);
            return;
        }
        // Rank 3 and above go through an OK/Cancel box. Its OK handler, secondSendLianHua, sends
        // without checking again.
        if (SendTye >= 3) //高品质炼化前弹出确认提示
        {
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(new OkCancelMsgBoxWnd.VoidDelegate(secondSendLianHua), null, "29265", string.Empty, "1", "2");
            return;
        }

        GameApp.GetNetManager().SendReqOrnamentSynthesis(SendTye, sendUlong);
        OpenWainting();
    }

    void secondSendLianHua()
    {
        GameApp.GetNetManager().SendReqOrnamentSynthesis(SendTye, sendUlong);
        OpenWainting();
    }

    //选择卡片
    void ChoseCard(GameObject go)
    {
        // Counts owned ornaments below rank 5. With none, there is nothing to choose, and the
        // notice is shown instead of the select window.
        int refinableCount = 0;
        Debuger.Log(CardDegreeData.Instance().GetOrnamentPropertyDic().Count);
        if (CardDegreeData.Instance().GetOrnamentPropertyDic().Count == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29267", true);
            return;
        }

        foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
        {
            if (item.Value.DBData().Rank < 5)
            {
                refinableCount++;
            }
        }
        if (refinableCount == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29267", true);
            return;
        }
        GameApp.GetAudioManager().PlayUIAudio("4");
        // The click sound plays before this check, so it still sounds while the result animation
        // runs.
        if (RewardSw == true) return; //播动画中
        if (GameApp.GetUIManager().GetWnd("SelectShiPinLianHuaWnd").IsOpen() == false)
        {
            // CloseWnd does not clear sendUlong or SendTye, unlike CloseThis. The selection
            // therefore survives for the select window and the next OnOpen.
            CloseWnd();
            GameApp.GetUIManager().OpenWnd("SelectShiPinLianHuaWnd", true, true, eUILayer.MaxLayer);
        }
    }

    ///<summary>
    /// 选择卡片界面的点击确定后恢复活动界面状态
    /// </summary>
    public void setcardSynthesisconf(List<OrnamentConf> cardsyLi, string introtext)
    {
        // Must run before OnOpen reads ShiPinOrnamentConf[SendTye - 1].
        ThisIntrotext = introtext;
        ShiPinOrnamentConf.Clear();
        ShiPinOrnamentConf.AddRange(cardsyLi);
    }

    private void AutoLianHua(GameObject go)
    {
        if (RewardSw == true) return; //播动画中
        List<ulong> rank1Ids = new List<ulong>();
        List<ulong> rank2Ids = new List<ulong>();
        List<ulong> rank3Ids = new List<ulong>();
        List<ulong> rank4Ids = new List<ulong>();
        // With no selection, collect up to six ornaments of each rank from 1 to 4. The first rank
        // with a full six wins; otherwise the lowest rank with at least one. Example: 3 rank 1 and
        // 6 rank 2 gives SendTye 2 with the rank 2 six.
        if (sendUlong.Count == 0)
        {
            foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (item.Value.DBData().Rank == 1)
                {
                    rank1Ids.Add(item.Key);
                }
                if (rank1Ids.Count == 6)
                {
                    break;
                }

            }
            foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (item.Value.DBData().Rank == 2)
                {
                    rank2Ids.Add(item.Key);
                }
                if (rank2Ids.Count == 6)
                {
                    break;
                }

            }
            foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (item.Value.DBData().Rank == 3)
                {
                    rank3Ids.Add(item.Key);
                }
                if (rank3Ids.Count == 6)
                {
                    break;
                }

            }
            foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (item.Value.DBData().Rank == 4)
                {
                    rank4Ids.Add(item.Key);
                }
                if (rank4Ids.Count == 6)
                {
                    break;
                }
            }
            if (rank1Ids.Count >= 6)
            {
                SendTye = 1;
                sendUlong.AddRange(rank1Ids);

                comfirmSend(rank1Ids);
            }
            else if (rank2Ids.Count >= 6)
            {
                SendTye = 2;
                sendUlong.AddRange(rank2Ids);
                comfirmSend(rank2Ids);
            }
            else if (rank3Ids.Count >= 6)
            {
                SendTye = 3;
                sendUlong.AddRange(rank3Ids);
                comfirmSend(rank3Ids);
            }
            else if (rank4Ids.Count >= 6)
            {
                SendTye = 4;
                sendUlong.AddRange(rank4Ids);
                comfirmSend(rank4Ids);
            }
            else if (rank1Ids.Count >= 1)
            {
                SendTye = 1;
                sendUlong.AddRange(rank1Ids);

                comfirmSend(rank1Ids);
            }
            else if (rank2Ids.Count >= 1)
            {
                SendTye = 2;
                sendUlong.AddRange(rank2Ids);
                comfirmSend(rank2Ids);
            }
            else if (rank3Ids.Count >= 1)
            {
                SendTye = 3;
                sendUlong.AddRange(rank3Ids);
                comfirmSend(rank3Ids);
            }
            else if (rank4Ids.Count >= 1)
            {
                SendTye = 4;
                sendUlong.AddRange(rank4Ids);
                comfirmSend(rank4Ids);
            }

        }
        else
        {
            // With a selection, top it up to six from unselected ornaments of the same rank.
            // SendTye does not change, so only one of these branches runs.
            if (SendTye == 1)
            {
                foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
                {
                    if (sendUlong.Count == 6)
                    {
                        break;
                    }
                    if (item.Value.DBData().Rank == 1 && sendUlong.Contains(item.Key) == false)
                    {
                        sendUlong.Add(item.Key);
                    }

                }
                comfirmSend(sendUlong);
            }
            if (SendTye == 2)
            {
                foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
                {
                    if (sendUlong.Count == 6)
                    {
                        break;
                    }
                    if (item.Value.DBData().Rank == 2 && sendUlong.Contains(item.Key) == false)
                    {
                        sendUlong.Add(item.Key);
                    }

                }
                comfirmSend(sendUlong);
            }
            if (SendTye == 3)
            {
                foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
                {
                    if (sendUlong.Count == 6)
                    {
                        break;
                    }
                    if (item.Value.DBData().Rank == 3 && sendUlong.Contains(item.Key) == false)
                    {
                        sendUlong.Add(item.Key);
                    }
                }
                comfirmSend(sendUlong);
            }
            if (SendTye == 4)
            {
                foreach (KeyValuePair<ulong, OrnamentProperty> item in CardDegreeData.Instance().GetOrnamentPropertyDic())
                {
                    if (sendUlong.Count == 6)
                    {
                        break;
                    }
                    if (item.Value.DBData().Rank == 4 && sendUlong.Contains(item.Key) == false)
                    {
                        sendUlong.Add(item.Key);
                    }
                }
                comfirmSend(sendUlong);
            }
        }
        // Nothing could be chosen at all.
        if (sendUlong.Count == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29267", true);
        }
    }

    /// <summary>
    /// Rebuilds the slot cards from sendli. sendli must have no more entries than ChoseCardli has
    /// slots, and SendTye must already be set for the cost lookup.
    /// </summary>
    void comfirmSend(List<ulong> sendli)
    {
        foreach (ShiPinTemplate go in InstanceCardLi)
        {
            if (go != null)
                DestroyImmediate(go.gameObject);
        }
        InstanceCardLi.Clear();
        for (int i = 0; i < sendli.Count; i++)
        {
            GameObject hoverObj = NGUITools.AddChild(myLianHuaPanel.gameObject, prefabRole);
            hoverObj.GetComponent<ShiPinTemplate>().SetShiPinData((OrnamentProperty)CardDegreeData.Instance().GetOrnamentPropertyDic()[sendli[i]]);
            hoverObj.transform.localPosition = myLianHuaPanel.ChoseCardli[i].transform.localPosition + new Vector3(0, 0, -2);
            InstanceCardLi.Add(hoverObj.GetComponent<ShiPinTemplate>());
            hoverObj.transform.parent = myLianHuaPanel.ChoseCardli[i].transform;
        }
        myLianHuaPanel.cost_.text = ((OrnamentConf)ShiPinOrnamentConf[(int)(SendTye - 1)]).NeedGoldNum.ToString();
        myLianHuaPanel.willGetLabel_.text = GameApp.GetLocalization().GetText("UILocal", (int)SendTye + 28371);
        if (sendUlong.Count >= 6)
        {
            myLianHuaPanel.notEnoughLabel.gameObject.SetActive(false);
            myLianHuaPanel.Rate_.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 炼化请求回复
    /// </summary>
    public void responeLianHua(List<DBRewardRuleItemData> awardLi)
    {
        // Hides the direct panel and forgets its target before showing the result.
        ClickCancelDirect(myLianHuaPanel.gameObject);
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == true && GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == true)
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

        sendUlong.Clear();
        SendTye = 0;
        // Card rewards keep only paramList[0] as a database ID for NewShiPin; every other reward
        // goes to the summary window.
        for (int i = 0; i < awardLi.Count; i++)
        {
            if (awardLi[i].type == (byte)RewardType.AT_CARD)
            {
                RewardList.Add(awardLi[i].paramList[0]);
            }
            else
            {
                RemianChipData.Add(awardLi[i]);
            }
        }
        myLianHuaPanel.jinbi_.text = GameApp.GetMainRole().Gold.ToString();
        myLianHuaPanel.yuanBao_.text = GameApp.GetMainRole().DiamondNum.ToString();
        myLianHuaPanel.CardShowPosition.GetComponent<Animator>().enabled = true;
        myLianHuaPanel.PanelShow.SetActive(true);
        // Starts the timed effects in Update and locks the send buttons until the window reopens.
        RewardSw = true;
        tickTime = 0;
        myLianHuaPanel.notEnoughLabel.gameObject.SetActive(true);
        myLianHuaPanel.Rate_.gameObject.SetActive(false);
    }

    void AnimationEndGo()
    {
        // Other rewards are shown first. Clicking that window's mask then calls ResetWnd to move
        // on to the card rewards.
        if (RemianChipData.Count > 0)
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
            string title = GameApp.GetLocalization().GetText("UILocal", "28550");
            ActiveRewardWnd.Instance.Show(title, RemianChipData, ActiveRewardWnd.WinStyle.Blue);
            UIEventListener.Get(GameObject.Find("Blue/Zhezhao")).onClick += ResetWnd;
        }
        else
        {
            ResetWnd(myLianHuaPanel.gameObject);
        }
    }

    /// <summary>
    /// Each call shows one queued card reward and makes the card itself call this method on click.
    /// Example: with two rewards, the first call shows A, clicking A shows B, and clicking B
    /// reopens the window. Reopening runs OnOpen, which clears RewardSw.
    /// </summary>
    private void ResetWnd(GameObject go)
    {
 
        foreach (ShiPinTemplate cardTemplate in InstanceCardLi)
        {
            if (cardTemplate != null)
                DestroyImmediate(cardTemplate.gameObject);
        }
        InstanceCardLi.Clear();
        myLianHuaPanel.shexian.SetActive(false);
       
        if (RewardList.Count > 0)
        {
            GameObject hoverObj = NGUITools.AddChild(myLianHuaPanel.gameObject, prefabRole);
            hoverObj.GetComponent<ShiPinTemplate>().NewShiPin(RewardList[0]);
            // A z offset of -28 puts the shown reward in front of the panel while it scales up to
            // 1.2.
            hoverObj.transform.localPosition = myLianHuaPanel.CardShowPosition.transform.localPosition + new Vector3(0, 0, -28);
            InstanceCardLi.Add(hoverObj.GetComponent<ShiPinTemplate>());
            TweenScale.Begin(hoverObj, 0.1f, new Vector3(1.2f, 1.2f, 1));
            UIEventListener.Get(hoverObj).onClick += ResetWnd;
            myLianHuaPanel.shexian.SetActive(true);
            RewardList.RemoveAt(0);
        }
        else
        {

            if (this.IsOpen() == true)
            {

                GameApp.GetUIManager().CloseWnd("ShiPinLianHuaWnd");
                GameApp.GetUIManager().OpenWnd("ShiPinLianHuaWnd", true, true, eUILayer.MaxLayer);
            }


        }
    }

    private void CloseThis(GameObject go)
    {
        // Unlike CloseWnd, this also drops the selection, so the next open starts empty.
        sendUlong.Clear();
        SendTye = 0;
       GameApp.GetUIManager().CloseWnd("ShiPinLianHuaWnd");
        // Restores and refreshes CardZhuanJingWnd if it is open but hidden, then shows the HUD or,
        // failing that, the battle window.
        if (GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").IsOpen() == true && GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").WndRootGameobject.activeInHierarchy == false)
        {
            GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").WndRootGameobject.SetActive(true);
            (GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd).UpDateViewData();
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true)
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
        else if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen() == true)
        {
            GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(true);
        }
        GameApp.GetScenesManager().ResetCullingMask();
    }
    private void OpenWainting()
    {
        // Opened only once. bSpecial is set before opening so the waiting window starts with it.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
        {
            WaitingWnd waintingwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            waintingwnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    protected override void OnClose()
    {
        // sendUlong and SendTye are not cleared here, which lets a selection outlive a close and
        // reopen.
        foreach (ShiPinTemplate cardTemplate in InstanceCardLi)
        {
            if (cardTemplate != null)
                DestroyImmediate(cardTemplate.gameObject);
        }
        InstanceCardLi.Clear();
        if (btnSet)
        {
            DestroyImmediate(btnSet);
        }
        btnSet = null;
        RewardList.Clear();
        RemianChipData.Clear();
    }

    /// <summary>
    /// Drives the refining effect while RewardSw is set.
    /// </summary>
    public override void Update()
    {
        if (RewardSw == true)
        {
            tickTime += Time.deltaTime;
            // Each slot uses three particle objects, at i*3 to i*3+2, so xiaoGuoPaticle needs 18
            // entries. The delay i * 0.0f is zero, so every slot starts on the first frame with
            // positive tickTime.
            for (int i = 0; i < 6; i++)
            {
                if (tickTime > i * 0.0f && myLianHuaPanel.xiaoGuoPaticle[i * 3].activeInHierarchy == false)
                {
                    GameApp.GetAudioManager().PlayUIAudio("117");
                    myLianHuaPanel.xiaoGuoPaticle[i * 3].SetActive(true);
                    myLianHuaPanel.xiaoGuoPaticle[i * 3 + 1].SetActive(true);
                    myLianHuaPanel.xiaoGuoPaticle[i * 3 + 2].SetActive(true);
                    myLianHuaPanel.ChoseCardli[i].GetComponent<Animator>().enabled = true;
                }
            }
            // After 1.4 seconds, hand off to the reward display. The large negative tickTime keeps
            // this branch and the slot loop's tickTime > 0 test from firing again while RewardSw
            // stays true.
            if (tickTime > 1.4f)
            {
                GameApp.GetAudioManager().PlayUIAudio("118");
                GameApp.GetAudioManager().PlayUIAudio("154");
                AnimationEndGo();
                tickTime = -6000000;
            }
        }

    }
}
