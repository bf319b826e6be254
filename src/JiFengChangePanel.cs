/*
 * Drives a points exchange panel that shows up to three cards, each with a cost, a countdown and a
 * buy button held on a JiFengUnit. Start requests card info. DataIn takes the ids, costs, times
 * and discount, and rebuilds the cards only when DataInSwitch allows it. Update counts the timers
 * down, and when one runs out it requests fresh data once, gated by RefreshSwitch. A purchase goes
 * SendDuiHuan, then a confirm box, then SendComfirm, and CanSingleDuiHuan keeps it locked until a
 * response or a failure releases it. exchangeRespone then animates the earned card with iTween and
 * opens its preview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JiFengChangePanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. JiFengChangeWnd also fills it when it is unset.
    /// </summary>
    public static JiFengChangePanel Instance;
    public GameObject goBackButton;
    public GameObject JiFengParent;
    /// <summary>
    /// Children in hierarchy order. The first three line up with the three slots that CardInit,
    /// DataIn and Update index.
    /// </summary>
    private JiFengUnit[] JiFengList;
    public UILabel MyJiFeng;
    private int[] DBidlist;
    private string[] unPlayerName;
    private int[] uPlayerPoints;
    private int uCurrentWeekPoints;
    private int uMaxWeekPoints;
    private float uCheapRate;
    private GameObject cardPrefab;
    public GameObject sheXianPrefab;
    private GameObject ChangeCardPre;
    public GameObject MengBan;
    private JiFengUnit NowJiFengUnit;
    /// <summary>
    /// Maps each displayed card's id to its unit. exchangeRespone looks the exchanged id up here.
    /// </summary>
    private Dictionary<int, JiFengUnit> allCard = new Dictionary<int, JiFengUnit>();
    private List<float> uLeftTimes = new List<float>();
    private int[] RankCostScore = new int[3];
    /// <summary>
    /// DataInSwitch set to true lets the next DataIn rebuild the cards. RefreshSwitch stops Update
    /// from sending more than one refresh per expiry. CanSingleDuiHuan blocks new exchanges while
    /// one is pending.
    /// </summary>
    private bool DataInSwitch = true;
    private bool CanSingleDuiHuan = true;
    private bool RefreshSwitch = true;

    /// <summary>
    /// Releases the exchange lock after showing a tip and closing the waiting window.
    /// </summary>
    public void AlreadyChange()
    {
        GameApp.GetUIManager().PopTouchTipsWnd(null, "178", string.Empty, "3");
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        this.CanSingleDuiHuan = true;
    }

    /// <summary>
    /// Hides ChouJiangWnd's root while this panel exists; GOBack shows it again.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        this.JiFengList = this.JiFengParent.GetComponentsInChildren<JiFengUnit>();
        if (GameApp.GetUIManager().GetWnd("ChouJiangWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ChouJiangWnd").WndRootGameobject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs from the OK button of the month card prompt in SendDuiHuan. The OnChanged hook is set
    /// even when the waiting window is already open, in which case no request is sent.
    /// </summary>
    private void buyMonthCard()
    {
        DBActivitiesBaseData.Instance().OnChanged = new DBActivitiesBaseData.DeleChanged(this._OpenWnd);
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqActConfigs(DBActivitiesBaseData.Instance().ActConfigVersion);
        }
    }

    /// <summary>
    /// First destroys the cards from an earlier build, so repeated rebuilds do not stack card
    /// objects. A slot with an id of zero or less stays empty, yet every unit's buy button still
    /// gets the handler. DBidlist needs at least three entries, and the ids must be distinct
    /// because Dictionary.Add throws on a repeated key.
    /// </summary>
    private void CardInit()
    {
        if (this.allCard.Count > 0)
        {
            using (Dictionary<int, JiFengUnit>.ValueCollection.Enumerator enumerator = this.allCard.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UnityEngine.Object.DestroyImmediate(enumerator.Current.TempCardGo);
                }
            }
            this.allCard.Clear();
        }
        this.MyJiFeng.text = GameApp.GetMainRole().EggExchangeScore.ToString();
        for (int i = 0; i < 3; i++)
        {
            if (this.DBidlist[i] > 0)
            {
                GameObject cardObj = NGUITools.AddChild(this.JiFengList[i].CardPostion.gameObject, this.cardPrefab);
                Pet pet = new Pet(this.DBidlist[i], 0L);
                cardObj.GetComponent<CardTemplateControl>().CardInit(false, false, 1f, pet, false);
                this.JiFengList[i].setCard(cardObj, this.DBidlist[i], pet);
                this.JiFengList[i].JiFengCostText.text = this.RankCostScore[i].ToString();
                this.JiFengList[i].SetCardCanEX(true);
                this.allCard.Add(this.DBidlist[i], this.JiFengList[i]);
                UIEventListener.Get(cardObj).onClick = new UIEventListener.VoidDelegate(this.PreviewPet);
            }
        }
        for (int j = 0; j < this.JiFengList.Length; j++)
        {
            UIEventListener.Get(this.JiFengList[j].BuyButton).onClick = new UIEventListener.VoidDelegate(this.SendDuiHuan);
        }
    }

    /// <summary>
    /// leftTimeLi and tempJifenCos need at least three entries. Costs are truncated after the
    /// discount: a cheapRate of 50 gives 0.5, so a base cost of 301 becomes 150. Times and
    /// RankCostScore update on every call, but the cards and their cost labels change only when
    /// DataInSwitch is set.
    /// </summary>
    public void DataIn(int cheapRate, int maxWeekPoints, int currentWeekPoints, int[] DbIDli, int[] leftTimeLi, int[] playerIDs, string[] playerNamestr, int[] playerPoints, int[] tempJifenCos)
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        this.uCheapRate = ((float) cheapRate) * 0.01f;
        this.DBidlist = DbIDli;
        this.uLeftTimes.Clear();
        for (int i = 0; i < 3; i++)
        {
            this.uLeftTimes.Add((float) leftTimeLi[i]);
            this.RankCostScore[i] = (int) (tempJifenCos[i] * this.uCheapRate);
        }
        this.unPlayerName = playerNamestr;
        this.uPlayerPoints = playerPoints;
        if (this.DataInSwitch)
        {
            this.CardInit();
            this.DataInSwitch = false;
            this.RefreshSwitch = true;
        }
    }

    /// <summary>
    /// If ChouJiangWnd is open, this window closes and that window's root is shown again. Otherwise
    /// gashapon info is requested behind the waiting window.
    /// </summary>
    private void GOBack(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("ChouJiangWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("JiFengChangeWnd");
            GameApp.GetUIManager().GetWnd("ChouJiangWnd").WndRootGameobject.SetActive(true);
        }
        else
        {
            GameApp.GetNetManager().SendReqGashaponInfo();
            this.OpenWaiting();
        }
    }

    /// <summary>
    /// Loads the card prefab that CardInit and exchangeRespone instantiate, so it must run before
    /// cards are built.
    /// </summary>
    public void Init()
    {
        this.cardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
    }

    private void InfoInit()
    {
    }

    /// <summary>
    /// Registered as the waiting window's failure callback, so a failed exchange request unlocks
    /// exchanging again.
    /// </summary>
    public void NotConnectCallBack()
    {
        this.CanSingleDuiHuan = true;
    }

    private void OnDestroy()
    {
        this.NowJiFengUnit = null;
        Instance = null;
        this.allCard.Clear();
    }

    /// <summary>
    /// bSpecial is set only when the waiting window is not already open, and it is set before the
    /// window opens.
    /// </summary>
    private void OpenWaiting()
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            wnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    /// <summary>
    /// go is the card object itself, so its CardTemplateControl holds the pet to preview.
    /// </summary>
    private void PreviewPet(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewDBInit(go.GetComponent<CardTemplateControl>().myPet.DBData.ID, false);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// NowJiFengUnit was set by SendDuiHuan just before this confirmation. The lock set here lasts
    /// until AlreadyChange, NotConnectCallBack or exchangeRespone runs.
    /// </summary>
    public void SendComfirm()
    {
        this.CanSingleDuiHuan = false;
        GameApp.GetNetManager().SendReqPointExchange((uint) this.NowJiFengUnit.MyDBid);
        this.OpenWaiting();
        (GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd).SetLoadingFailCallBack(new WaitingWnd.FailedCallBack(this.NotConnectCallBack));
    }

    /// <summary>
    /// go is a buy button whose parent carries the JiFengUnit. Clicks are ignored while an exchange
    /// is pending. If the card has a month VIP requirement that m_monthVip falls below, the month
    /// card prompt shows. Next, the score is compared with the cost parsed from the label, so the
    /// label must hold a plain integer. Only when both checks pass is the unit remembered and a
    /// confirm box shown.
    /// </summary>
    private void SendDuiHuan(GameObject go)
    {
        if (this.CanSingleDuiHuan)
        {
            Debuger.Log(GameApp.GetMainRole().EggExchangeScore + "ameApp.GetMainRole().EggExchangeScore");
            if (DBManager.GetDBRank().GetJiFengChangeCardlist().ContainsKey(go.transform.parent.GetComponent<JiFengUnit>().MyDBid) && (GameApp.GetMainRole().m_monthVip < DBManager.GetDBRank().GetJiFengChangeCardlist()[go.transform.parent.GetComponent<JiFengUnit>().MyDBid]))
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(new OkCancelMsgBoxWnd.VoidDelegate(this.buyMonthCard), null, "166", string.Empty, "1", "2");
            }
            else if (GameApp.GetMainRole().EggExchangeScore < int.Parse(go.transform.parent.GetComponent<JiFengUnit>().JiFengCostText.text))
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("47", true, null);
            }
            else
            {
                this.NowJiFengUnit = go.transform.parent.GetComponent<JiFengUnit>();
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(new OkCancelMsgBoxWnd.VoidDelegate(this.SendComfirm), null, "401", string.Empty, "1", "2");
            }
        }
    }

    private void Start()
    {
        UIEventListener.Get(this.goBackButton).onClick = new UIEventListener.VoidDelegate(this.GOBack);
        GameApp.GetNetManager().SendReqPointCardsInfo();
        this.OpenWaiting();
    }

    private void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    /// <summary>
    /// Runs through OnChanged after buyMonthCard's request. It clears the hook so later changes do
    /// not reopen activities. It opens ActivitiesWnd, recording this window as the last one, only
    /// when ActivitiesWnd is not already open.
    /// </summary>
    private void _OpenWnd()
    {
        this._CloseWaitingWnd();
        DBActivitiesBaseData.Instance().OnChanged = null;
        if (!GameApp.GetUIManager().GetWnd("ActivitiesWnd").IsOpen())
        {
            BaseWnd.sLastOpenWndName = "JiFengChangeWnd";
            GameApp.GetUIManager().OpenWnd("ActivitiesWnd", true, true, eUILayer.MaxLayer);
            ActivitiesWnd.Instance.GoToWnd(ActivitiesWnd.ActivitiesWndStatus.eAWS_GAME_ACTIVITYS);
        }
    }

    /// <summary>
    /// iTween calls this by name when HideCard's rotation ends, and PushPreview calls it directly.
    /// </summary>
    private void ReMoveCard()
    {
        this.sheXianPrefab.SetActive(false);
        if (this.ChangeCardPre != null)
        {
            UnityEngine.Object.DestroyImmediate(this.ChangeCardPre);
            this.ChangeCardPre = null;
        }
        this.MengBan.SetActive(false);
    }

    /// <summary>
    /// iTween calls oncomplete methods by name on oncompletetarget, so renaming ReMoveCard breaks
    /// this chain. The large card shrinks and spins before it is removed.
    /// </summary>
    private void HideCard(GameObject go)
    {
        this.sheXianPrefab.SetActive(false);
        Hashtable scaleArgs = new Hashtable();
        scaleArgs.Add("scale", new Vector3(0.01f, 0.01f, 0.1f));
        scaleArgs.Add("time", 0.35f);
        scaleArgs.Add("isLocal", true);
        iTween.ScaleTo(this.ChangeCardPre, scaleArgs);
        Hashtable rotateArgs = new Hashtable();
        rotateArgs.Add("y", 1f);
        rotateArgs.Add("time", 0.45f);
        rotateArgs.Add("isLocal", true);
        rotateArgs.Add("oncomplete", "ReMoveCard");
        rotateArgs.Add("oncompletetarget", base.gameObject);
        iTween.RotateBy(this.ChangeCardPre, rotateArgs);
    }

    private void HighRankFlashOpen()
    {
        UIEventListener.Get(this.MengBan).onClick = new UIEventListener.VoidDelegate(this.HideCard);
    }

    /// <summary>
    /// Clears the lock and the waiting window, then refreshes the score shown here and on
    /// ChouJiangWndPanel. The matching slot replays its TweenScale from the start. A new card grows
    /// from scale 0.05 to 2.5 at z -20 in front of the MengBan mask, and when the 0.95 s move
    /// finishes, PushPreview runs by name. An id that matches no unit only shows a tip containing
    /// that id.
    /// </summary>
    public void exchangeRespone(int DBid)
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        this.CanSingleDuiHuan = true;
        this.MyJiFeng.text = GameApp.GetMainRole().EggExchangeScore.ToString();
        if (ChouJiangWndPanel.Instance)
        {
            ChouJiangWndPanel.Instance.RefreshJiFeng();
        }
        GameApp.GetAudioManager().PlayUIAudio("65", 0f);
        foreach (JiFengUnit unit in this.JiFengList)
        {
            Debuger.Log(unit.MyDBid + "###########" + DBid);
            if (unit.MyDBid == DBid)
            {
                this.allCard[DBid].CardPostion.gameObject.GetComponent<TweenScale>().enabled = true;
                this.allCard[DBid].CardPostion.gameObject.GetComponent<TweenScale>().Reset();
                Pet pet = new Pet(DBid, 0L);
                this.ChangeCardPre = NGUITools.AddChild(base.gameObject, this.cardPrefab);
                this.ChangeCardPre.GetComponent<CardTemplateControl>().CardInit(false, false, 0.05f, pet, false);
                this.ChangeCardPre.transform.localPosition = new Vector3(0f, 0f, -20f);
                this.sheXianPrefab.SetActive(true);
                this.MengBan.SetActive(true);
                Hashtable scaleArgs = new Hashtable();
                scaleArgs.Add("scale", new Vector3(2.5f, 2.5f, 0.1f));
                scaleArgs.Add("time", 0.35f);
                scaleArgs.Add("isLocal", true);
                iTween.ScaleTo(this.ChangeCardPre, scaleArgs);
                Hashtable rotateArgs = new Hashtable();
                rotateArgs.Add("y", 1f);
                rotateArgs.Add("time", 0.45f);
                rotateArgs.Add("isLocal", true);
                iTween.RotateBy(this.ChangeCardPre, rotateArgs);
                Hashtable moveArgs = new Hashtable();
                moveArgs.Add("x", 0f);
                moveArgs.Add("time", 0.95f);
                moveArgs.Add("isLocal", true);
                moveArgs.Add("oncomplete", "PushPreview");
                moveArgs.Add("oncompletetarget", base.gameObject);
                iTween.MoveTo(this.ChangeCardPre, moveArgs);
                return;
            }
        }
        GameApp.GetUIManager().PopTouchTipsWnd(null, "call back DBID" + DBid, string.Empty, "3");
    }

    /// <summary>
    /// Previews the unit chosen in SendDuiHuan, then removes the animated card.
    /// </summary>
    private void PushPreview()
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewDBInit(this.NowJiFengUnit.MyDBid, false);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);
        this.ReMoveCard();
    }

    /// <summary>
    /// Runs only while times are loaded. Each label shows h:m:s without padding, so 3725 s reads
    /// "1:2:5". When a timer reaches zero, the list is cleared and the loop breaks, which halts the
    /// countdown until DataIn refills it.
    /// </summary>
    private void Update()
    {
        if (this.uLeftTimes.Count > 0)
        {
            for (int i = 0; i < 3; i++)
            {
                this.uLeftTimes[i] = this.uLeftTimes[i] - Time.deltaTime;
                this.JiFengList[i].RemainTimeLable.text = (((((int) (this.uLeftTimes[i] / 3600f)) + ":") + ((((int) (this.uLeftTimes[i] / 60f)) % 60) + ":")) + (((int) this.uLeftTimes[i]) % 60));
                if ((this.uLeftTimes[i] <= 0f) & this.RefreshSwitch)
                {
                    this.RefreshSwitch = false;
                    this.uLeftTimes.Clear();
                    this.DataInSwitch = true;
                    GameApp.GetNetManager().SendReqPointCardsInfo();
                    this.OpenWaiting();
                    break;
                }
            }
        }
    }
}
