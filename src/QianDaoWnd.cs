/*
 * Runs a monthly sign-in reward window fed by public static lists that ClearData empties. OnOpen
 * spawns one reward item per month entry, marks signed days as claimed or claimable, scrolls to
 * the first claimable day and builds the row for the next unclaimed cumulative reward. Clicking a
 * claimable item opens a waiting window and sends a pick request; OnResponeAward records the
 * claim, updates the items and shows the shared reward window. OpenMyWnd hides the HUD and sets
 * the culling mask, and OnBeforeClose destroys spawned items and restores both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QianDaoWnd : BaseWnd
{
    public UIGrid BigParent;
    public UIGrid SmallParent;
    public GameObject prefabAward;
    public UILabel BigTitle_;
    public UILabel PercentLabel_;
    /// <summary>
    /// Index 0 is a placeholder so thisMonth 1 to 12 indexes its month directly.
    /// </summary>
    private string[] strMonth = { "Null", "Jan.", "Feb.", "Mar.", "Apr.", "May.", "Jun.", "Jul.", "Aug.", "Sep.", "Oct.", "Nov.", "Dec." };
    public List<GameObject> allBigAwardLi = new List<GameObject>();
    public List<GameObject> SmallAwardLi = new List<GameObject>();
    public static List<MonthQianDaoData> myMonthQianDaoDataLi = new List<MonthQianDaoData>();
    public static List<LeiJiQianDaoData> myLeiJiQianDaoDataLi = new List<LeiJiQianDaoData>();
    public static List<uint> monthAlreadyGetLi = new List<uint>();
    public static List<uint> LeiAlreadyGetLi = new List<uint>();
    public static uint AlreadySignDay = 0;     //月签到的累计天数
    public static uint AlreadyLeiJi = 0;       //这个月累计签到登录的天数
    public static uint thisMonth = 0;
    public static bool isFromHud = false;
    /// <summary>
    /// First cumulative entry whose ID is not in LeiAlreadyGetLi, or null when none is found; read
    /// when sending a cumulative claim.
    /// </summary>
    public LeiJiQianDaoData NowLeiJiChose = null;


    protected override void OnOpen()
    {
        // With no month data there is nothing to show, so the window closes before building
        // anything.
        if(myMonthQianDaoDataLi.Count == 0)
        {
            CloseWnd();
            return;
        }
        else
        {
            theFirstIndex = 0;
        }
        // OnBeforeClose nulls btnSet, so each open adds a fresh button group.
        if (btnSet == null)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject.gameObject,
               GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8",
            "FanHui", CloseThis, 24f, 1f, false);

        BigParent = WndRootGameobject.transform.Find("DungeonlWndPanel/BigPanel/GridPanel").GetComponent<UIGrid>();
        SmallParent = WndRootGameobject.transform.Find("DungeonlWndPanel/SmallPanel/GridPanel").GetComponent<UIGrid>();
        prefabAward = WndRootGameobject.transform.Find("SingleRewardTemplate").gameObject;
        BigTitle_ = WndRootGameobject.transform.Find("DungeonlWndPanel/BitTitle_").GetComponent<UILabel>();
        PercentLabel_ = WndRootGameobject.transform.Find("DungeonlWndPanel/percentLabel_").GetComponent<UILabel>();
        // Items are added in list order, so allBigAwardLi[i - 1] below is taken as the item for
        // day i.
        foreach(MonthQianDaoData Mon in myMonthQianDaoDataLi)
        {
            GameObject go = NGUITools.AddChild(BigParent.gameObject, prefabAward);
            go.GetComponent<BlueRewardItemControl>().Init();
            go.GetComponent<BlueRewardItemControl>().SetData(Mon.AwardData);
            go.GetComponent<BlueRewardItemControl>().OnClick = ClickTou;
            go.GetComponent<QianDaoUnit>().SetVipShow(Mon.vip, Mon.ID);
            go.GetComponent<QianDaoUnit>().setNameHide();
            go.name = Mon.ID.ToString();
            allBigAwardLi.Add(go);
        }

        BigTitle_.text = strMonth[thisMonth] + " " + GameApp.GetLocalization().GetText("UILocal", 28535);

        // Days 1 through AlreadySignDay are signed; a day in monthAlreadyGetLi shows as claimed,
        // otherwise it glows and claims on click, and theFirstIndex keeps the earliest such day (0
        // when none). AlreadySignDay must not exceed the item count.
        for (uint i = 1; i <= AlreadySignDay; ++i )
        {
            if(monthAlreadyGetLi.Contains(i))
            {
                allBigAwardLi[(int)i - 1].GetComponent<QianDaoUnit>().SetAlreadyGot();
            }
            else
            {
                allBigAwardLi[(int)i - 1].GetComponent<QianDaoUnit>().SetEffectOn();
                UIEventListener.Get(allBigAwardLi[(int)i - 1]).onClick = SendGotMonthAward;
                if(theFirstIndex == 0)
                {
                    theFirstIndex = (int)i;
                }
            }
        }
        // Scrolls to the row holding theFirstIndex, using integer division by 4 and 115 units per
        // row: for day 9, (9 - 1) / 4 = 2 gives y = -32 + 230 = 198 and a clip offset of -230; for
        // 0, (0 - 1) / 4 truncates to 0, leaving the top row.
        BigParent.transform.parent.localPosition = new Vector3(72, (float)(-32 + (theFirstIndex - 1) / 4 * 115),-1);
        BigParent.transform.parent.GetComponent<UIPanel>().clipRange = new Vector4(0, (theFirstIndex-1) / 4 * -115, 500, 370);
        SetLeiJiBase();

        //判断实际是否要显示
        if(AlreadySignDay == monthAlreadyGetLi.Count && (NowLeiJiChose == null || AlreadyLeiJi < NowLeiJiChose.day) && !isFromHud)
        {
            // Reached when nothing can be claimed: the claimed count equals the signed days and no
            // cumulative reward has reached its day; opening from the HUD skips this once, since
            // isFromHud is reset below.
            CloseWnd();
            return;
        }
        else
        {
            if(isFromHud)
            {
                isFromHud = false;
            }
        }

        // Also closes while the guide window is open and active; FixedUpdate repeats this check
        // while open.
        if (GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen() && GameApp.GetUIManager().GetWnd("GuideWnd").WndRootGameobject.activeInHierarchy)
        {
            CloseWnd();
            return;
        }
    }

    void ClickTou(uint id)
    {
        
        // Opens the preview window for the clicked reward's id on the top layer.
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewDBInit((int)id, false);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "QianDaoWnd");

    }

    private void CloseThis(GameObject go)
    {
        CloseWnd();
    }

    protected override void OnClose()
    {
       
    }

    /// <summary>
    /// Destroys earlier cumulative items, picks the first unclaimed entry in list order and spawns
    /// an item for each of its rewards with a nonzero type. Items glow and claim on click only once
    /// AlreadyLeiJi reaches the entry's day.
    /// </summary>
    void SetLeiJiBase()
    {
        if (SmallAwardLi.Count > 0)
        {
            foreach(GameObject go in SmallAwardLi)
            {
                DestroyImmediate(go);
            }
        }
        SmallAwardLi.Clear();
        NowLeiJiChose = null;
        foreach (LeiJiQianDaoData LIHui in myLeiJiQianDaoDataLi)
        {
            if(!LeiAlreadyGetLi.Contains(LIHui.ID))
            {
                NowLeiJiChose = LIHui;
                //开始生成列表
                foreach(DBRewardRuleItemData DBreward in LIHui.LeiAward)
                {
                    if(DBreward.type != 0 )
                    {
                        GameObject go = NGUITools.AddChild(SmallParent.gameObject, prefabAward);
                        go.GetComponent<BlueRewardItemControl>().Init();
                        go.GetComponent<BlueRewardItemControl>().SetData(DBreward);
                        go.GetComponent<BlueRewardItemControl>().OnClick = ClickTou;
                        go.GetComponent<QianDaoUnit>().SetVipShow(LIHui.vip, LIHui.ID);
                        go.GetComponent<QianDaoUnit>().setNameHide();
                        go.name = LIHui.ID.ToString();
                        SmallAwardLi.Add(go);
                        if (AlreadyLeiJi >= NowLeiJiChose.day)
                        {
                            go.GetComponent<QianDaoUnit>().SetEffectOn();
                            UIEventListener.Get(go).onClick = SendGotLeiJiAward;
                        }
                    }
                }
                // Only one entry is shown at a time.
                break;
            }
        }
        if (NowLeiJiChose != null)
        {
            // Shows progress, e.g. 5 of 7 days as "5/7"; when no entry is chosen the label keeps
            // its previous text.
            PercentLabel_.text = AlreadyLeiJi.ToString() + "/" + NowLeiJiChose.day;
        }

        SmallParent.Reposition();
    }

    public void SendGotMonthAward(GameObject go)
    {
        OpenWaitting();
        // Type 1 is a month-day claim for the clicked unit's NowID.
        GameApp.GetNetManager().SendReqPickLoginSignRewardMsg(1, go.GetComponent<QianDaoUnit>().NowID);
    }

    public void SendGotLeiJiAward(GameObject go)
    {
        OpenWaitting();
        // Type 2 claims the current cumulative entry by its ID, whichever of its items was
        // clicked.
        GameApp.GetNetManager().SendReqPickLoginSignRewardMsg(2, NowLeiJiChose.ID);
    }

    public void OpenWaitting()
    {
        // Opens the waiting window only if it is closed, so repeated clicks don't stack it.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    private void _CloseWaitingWnd()
    {
        WaitingWnd Wait = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (Wait.IsOpen())
        {
            Wait.CloseWnd();
        }
    }
    public void OpenMyWnd()
    {
        _CloseWaitingWnd();
        GameApp.GetScenesManager().SetCullingMask();
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
        }
        GameApp.GetUIManager().OpenWnd("QianDaoWnd", true, true, eUILayer.MaxLayer);
    }

    /// <summary>
    /// For type 1, Day indexes allBigAwardLi as in OnOpen and that item is set claimed with its
    /// click handler removed; for type 2, Day is stored with the cumulative IDs and SetLeiJiBase
    /// moves on to the next unclaimed entry. The Contains checks record each claim once.
    /// </summary>
    public void OnResponeAward(uint type, uint Day, List<DBRewardRuleItemData> myAward)
    {
        //判断是那个
        if(type == 1)
        {
            if(!monthAlreadyGetLi.Contains(Day))
                monthAlreadyGetLi.Add(Day);
            allBigAwardLi[(int)Day - 1].GetComponent<QianDaoUnit>().SetAlreadyGot();
            allBigAwardLi[(int)Day - 1].GetComponent<QianDaoUnit>().SetEffectOff();
            UIEventListener.Get(allBigAwardLi[(int)Day - 1]).onClick = null;
        }
        if (type == 2)
        {
            if(!LeiAlreadyGetLi.Contains(Day))
                LeiAlreadyGetLi.Add(Day);
            SetLeiJiBase();
        }
        //调用通用奖励界面

        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
        string title = GameApp.GetLocalization().GetText("UILocal", 50268);
        ActiveRewardWnd.Instance.Show(title, myAward, ActiveRewardWnd.WinStyle.Blue);
    }

    protected override void OnBeforeClose()
    {
        // Destroys every spawned item and clears both lists so the next OnOpen starts empty, then
        // reverses OpenMyWnd's culling mask and HUD changes.
        NowLeiJiChose = null;
        BigParent = null;
        SmallParent = null;
        prefabAward = null;
        foreach (GameObject go in allBigAwardLi)
        {
            DestroyImmediate(go);
        }
        allBigAwardLi.Clear();

        foreach (GameObject go in SmallAwardLi)
        {
            DestroyImmediate(go);
        }
        SmallAwardLi.Clear();

        GameApp.GetScenesManager().ResetCullingMask();
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
        btnSet = null;
    }

    public static void ClearData()
    {
        thisMonth = 0;
        myMonthQianDaoDataLi.Clear();
        myLeiJiQianDaoDataLi.Clear();
        monthAlreadyGetLi.Clear();
        LeiAlreadyGetLi.Clear();
        AlreadySignDay = 0;     //月签到的累计天数
        AlreadyLeiJi = 0;       //这个月累计签到登录的天数
    }

    /// <summary>
    /// Same test as OnOpen's early close without the HUD exception: false when no cumulative entry
    /// is chosen, or when claimed days match signed days and the cumulative threshold is not
    /// reached.
    /// </summary>
    public bool CanGetReward()
    {
        foreach (LeiJiQianDaoData LIHui in myLeiJiQianDaoDataLi)
        {
            if(!LeiAlreadyGetLi.Contains(LIHui.ID))
            {
                NowLeiJiChose = LIHui;
                break;
            }
        }

        if(NowLeiJiChose == null)
        {
            return false;
        }
        if(AlreadySignDay == monthAlreadyGetLi.Count && AlreadyLeiJi < NowLeiJiChose.day)
        {
            return false;
        }
        return true;
    }
    ButtonGroup btnSet;
    private int theFirstIndex;
    public override void FixedUpdate()
    {
        if (IsOpen())
        {
            if(GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen() && GameApp.GetUIManager().GetWnd("GuideWnd").WndRootGameobject.activeInHierarchy)
            {
                CloseWnd();
            }
        }
    }
}
