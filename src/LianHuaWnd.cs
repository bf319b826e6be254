/*
 * Drives the card fusion window. The player picks up to six cards of one of three categories, pays
 * gold, and the server answers with rewards that play back as an animation. sendUlong holds the
 * chosen card ids and SendTye holds the category (0 for none, 1 to 3), and SendTye - 1 indexes
 * cardSynthesisconf for the gold cost. OnOpen redraws any selection it still holds. SendLianHua or
 * secondSendLianHua sends the request, responeLianHua stores the rewards and sets RewardSw, Update
 * times the effects, and AnimationEndGo hands off to ResetWnd, which reveals card rewards one
 * click at a time before reopening the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class LianHuaWnd : BaseWnd
{
    /// <summary>
    /// Fusion settings copied in by setcardSynthesisconf. Entry k - 1 holds the cost for category
    /// k, so the list needs at least as many entries as the highest SendTye used.
    /// </summary>
    public List<CardSynthesisConf> cardSynthesisconf = new List<CardSynthesisConf>();
    /// <summary>
    /// Static, like ThisIntrotext, so the value set by setcardSynthesisconf outlasts any one window
    /// instance.
    /// </summary>
    public static uint willOpen;
    /// <summary>
    /// Unique ids of the chosen cards. SendLianHua requires exactly six, and the drawing code puts
    /// entry i on slot ChoseCardli[i], so the count must not exceed the slot count.
    /// </summary>
    public List<ulong> sendUlong = new List<ulong>();
    public LianHuaWndPanel myLianHuaPanel;
    /// <summary>
    /// Card views spawned on the slots or at the reward position. Every path that redraws them
    /// destroys the old ones first.
    /// </summary>
    private readonly List<CardTemplateControl> InstanceCardLi = new List<CardTemplateControl>();
    public static string ThisIntrotext;
    private ButtonGroup btnSet;
    /// <summary>
    /// 0 means no category is chosen. Values 1 to 3 drive both the cost lookup and the result label
    /// key 28174 + SendTye, so 2 gives 28176.
    /// </summary>
    public uint SendTye;

    private GameObject prefabRole;
    /// <summary>
    /// Set by a server response and cleared only by OnOpen. While it is true, the send, auto-fill
    /// and slot buttons do nothing and Update runs the effect timer.
    /// </summary>
    private bool RewardSw;
    /// <summary>
    /// Card ids from the response. ResetWnd shows one per call and removes it from the front.
    /// </summary>
    private List<int> RewardList = new List<int>();
    /// <summary>
    /// Non-card rewards, all shown together in ActiveRewardWnd.
    /// </summary>
    private List<DBRewardRuleItemData> RemianChipData = new List<DBRewardRuleItemData>();
    /// <summary>
    /// Seconds since the reward animation began. It is pushed far negative once the animation
    /// finishes.
    /// </summary>
    private float tickTime;

    protected override void OnOpen()
    {
        Transform trf = WndRootGameobject.transform.Find("Anchor-Center");
        trf.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        // The button group is built only once. OnClose nulls it, so the next open builds a fresh
        // one.
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        myLianHuaPanel = WndRootGameobject.transform.Find("Anchor-Center/LianHuaPanel").gameObject.GetComponent<LianHuaWndPanel>();
        // Slots 0, 1 and 4 of the group map to send, auto-fill and close.
        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "28179", "QiangHua", SendLianHua, 24.0f, 1);
        btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "28116", "TianJiaHaoYou", AutoLianHua, 24.0f, 1);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", CloseThis, 24.0f, 1);



        foreach (GameObject go in myLianHuaPanel.ChoseCardli)
        {
            UIEventListener.Get(go).onClick += ChoseCard;
        }
        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;


        myLianHuaPanel.jinbi_.text = GameApp.GetMainRole().Gold.ToString();
        myLianHuaPanel.yuanBao_.text = GameApp.GetMainRole().DiamondNum.ToString();
        myLianHuaPanel.Rate_.text = "100%";
        myLianHuaPanel.IntroLabel_.text = ThisIntrotext;
        // When the window is reopened while a category and cards are still held, the cards, cost
        // and result label are redrawn. With no selection, the slots stay empty.
        if (SendTye != 0 && sendUlong.Count > 0)
        {
            myLianHuaPanel.cost_.text = cardSynthesisconf[(int) SendTye - 1].NeedGoldNum.ToString();
            myLianHuaPanel.willGetLabel_.text = GameApp.GetLocalization().GetText("UILocal", (int) (28174 + SendTye));
            InitLianHua();
        }
        // Clears reward state left from an earlier open so the buttons work again.
        tickTime = 0;
        RewardSw = false;
        UIEventListener.Get(WndRootGameobject.transform.Find("Anchor-Center/LianHuaPanel/shipinLianHua").gameObject).onClick += QieHuanLianHua;


    }

    public void QieHuanLianHua(GameObject go)
    {

        // Switches only while the other fusion window is closed. This window closes first through
        // CloseThis, which also clears the selection.
        if (GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd").IsClose())
        {
            CloseThis(myLianHuaPanel.gameObject);
            GameApp.GetUIManager().OpenWnd("ShiPinLianHuaWnd");
        }
    }

    /// <summary>
    /// Spawns one scaled card view per chosen id. localPosition is set relative to the panel before
    /// reparenting, and Unity keeps the world position when the parent changes, so each card sits
    /// just in front of its slot (z - 2).
    /// </summary>
    public void InitLianHua()
    {
        for(int i= 0;i< sendUlong.Count;i++)
        {
            GameObject go = NGUITools.AddChild(myLianHuaPanel.gameObject, prefabRole);
            go.GetComponent<CardTemplateControl>().CardInit(false, true, 0.8f, CardData.Instance().GetCardByUniqueID(sendUlong[i]), false);
            go.transform.localPosition = myLianHuaPanel.ChoseCardli[i].transform.localPosition + new Vector3(0, 0, -2);
            go.transform.parent = myLianHuaPanel.ChoseCardli[i].transform;
            InstanceCardLi.Add(go.GetComponent<CardTemplateControl>());
        }
    }

    void SendLianHua(GameObject go)
    {
        // The checks run in order: no action during reward playback, then a full set of six, then
        // enough gold for the category cost.
        if (RewardSw == true) return;
        if (sendUlong.Count < 6)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29259");
            return;
        }
        if (GameApp.GetMainRole().Gold < cardSynthesisconf[(int)SendTye - 1].NeedGoldNum)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("193");
            return;
        }
        // Category 3 asks for confirmation first. Its OK callback, secondSendLianHua, sends the
        // same request.
        if (SendTye == 3)
        {
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(secondSendLianHua, null,
                       "29264", string.Empty, "1", "2");
        }
        else {
            GameApp.GetNetManager().SendReqCardSynthesis(SendTye, sendUlong);
            OpenWainting();
        }
    }

    void secondSendLianHua()
    {
        GameApp.GetNetManager().SendReqCardSynthesis(SendTye, sendUlong);
        OpenWainting();
    }

    void ChoseCard(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4");
        if (RewardSw == true) return; 
        // Uses CloseWnd rather than CloseThis, so sendUlong and SendTye survive while the
        // selection window is open.
        if (!GameApp.GetUIManager().GetWnd("SelectLianHuaWnd").IsOpen())
        {
            CloseWnd();
            GameApp.GetUIManager().OpenWnd("SelectLianHuaWnd");
        }
    }

    /// <summary>
    /// Replaces the whole config list and sets the two static values. Call it before any selection
    /// is costed, since cost lookups index this list.
    /// </summary>
    public void setcardSynthesisconf(List<CardSynthesisConf> cardsyLi, uint willopen,string introtext)
    {
        willOpen = willopen;
        ThisIntrotext = introtext;
        cardSynthesisconf.Clear();
        cardSynthesisconf.AddRange(cardsyLi);
    }

    /// <summary>
    /// With nothing chosen, collects up to six eligible cards per category: level 1, isInGroupData
    /// false, and matching rank, flash flag and reactant type. It then takes the first category
    /// with six, or else the first with any. Counts of 3, 6, 6 choose category 2; counts of 3, 0, 2
    /// choose category 1 with three cards. With a selection already held, it tops it up to six from
    /// the current category and skips ids already present.
    /// </summary>
    void AutoLianHua(GameObject go)
    {
        if (RewardSw == true) return;
        List<ulong> typeone = new List<ulong>();
        List<ulong> typetow = new List<ulong>();
        List<ulong> typethree = new List<ulong>();

        if (sendUlong.Count == 0)
        {
            foreach (var cardEntry in CardData.Instance().GetCardDic())
            {
                if (cardEntry.Value.DBData.Rank == (int)PetRank.PR_Gold
                    && cardEntry.Value.Level == 1
                     && cardEntry.Value.DBData.CardFlash == 0
                     && cardEntry.Value.DBData.ReactantType == 1
                    && !cardEntry.Value.isInGroupData())
                {
                    typeone.Add(cardEntry.Key);
                }
                // The count check follows the add, so each list stops at exactly six.
                if (typeone.Count == 6)
                {
                    break;
                }
            }
            foreach (var cardEntry in CardData.Instance().GetCardDic())
            {
                if (cardEntry.Value.DBData.Rank == (int)PetRank.PR_Red
                    && cardEntry.Value.Level == 1
                    && cardEntry.Value.DBData.CardFlash == 0
                    && cardEntry.Value.DBData.ReactantType == 2
                    && !cardEntry.Value.isInGroupData())
                {
                    typetow.Add(cardEntry.Key);
                }
                if (typetow.Count == 6)
                {
                    break;
                }
            }
            foreach (var cardEntry in CardData.Instance().GetCardDic())
            {
                if (cardEntry.Value.DBData.Rank == (int)PetRank.PR_Red
                    && cardEntry.Value.Level == 1
                    && cardEntry.Value.DBData.CardFlash == 1
                    && cardEntry.Value.DBData.ReactantType == 3
                    && !cardEntry.Value.isInGroupData())
                {
                    typethree.Add(cardEntry.Key);
                }
                if (typethree.Count == 6)
                {
                    break;
                }
            }
            if (typeone.Count >= 6)
            {
                SendTye = 1;
                sendUlong.AddRange(typeone);
                comfirmSend(typeone);
            }
            else if (typetow.Count >= 6)
            {
                SendTye = 2;
                sendUlong.AddRange(typetow);
                comfirmSend(typetow);
            }
            else if (typethree.Count >= 6)
            {
                SendTye = 3;
                sendUlong.AddRange(typethree);
                comfirmSend(typethree);
            }
            else if (typeone.Count >= 1)
            {
                SendTye = 1;
                sendUlong.AddRange(typeone);
                comfirmSend(typeone);
            }
            else if (typetow.Count >= 1)
            {
                SendTye = 2;
                sendUlong.AddRange(typetow);
                comfirmSend(typetow);
            }
            else if (typethree.Count >= 1)
            {
                SendTye = 3;
                sendUlong.AddRange(typethree);
                comfirmSend(typethree);
            }

        }
        else
        {
            // With SendTye 0 and a non-empty selection, none of these blocks match and the
            // selection is left as is.
            if (SendTye == 1)
            {
                foreach (var cardEntry in CardData.Instance().GetCardDic())
                {
                    // Checked before adding, so a selection already at six is redrawn unchanged.
                    if (sendUlong.Count == 6)
                        break;
                    if (cardEntry.Value.DBData.Rank == (int)PetRank.PR_Gold
                        && cardEntry.Value.Level == 1
                         && cardEntry.Value.DBData.CardFlash == 0
                         && cardEntry.Value.DBData.ReactantType == 1
                        && !cardEntry.Value.isInGroupData()
                        && sendUlong.Contains(cardEntry.Key) == false)
                    {
                        sendUlong.Add(cardEntry.Key);
                    }
                }
                comfirmSend(sendUlong);
            }
            if (SendTye == 2)
            {
                foreach (var cardEntry in CardData.Instance().GetCardDic())
                {
                    if (sendUlong.Count == 6)
                        break;
                    if (cardEntry.Value.DBData.Rank == (int)PetRank.PR_Red
                        && cardEntry.Value.Level == 1
                        && cardEntry.Value.DBData.CardFlash == 0
                        && cardEntry.Value.DBData.ReactantType == 2
                        && !cardEntry.Value.isInGroupData()
                    && sendUlong.Contains(cardEntry.Key) == false)
                    {
                        sendUlong.Add(cardEntry.Key);
                    }
                }
                comfirmSend(sendUlong);
            }
            if (SendTye == 3)
            {
                foreach (var cardEntry in CardData.Instance().GetCardDic())
                {
                    if (sendUlong.Count == 6)
                        break;
                    if (cardEntry.Value.DBData.Rank == (int)PetRank.PR_Red
                        && cardEntry.Value.Level == 1
                        && cardEntry.Value.DBData.CardFlash == 1
                        && cardEntry.Value.DBData.ReactantType == 3
                        && !cardEntry.Value.isInGroupData()
                        && sendUlong.Contains(cardEntry.Key) == false)
                    {
                        sendUlong.Add(cardEntry.Key);
                    }
                }
                comfirmSend(sendUlong);
            }
        }
        // Only an empty result warns. A partial set is drawn and kept, and SendLianHua rejects it
        // until six are chosen.
        if (sendUlong.Count == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29259");
        }
    }

    /// <summary>
    /// Rebuilds the slot views from sendli and refreshes the cost and result labels. SendTye must
    /// already be 1 to 3 because it indexes cardSynthesisconf.
    /// </summary>
    void comfirmSend(List<ulong> sendli)
    {
        foreach (CardTemplateControl ctc in InstanceCardLi)
        {
            if (ctc != null)
            {
                Object.DestroyImmediate(ctc.gameObject);
            }
        }
        InstanceCardLi.Clear();


        for (int i = 0; i < sendli.Count; i++)
        {


            GameObject go = NGUITools.AddChild(myLianHuaPanel.gameObject, prefabRole);
            go.GetComponent<CardTemplateControl>().CardInit(false, true, 0.8f, CardData.Instance().GetCardByUniqueID(sendli[i]), false);
            go.transform.localPosition = myLianHuaPanel.ChoseCardli[i].transform.localPosition + new Vector3(0, 0, -2);
            InstanceCardLi.Add(go.GetComponent<CardTemplateControl>());
            go.transform.parent = myLianHuaPanel.ChoseCardli[i].transform;
        }
        myLianHuaPanel.cost_.text = cardSynthesisconf[(int)SendTye - 1].NeedGoldNum.ToString();
        myLianHuaPanel.willGetLabel_.text = GameApp.GetLocalization().GetText("UILocal", (int)(28174 + SendTye));
    }

    /// <summary>
    /// Handles the server result. It clears the selection and category, splits the rewards into
    /// card ids and other items, and refreshes the gold and diamond labels from the main role.
    /// Setting RewardSw and zeroing tickTime then starts playback in Update.
    /// </summary>
    public void responeLianHua(List<DBRewardRuleItemData> awardLi)
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() && GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        sendUlong.Clear();
        SendTye = 0;
        for (int i = 0; i < awardLi.Count; i++)
        {
            // For a card reward, only paramList[0] is kept.
            if (awardLi[i].type == (int)RewardType.AT_CARD)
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
        RewardSw = true;
        tickTime = 0;
    }

    /// <summary>
    /// Runs once, when the timer passes 1.4 seconds. If there are non-card rewards, clicking the
    /// popup's mask continues to ResetWnd.
    /// </summary>
    void AnimationEndGo()
    {
        if (RemianChipData.Count > 0)
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd");
            string title = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(title, RemianChipData, ActiveRewardWnd.WinStyle.Blue);
            UIEventListener.Get(GameObject.Find("Blue/Zhezhao")).onClick += ResetWnd;
        }
        else
        { 
            ResetWnd(myLianHuaPanel.gameObject);
        }
    }

    /// <summary>
    /// Each call clears the shown cards and shows the next reward card, enlarged and with its
    /// collider scaled to 3000 by 3000, so a click anywhere calls ResetWnd again. Two card rewards
    /// take two calls to show them and a third to close and reopen the window.
    /// </summary>
    void ResetWnd(GameObject go)
    {
        foreach (CardTemplateControl ctc in InstanceCardLi)
        {
            if (ctc != null)
            {
                Object.DestroyImmediate(ctc.gameObject);
            }
        }
        InstanceCardLi.Clear();
        myLianHuaPanel.shexian.SetActive(false);
        if (RewardList.Count > 0)
        {
            GameObject rewardCardGo = NGUITools.AddChild(myLianHuaPanel.gameObject, prefabRole);
            rewardCardGo.GetComponent<CardTemplateControl>().CardInit(false, false, 0.1f, new Pet(RewardList[0]), false);
            rewardCardGo.GetComponent<CardTemplateControl>().setColliderScale(new Vector3(3000, 3000, 1));
            rewardCardGo.transform.localPosition = myLianHuaPanel.CardShowPosition.transform.localPosition + new Vector3(0, 0, -28);
            InstanceCardLi.Add(rewardCardGo.GetComponent<CardTemplateControl>());
            TweenScale.Begin(rewardCardGo, 0.1f, new Vector3(1.2f, 1.2f, 1));
            UIEventListener.Get(rewardCardGo).onClick += ResetWnd;
            myLianHuaPanel.shexian.SetActive(true);
            RewardList.RemoveAt(0);
        }
        else
        {
            // With the queue empty, closing and reopening by name returns the window to picking.
            // The IsOpen check stops a late click from reopening a closed window.
            if (IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("LianHuaWnd");
                GameApp.GetUIManager().OpenWnd("LianHuaWnd");
            }
        }
    }

    /// <summary>
    /// Clears the selection first. It uses the delayed close when PushMapWnd or HUDWnd is open but
    /// its root is inactive in the hierarchy, otherwise the normal close, then resets the scene
    /// culling mask.
    /// </summary>
    void CloseThis(GameObject go)
    {
        sendUlong.Clear();
        SendTye = 0;
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() 
            && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("LianHuaWnd");
        }
        else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen()
            && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("LianHuaWnd");
        }
        else
        {
            GameApp.GetUIManager().CloseWnd("LianHuaWnd");
        }
        GameApp.GetScenesManager().ResetCullingMask();
    }

    void OpenWainting()
    {
        // bSpecial is set before opening, and only when the waiting window is not already open.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            wnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd");
        }

    }

    /// <summary>
    /// Empties both reward queues, so an interrupted playback leaves nothing queued for the next
    /// open.
    /// </summary>
    protected override void OnClose()
    {
        foreach (CardTemplateControl ctc in InstanceCardLi)
        {
            if (ctc != null)
            {
                Object.DestroyImmediate(ctc.gameObject);
            }
        }
        InstanceCardLi.Clear();
        if (btnSet)
        {
            Object.DestroyImmediate(btnSet);
        }
        btnSet = null;
        RewardList.Clear();
        RemianChipData.Clear();
    }

    /// <summary>
    /// During playback, each of the six slots turns on its three particle objects and its Animator;
    /// slot i uses indices i*3 to i*3+2, so slot 2 uses 6, 7 and 8. Since i * 0f is zero, all six
    /// start on the first frame tickTime is above zero, and the activeInHierarchy check plays the
    /// sound once per slot.
    /// </summary>
    public override void Update()
    {
        if (RewardSw)
        {
            tickTime += Time.deltaTime;
            for (int i = 0; i < 6; i++)
            {
                if (tickTime > i * 0f && !myLianHuaPanel.xiaoGuoPaticle[i * 3].activeInHierarchy)
                {
                    GameApp.GetAudioManager().PlayUIAudio("117");
                    
                    myLianHuaPanel.xiaoGuoPaticle[i * 3].SetActive(true);
                    myLianHuaPanel.xiaoGuoPaticle[i * 3 + 1].SetActive(true);
                    myLianHuaPanel.xiaoGuoPaticle[i * 3 + 2].SetActive(true);
                    myLianHuaPanel.ChoseCardli[i].GetComponent<Animator>().enabled = true;
                    
                }            
            }
            if (tickTime > 1.4f)
            {
                GameApp.GetAudioManager().PlayUIAudio("118");
                GameApp.GetAudioManager().PlayUIAudio("154");
                AnimationEndGo();
                // Pushing tickTime far below zero stops both the effect check and this branch from
                // running again while RewardSw stays true.
                tickTime = -6000000f;
            }
        }
    }
}
