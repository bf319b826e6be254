/*
 * Runs the daily dungeon screen: the big dungeon list, the chosen dungeon's difficulty entries, a
 * preview and the fight request. OnOpen wires the buttons and calls SetBigRowData, which lists the
 * dungeons that haven't ended, sorted by order. ClickDungeon fills the difficulty list through
 * SetUnitShow, and ClickUnit updates the preview. GoTiaoZhan checks opening day, race, attempts,
 * level and VIP before sending the request, then remembers the chosen pair in JiyiDungeon and
 * JiyiUnit so the next listing reselects it. CloseThis steps back one layer at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ProtoBuf;
public class DungeonWnd : BaseWnd
{
    /// <summary>
    /// Fight result flag read through isThisDungeonWin; only 2 counts as a win.
    /// </summary>
    public static uint thisTimeDungeonIsWin = 0;

    /// <summary>
    /// Rewards from the last fight response; responeDungeonAward replaces the whole list.
    /// </summary>
    public static List<DBRewardRuleItemData> ResponeAward = new List<DBRewardRuleItemData>();

    public static bool isThisDungeonWin()
    {
        if (thisTimeDungeonIsWin == 2)//胜利
        {
            return true;
        }
        return false;
    }

    public DungeonPanel myDungeonPanel;

    private List<DungeonSingleTemplate> DungeonSingleLi = new List<DungeonSingleTemplate>();

    private List<DungeonSingleUnit> DungeonUnitLi = new List<DungeonSingleUnit>();

    ButtonGroup btnSet = null;

    public DungeonSingleTemplate selectDungeon;

    public DungeonSingleUnit selectUnit;

    /// <summary>
    /// Remembered big dungeon id and SmallThisId from the last fight request; 0 means nothing to
    /// restore.
    /// </summary>
    public uint JiyiDungeon;
    public uint JiyiUnit;

    protected override void OnOpen()
    {

        // With no dungeon data the window closes at once and nothing is built.
        if (DBdungeon.BigDungeonData.Count == 0)
        {
            CloseWnd();
            return;
        }

        if (myDungeonPanel == null)
        {
            myDungeonPanel = WndRootGameobject.transform.Find("DungeonlWndPanel").gameObject.GetComponent<DungeonPanel>();
        }

        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);

        }

        // Handlers are reassigned on every open; peiZhiButton leads to GoZuDui.
        UIEventListener.Get(myDungeonPanel.fightButton).onClick = GoTiaoZhan;
        UIEventListener.Get(myDungeonPanel.peiZhiButton).onClick = GoZuDui;
        UIEventListener.Get(myDungeonPanel.CloseButton).onClick = CloseThis;


        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", CloseThis, 24, 1, false);

        // Stays hidden until a dungeon is picked; SetUnitShow then shows it with the attempt
        // count.
        myDungeonPanel.remainLabelParent.SetActive(false);

        SetBigRowData();



    }

    public void SetBigRowData()
    {
        Debuger.Log(DBdungeon.BigDungeonData.Count + "DBdungeon.BigDungeonData");

        List<FuBenListRow> SinglelistRowLi = new List<FuBenListRow>();

        foreach (var item in DBdungeon.BigDungeonData)
        {
            // Dungeons whose time window has ended (status 2) are left out; ones closed only today
            // stay listed.
            if (sholdShowCondition(item.Value) != 2)//已经结束
            {
                SinglelistRowLi.Add(item.Value);
            }
        }

        // Sorts ascending by order; the int casts allow a negative difference.
        SinglelistRowLi.Sort((FuBenListRow small, FuBenListRow big) =>
                                 {
                                     return (int)small.order - (int)big.order;
                                 });

        foreach (var item in SinglelistRowLi)
        {
            GameObject CardItem = NGUITools.AddChild(myDungeonPanel.prefabPanel.GetComponentInChildren<UIGrid>().gameObject, myDungeonPanel.prefabTemplate.gameObject);
            CardItem.GetComponent<DungeonSingleTemplate>().SetDungeonSingleData(item,myDungeonPanel.RewardIconPrefab.gameObject);

            // Cards stack 195 apart from y = 78, so the first sits at 78 and the second at -117.
            // The position comes from DungeonSingleLi.Count, so that list must be empty when a
            // listing starts.
            CardItem.transform.localPosition = new Vector3(-386, (DungeonSingleLi.Count) * (-195) + 78, 0);

            CardItem.name = item.order.ToString();
            DungeonSingleLi.Add(CardItem.GetComponent<DungeonSingleTemplate>());

            Debuger.Log(sholdShowCondition(item)+ "sholdShowCondition(singleFuBenData)");
            
            // The first listed card becomes the default selection without opening its difficulty
            // list.
            if (selectDungeon == null)
            {
              selectDungeon=CardItem.GetComponent<DungeonSingleTemplate>();
            }

            UIEventListener.Get(CardItem).onClick = ClickDungeon;

          
                // After a fight, reopening reselects the remembered dungeon and shows its
                // difficulties.
                if (JiyiDungeon == item.FubenID)
                {
                    ClickDungeon(CardItem);
                }

            if (sholdShowCondition(item) == 1)
            {
            }
        }
    }

    private void ClickDungeon(GameObject go)
    {
        selectDungeon = go.GetComponent<DungeonSingleTemplate>();

        SetUnitShow();
    }

    private void GoZuDui(GameObject go)
    {
        // Hides this window instead of closing it, so its lists and selection remain for when it
        // is shown again.
        if (GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsClose())
        {
         GameApp.GetUIManager().OpenWnd("ZuDuiWnd", true, true, eUILayer.MaxLayer);

            WndRootGameobject.SetActive(false);
        }
    
    }

    void forBitClick(GameObject go)
    {
       
        // Shows the same notice GoTiaoZhan gives for a dungeon that is closed today or has ended.
        GameApp.GetUIManager().PopNotifyMessageWnd("29342", true, null);
    }

    void SetUnitShow()
    {
        // Cleared so that the first entry built below becomes the selection.
        selectUnit = null;
        myDungeonPanel.PrefabUnitPanel.SetActive(true);

          // Only the part before ^ is used as the big title.
          if (selectDungeon.myBigRow.title.Contains("^"))
          {
              string[] Str = selectDungeon.myBigRow.title.Split('^');
              myDungeonPanel.BigTitle.text = Str[0];
          }
          else
          {
              myDungeonPanel.BigTitle.text = selectDungeon.myBigRow.title;
          }
     

        myDungeonPanel.remainLabelParent.SetActive(true);

        Debuger.Log(selectDungeon.myBigRow.times + "@@" + DBdungeon.everyDungeonRemain[selectDungeon.myBigRow.FubenID] + "@@" + GameApp.GetLocalization().GetText("UILocal", 28513) + (selectDungeon.myBigRow.times - DBdungeon.everyDungeonRemain[selectDungeon.myBigRow.FubenID])+"/"+ selectDungeon.myBigRow.times);


        // everyDungeonRemain counts attempts made, so the label shows times minus it; for example,
        // times 5 with 2 made shows 3/5.
        myDungeonPanel.remainLabelParent.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28513) + (selectDungeon.myBigRow.times - DBdungeon.everyDungeonRemain[selectDungeon.myBigRow.FubenID]) + "/" + selectDungeon.myBigRow.times;


        // The previous dungeon's entries are destroyed before the new ones are built.
        if (DungeonUnitLi.Count > 0)
        {
            foreach (var item in DungeonUnitLi)
            {
                DestroyImmediate(item.gameObject);
            }
        }

        DungeonUnitLi.Clear();

        foreach (var item in DBdungeon.SmallDungeonData[selectDungeon.myBigRow.FubenID])
        {
            GameObject CardItem = NGUITools.AddChild(myDungeonPanel.PrefabUnitPanel.GetComponentInChildren<UIGrid>().gameObject, myDungeonPanel.prefabUnit.gameObject);
            CardItem.GetComponent<DungeonSingleUnit>().SetNanDu(item, (int)item.SmallThisId);
            DungeonUnitLi.Add(CardItem.GetComponent<DungeonSingleUnit>());

            // True only for the first entry, which is selected and previewed at once.
            if (selectUnit == null)
            {
                selectUnit = DungeonUnitLi[0];
                ClickUnit(selectUnit.gameObject);
            }


            UIEventListener.Get(CardItem).onClick = ClickUnit;
        }

        // Lays out the new entries once all of them have been added.
        myDungeonPanel.PrefabUnitPanel.GetComponentInChildren<UIGrid>().Reposition();


        // JiyiUnit is used as a 1-based position in DungeonUnitLi, so SmallThisId values must
        // match list order.
        if (JiyiUnit != 0 && JiyiDungeon == selectDungeon.myBigRow.FubenID)
        {
            ClickUnit(DungeonUnitLi[(int)JiyiUnit - 1].gameObject);
        }
    }

    private void ClickUnit(GameObject go)
    {
        // The previous entry loses its highlight before the new one gets it; with none selected,
        // only the new one is lit.
        if (selectUnit == null)
        {
            selectUnit = go.GetComponent<DungeonSingleUnit>();
        }
        else
        {
            selectUnit.SelectThisUnit(false);
            selectUnit = go.GetComponent<DungeonSingleUnit>(); 
        }
        selectUnit.SelectThisUnit(true);

        myDungeonPanel.PreviewUnit.SetDungeonSingleData(selectUnit.mySmallRow,myDungeonPanel.RewardIconPrefab.gameObject);

      
    }

  

    void GoTiaoZhan(GameObject go)
    {
        string SendStr = string.Empty;

        // Checks run in order, and the first failure shows its notice and stops: not open today or
        // ended, team race, attempts used up, level, then VIP.
        if (sholdShowCondition(selectDungeon.myBigRow) == 1|| sholdShowCondition(selectDungeon.myBigRow) == 2)
        {

            GameApp.GetUIManager().PopNotifyMessageWnd("29342", true, null);

            return;
        }

        // fighttype is passed as the required race, and its notice text is key 28505 plus that
        // value.
        if (!JustRaceComfirm((int)selectDungeon.myBigRow.fighttype))
        {
            string FightTypeStr = GameApp.GetLocalization().GetText("UILocal", (int)selectDungeon.myBigRow.fighttype + 28505);
            GameApp.GetUIManager().PopNotifyMessageWnd(FightTypeStr, true, null);
            return;
        }


        if (DBdungeon.everyDungeonRemain[selectDungeon.myBigRow.FubenID] >= selectDungeon.myBigRow.times)
        {

            GameApp.GetUIManager().PopNotifyMessageWnd("29343", true, null);

            return;
        }

        if (GameApp.GetMainRole().Level < selectUnit.mySmallRow.playerlevel)
        {
            SendStr = GameApp.GetLocalization().GetText("TipsLocal", 29272) + selectUnit.mySmallRow.playerlevel;
            GameApp.GetUIManager().PopNotifyMessageWnd(SendStr, true, null);
            return;
        }

        if (GameApp.GetMainRole().VIPLevel < selectUnit.mySmallRow.VIP)
        {
            SendStr = GameApp.GetLocalization().GetText("TipsLocal", 29273) + selectUnit.mySmallRow.VIP;
            GameApp.GetUIManager().PopNotifyMessageWnd(SendStr, true, null);
            return;
        }

        // The chosen ids are remembered only after a request is sent, so a later listing can
        // reselect them. responeDungeonAward closes the WaitingWnd opened here.
        GameApp.GetNetManager().ReqDoDayFightMsg(selectUnit.mySmallRow.BigFubenID, selectUnit.mySmallRow.SmallThisId);

        JiyiDungeon=selectUnit.mySmallRow.BigFubenID;
        JiyiUnit=selectUnit.mySmallRow.SmallThisId;

        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    void GoPeiZhi(GameObject go)
    {
        LevelDBData SendData = new LevelDBData();


        // Expects at least twelve entries in both cardID and cardLevels; slot n takes entry n-1.
        SendData.Card1ID = (int)selectUnit.mySmallRow.cardID[0];
        SendData.Card2ID = (int)selectUnit.mySmallRow.cardID[1];
        SendData.Card3ID = (int)selectUnit.mySmallRow.cardID[2];
        SendData.Card4ID = (int)selectUnit.mySmallRow.cardID[3];
        SendData.Card5ID = (int)selectUnit.mySmallRow.cardID[4];
        SendData.Card6ID = (int)selectUnit.mySmallRow.cardID[5];
        SendData.Card7ID = (int)selectUnit.mySmallRow.cardID[6];
        SendData.Card8ID = (int)selectUnit.mySmallRow.cardID[7];
        SendData.Card9ID = (int)selectUnit.mySmallRow.cardID[8];
        SendData.Card10ID = (int)selectUnit.mySmallRow.cardID[9];
        SendData.Card11ID = (int)selectUnit.mySmallRow.cardID[10];
        SendData.Card12ID = (int)selectUnit.mySmallRow.cardID[11];
        SendData.Card1Level = (int)selectUnit.mySmallRow.cardLevels[0];
        SendData.Card2Level = (int)selectUnit.mySmallRow.cardLevels[1];
        SendData.Card3Level = (int)selectUnit.mySmallRow.cardLevels[2];
        SendData.Card4Level = (int)selectUnit.mySmallRow.cardLevels[3];
        SendData.Card5Level = (int)selectUnit.mySmallRow.cardLevels[4];
        SendData.Card6Level = (int)selectUnit.mySmallRow.cardLevels[5];
        SendData.Card7Level = (int)selectUnit.mySmallRow.cardLevels[6];
        SendData.Card8Level = (int)selectUnit.mySmallRow.cardLevels[7];
        SendData.Card9Level = (int)selectUnit.mySmallRow.cardLevels[8];
        SendData.Card10Level = (int)selectUnit.mySmallRow.cardLevels[9];
        SendData.Card11Level = (int)selectUnit.mySmallRow.cardLevels[10];
        SendData.Card12Level = (int)selectUnit.mySmallRow.cardLevels[11];


        // Runs only when the monster info isn't already shown: it opens and both lists hide, which
        // CloseThis undoes.
        if (!myDungeonPanel.monsterInfoWndComp.gameObject.activeInHierarchy)
        {
            myDungeonPanel.monsterInfoWndComp.gameObject.SetActive(true);
            myDungeonPanel.monsterInfoWndComp.InitMonsterInfo(SendData, null);

            myDungeonPanel.PrefabUnitPanel.gameObject.SetActive(false);
            myDungeonPanel.prefabPanel.gameObject.SetActive(false);
        }
    }

    void CloseThis(GameObject go)
    {
        // Each call backs out one layer: the monster info first, then the difficulty list, then
        // the window itself.
        if (myDungeonPanel.monsterInfoWndComp.gameObject.activeInHierarchy)
        {
            myDungeonPanel.monsterInfoWndComp.gameObject.SetActive(false);

            myDungeonPanel.PrefabUnitPanel.gameObject.SetActive(true);
            myDungeonPanel.prefabPanel.SetActive(true);
        }
        else if (myDungeonPanel.PrefabUnitPanel.activeInHierarchy)
        {
            myDungeonPanel.PrefabUnitPanel.SetActive(false);
        }
        else if (IsOpen())
        {
            CloseWnd();
           
            // Leaving returns to AthleticsWnd, showing it if it is still open or opening it
            // otherwise, and forgets the remembered selection.
            AthleticsWnd Athletic = GameApp.GetUIManager().GetWnd("AthleticsWnd") as AthleticsWnd;

            if (Athletic.IsOpen())
            {

                Athletic.WndRootGameobject.SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd("AthleticsWnd", true, true, eUILayer.MaxLayer);
            }

            JiyiDungeon = 0;
            JiyiUnit = 0;
        }
    }

    public void ReciveFight()
    {
        BattleScene myBattleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        myBattleScene.SetBattleType(BattleType.eDungeon);
        // The big row's pic is used as the map id to find the level, and that level's scene is
        // loaded.
        myBattleScene.GoSubScene(DBManager.GetDBLevel().GetLevelDBDataBymapID((int)selectDungeon.myBigRow.pic).SceneName);
       
    }

    public void responeDungeonAward(List<DBRewardRuleItemData> GetData)
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()
            && GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

        // Replaces the static list's contents rather than appending, so only the latest rewards
        // remain.
        ResponeAward.Clear();
        ResponeAward.AddRange(GetData);
    }

    protected override void OnBeforeClose()
    {
        // Destroys every spawned entry and empties both lists so the next OnOpen builds from
        // scratch; SetBigRowData positions cards by DungeonSingleLi.Count.
        if (DungeonUnitLi.Count > 0)
        {
            foreach (var item in DungeonUnitLi)
            {
                DestroyImmediate(item.gameObject);
            }
        }

        DungeonUnitLi.Clear();

        if (DungeonSingleLi.Count > 0)
        {
            foreach (var item in DungeonSingleLi)
            {
                DestroyImmediate(item.gameObject);
            }
        }
        DungeonSingleLi.Clear();
    }


    /// <summary>
    /// Returns 0 when playable, 1 when a weekly dungeon is closed today and 2 when a timed one has
    /// ended. For timetype 0, openday is read as bits, lowest first: 6 is 110, reversed 011, which
    /// gives days 1 and 2 (Monday and Tuesday). Each call rebuilds OpenWeekStr, which
    /// DungeonSingleUnit reads.
    /// </summary>
    public int sholdShowCondition(FuBenListRow FuBenlistSmallRow)
    {
        if (FuBenlistSmallRow.timetype == 0)
        {
            Debuger.Log(FuBenlistSmallRow.openday + " System.Convert.ToString(FuBenlistSmallRow.openday, 2)"
                + System.Convert.ToString(FuBenlistSmallRow.openday, 2));
            List<string> copyOpenweek=new List<string>();

            foreach (char letter in System.Convert.ToString(FuBenlistSmallRow.openday, 2))
            {
                copyOpenweek.Add(letter.ToString());
            }

            // Reversing puts the lowest bit at index 0, so index i lines up with day number i from
            // GetDayOfWeek.
            copyOpenweek.Reverse();

            

            FuBenlistSmallRow.OpenWeekStr.Clear();

            int index=0;

            foreach (var item in copyOpenweek)
            {
                if (item == "1")
                {
                    FuBenlistSmallRow.OpenWeekStr.Add(index);
                }
                index++;
            }
            foreach (var item in FuBenlistSmallRow.OpenWeekStr)
            {
                if (GetDayOfWeek() == item )
                {
                    return 0;
                }
            }
            return 1;
        }
        else
        {
            // Timed dungeons last holdtime hours from opentime; after that they report 2,
            // otherwise 0, and never 1.
            if (GlobalSetting.UServerTime - FuBenlistSmallRow.opentime > FuBenlistSmallRow.holdtime*3600)
            {
                return 2;
            }
            else 
            {
                return 0;

            }
        }
    }

    public int GetDayOfWeek()
    {
        // Maps server time, converted to local time, to 1 for Monday through 7 for Sunday, unlike
        // DayOfWeek, where Sunday is 0.
        string getDayWeek = CommonFunc.SecondsToLocalTime(GlobalSetting.UServerTime).DayOfWeek.ToString();
        switch (getDayWeek)
        {
            case ("Monday"):
                return 1;
            case ("Tuesday"):
                return 2;
            case ("Wednesday"):
                return 3;
            case ("Thursday"):
                return 4;
            case ("Friday"):
                return 5;
            case ("Saturday"):
                return 6;
            case ("Sunday"):
                return 7;
            default:
                return 0;
        }
    }

    public bool JustRaceComfirm(int RaceNeed)
    {
        List<int> ThisRaceLi = new List<int>();
        foreach (var item in CardData.Instance().GetCardDic())
        {
            // Only cards with a battle slot above 0 are counted.
            if (item.Value.m_iBattledLocation>0)
            {
                ThisRaceLi.Add(item.Value.DBData.Race);
            }
        }
        // RaceNeed 0 accepts any team.
        if (RaceNeed==0)
        {
            return true;
        }

     // Every counted card must match. For example, needing race 3 with races 3, 3, 2 fails, and a
     // team with no counted cards passes.
     foreach (var item in ThisRaceLi)
        {
            if (RaceNeed != item)
            {
                return false;
            }
        }

     return true;

    }

    public void clearJiYiData()
    {
        // Same reset that CloseThis does when leaving the window.
        JiyiDungeon = 0;
        JiyiUnit = 0;
    }
}
