/*
 * Drives the star progress bar of a map's reward screen: each chest icon and star-count label is
 * placed along a 678-unit bar by its star threshold, and each chest's sprite and click handler are
 * set from its claim state. MapStarUpdateInfo rebuilds everything and sorts every chest GameObject
 * into either CanSendAwardObj (claimable) or NoAwardObj (preview only). Clicking a claimable chest
 * runs SendGetAward, which remembers the chest in NowClickAwardObj and sends the request.
 * ResponeForProTo must then follow for that same chest; it moves the chest into the preview set
 * and marks its reward id as claimed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapStarAwardPanel : MonoBehaviour
{
    public UISprite slider;
    public List<GameObject> StarNumLi = new List<GameObject>();
    public List<UISprite> BaoXiangLi = new List<UISprite>();

    /// <summary>
    /// Chest whose claim request is in flight; set by SendGetAward and read by ResponeForProTo, and
    /// reset to null whenever the panel is rebuilt.
    /// </summary>
    GameObject NowClickAwardObj;
    float thisMapMaxStar = 0;
    float NowStar = 0;

    /// <summary>
    /// Keys are chest GameObjects, values the reward row they represent; a chest sits in exactly
    /// one of these two maps after a rebuild.
    /// </summary>
    Dictionary<GameObject, DBGateAwardData> CanSendAwardObj = new Dictionary<GameObject, DBGateAwardData>();
    Dictionary<GameObject, DBGateAwardData> NoAwardObj = new Dictionary<GameObject, DBGateAwardData>();

    public void MapStarUpdateInfo(int GetMapID)
    {
        // Index into both BaoXiangLi and StarNumLi, advanced once per reward of this map, so both
        // lists need at least as many entries as the map has rewards.
        int i = 0;
        NowClickAwardObj = null;

        foreach (var NowWidget in BaoXiangLi)
        {
            NowWidget.gameObject.GetComponent<TweenScale>().enabled = false;
            NowWidget.gameObject.SetActive(false);
        }

        foreach (var NowWidget in StarNumLi)
        {
            NowWidget.SetActive(false);
        }

        CanSendAwardObj.Clear();
        NoAwardObj.Clear();

        thisMapMaxStar = DBManager.GetDBLevel().GetMaxStarsByMapID(GetMapID);
        NowStar = CountMapStar(GetMapID);

        // Zero stars hides the bar; otherwise its width is 678 scaled by the star ratio, e.g. 6 of
        // 9 stars gives 678*6/9 = 452.
        if (NowStar == 0)
            slider.gameObject.SetActive(false);
        else
        {
            slider.gameObject.SetActive(true);
            slider.transform.localScale = new Vector3(678 * NowStar / thisMapMaxStar, 15, 1);
        }

        foreach (var NowGateReward in DBMapRewardData.newGateRewardDic)
        {
            if (NowGateReward.Value.gateid == GetMapID)
            {
                //先前開過箱子時替換掉字串 只放開著的箱型
                if (BaoXiangLi[i].GetComponent<UISprite>().spriteName.Contains("Open"))
                {
                    // Sprite names of claimed chests are the base name with an "Open" prefix;
                    // stripping it first keeps the prefix from piling up across rebuilds.
                    BaoXiangLi[i].GetComponent<UISprite>().spriteName = BaoXiangLi[i].GetComponent<UISprite>().spriteName.Replace("Open", string.Empty);
                    BaoXiangLi[i].GetComponent<UISprite>().MakePixelPerfect();
                }

                BaoXiangLi[i].gameObject.SetActive(true);
                // Bar runs from -339 to +339, so a chest at 3 of 9 stars sits at -339 + 678*3/9 =
                // -113.
                BaoXiangLi[i].gameObject.transform.localPosition = new Vector3(-339 + 678 * (float)NowGateReward.Value.starNum / thisMapMaxStar, -360, 0);

                // Claimable only when the map's stars reach the threshold and the reward id is not
                // yet in the claimed list; claimable chests pulse via TweenScale.
                if (NowStar >= NowGateReward.Value.starNum && !DBMapRewardData.mapRewardAlreadyGetDic.Contains((int)NowGateReward.Value.id))
                {//可以領取
                    BaoXiangLi[i].GetComponent<TweenScale>().enabled = true;

                    UIEventListener.Get(BaoXiangLi[i].gameObject).onClick = SendGetAward;
                    CanSendAwardObj.Add(BaoXiangLi[i].gameObject, NowGateReward.Value);
                }
                else //星數不可領取 或星數條件已領 都只做預覽
                {
                    if (DBMapRewardData.mapRewardAlreadyGetDic.Contains((int)NowGateReward.Value.id))
                    {//已領的箱子 開啟圖案
                        // Restores the "Open" prefix removed above, so claimed chests show the
                        // opened sprite.
                        BaoXiangLi[i].GetComponent<UISprite>().spriteName = "Open" + BaoXiangLi[i].GetComponent<UISprite>().spriteName;
                        BaoXiangLi[i].GetComponent<UISprite>().MakePixelPerfect();
                    }

                    UIEventListener.Get(BaoXiangLi[i].gameObject).onClick = JustPreviewAwawrd;
                    NoAwardObj.Add(BaoXiangLi[i].gameObject, NowGateReward.Value);
                }

                StarNumLi[i].gameObject.SetActive(true);
                StarNumLi[i].GetComponentInChildren<UILabel>().text = NowGateReward.Value.starNum.ToString();
                StarNumLi[i].transform.localPosition = new Vector3(-339 + 678 * (float)NowGateReward.Value.starNum / thisMapMaxStar, -367f, 0);

                i++;
            }
        }
    }

    void SendGetAward(GameObject go)
    {
        // Re-checks the star threshold, so a stale handler on a chest no longer in the claimable
        // map does nothing.
        if (CanSendAwardObj.ContainsKey(go) && NowStar >= CanSendAwardObj[go].starNum)
        {
            NowClickAwardObj = go;
            // Reward id is narrowed to a byte for the request.
            GameApp.GetNetManager().SendReqDoActGateAward((byte)CanSendAwardObj[go].id);
            WaitingWnd WaitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (WaitWnd.IsClose())
            {
                //需要等待 则打开等待面板
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true);
            }
        }
    }

    /// <summary>
    /// Handles the server's reply to SendGetAward; it relies on NowClickAwardObj still holding the
    /// clicked chest and on that chest still being in CanSendAwardObj.
    /// </summary>
    public void ResponeForProTo(int RewardiD)
    {
        // 关闭Waiting
        WaitingWnd WaitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (WaitWnd.IsOpen())
        {
            WaitWnd.CloseWnd();
        }

        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true);
        string title = GameApp.GetLocalization().GetText("UILocal", 50268);
        ActiveRewardWnd.Instance.Show(title, DBMapRewardData.newGateRewardDic[RewardiD].awardList, ActiveRewardWnd.WinStyle.Blue);

        NowClickAwardObj.GetComponent<TweenScale>().enabled = false;
        NowClickAwardObj.GetComponent<UISprite>().spriteName = "Open" + NowClickAwardObj.GetComponent<UISprite>().spriteName;
        NowClickAwardObj.GetComponent<UISprite>().MakePixelPerfect();

        // Must run before the Remove below, because it reads the reward row out of
        // CanSendAwardObj.
        NoAwardObj.Add(NowClickAwardObj, CanSendAwardObj[NowClickAwardObj]);

        UIEventListener.Get(NowClickAwardObj).onClick = JustPreviewAwawrd;

        CanSendAwardObj.Remove(NowClickAwardObj);

        // Guards against adding the same id twice to the claimed list.
        if (!DBMapRewardData.mapRewardAlreadyGetDic.Contains(RewardiD))
        {
            DBMapRewardData.mapRewardAlreadyGetDic.Add(RewardiD);
        }

        ZhandouWnd NowZhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
        NowZhandouWnd.RestMiniMapStarBox();
    }

    void JustPreviewAwawrd(GameObject go)
    {
        if (NoAwardObj.ContainsKey(go))
        {
            string title = string.Empty;
            // Already-claimed chests only pop a notice; unclaimed ones, which lack the stars, open
            // the reward window silently to preview the awards.
            if (DBMapRewardData.mapRewardAlreadyGetDic.Contains((int)NoAwardObj[go].id))
            {
                title = GameApp.GetLocalization().GetText("UILocal", 28145);
                GameApp.GetUIManager().PopNotifyMessageWnd(title, true, null);
                return;
            }

            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true);
            title = GameApp.GetLocalization().GetText("UILocal", 28028);
            ActiveRewardWnd.Instance.ShowWithNoMusic(title, NoAwardObj[go].awardList, ActiveRewardWnd.WinStyle.Blue);
        }
    }

    /// <summary>
    /// Sums the stars of every level entry whose level record belongs to the given map; a map with
    /// no matching levels yields 0.
    /// </summary>
    public int CountMapStar(int NowMap)
    {
        int output = 0;

        foreach (var NowData in LevelData.Instance().GetDataDic())
        {
            if (DBManager.GetDBLevel().GetLevelDBDataByID((int)NowData.Key).MapID == NowMap)
            {
                output += NowData.Value.GetStarNum();
            }
        }

        return output;
    }
}
