/*
 * Shows a pop-up of sort choices for one of three categories and writes the picked id back to
 * static sortText fields. CardSortInit must run first: it records the category and the calling
 * window's name, shows one button group and maps each collider child to the integer in its name. A
 * click goes to YesPress, which looks up the id; YesSend then stores it by category, refreshes the
 * calling window and closes. Both close paths clear the button map so a later init can add the
 * same objects again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardSort : MonoBehaviour
{
    public static CardSort Instance;
    public GameObject RaceParent;
    public GameObject RankParent;
    public GameObject OtherParent;
    public GameObject BackGround;
    private string GobackInitString;
    private int SortId;
    private int SortType;
    List<string> Race = new List<string>();
    List<string> StarRank = new List<string>();
    List<string> otherRank = new List<string>();
    /// <summary>
    /// Maps each selectable button to the id parsed from its name; filled by the three *Sort
    /// methods and emptied on close.
    /// </summary>
    Dictionary<GameObject, int> SelectButtonList = new Dictionary<GameObject, int>();
    void Awake()
    {
        Instance = this;
        Race = sortText.GetRaceStr();
        StarRank = sortText.GetStarStr();
        otherRank = sortText.GetOtherStr();
    }

    private void CloseThis()
    {
        SelectButtonList.Clear();
        GameApp.GetUIManager().CloseWnd("SortWnd");
    }
    private void YesPress(GameObject go)
    {
        // Clicks on objects not in the map are ignored.
        if(SelectButtonList.ContainsKey(go))
        {
            SortId = SelectButtonList[go];
            GameApp.GetAudioManager().PlayUIAudio("0", 0f);
            YesSend();
        }
    }

    private void YesSend()
    {
        // A SortType other than 0, 1 or 2 stores nothing but still closes the window.
        switch(SortType)
        {
            case 0:
                sortText.CurrentRace = SortId;
                break;
            case 1:
                sortText.CurrentRank = SortId;
                break;
            case 2:
                sortText.CurrentOther = SortId;
                break;
        }

        GameApp.GetUIManager().CloseWnd("SortWnd");
        // GobackInitString is the window name passed to CardSortInit; if that window is open it
        // gets one UpdateOnce call so it can show the new choice.
        if (GameApp.GetUIManager().GetWnd(GobackInitString).IsOpen())
        {
            GameApp.GetUIManager().GetWnd(GobackInitString).UpdateOnce();
        }
        CloseThis();
    }

    void OnDestroy()
    {
    }

    private void CloseSort(GameObject go)
    {
        SelectButtonList.Clear();
        GameApp.GetUIManager().CloseWnd("SortWnd");
    }
    /// <summary>
    /// initState picks the category: 0 race, 1 star rank, 2 other.
    /// </summary>
    public void CardSortInit(int initState,string WndName)
    {
        SortType = initState;
        GobackInitString = WndName;
        UIEventListener.Get(BackGround).onClick = CloseSort;
        switch (SortType)
        {
            case 0:
                SortId = sortText.CurrentRace;
                RaceSort();
                break;
            case 1:
                SortId = sortText.CurrentRank;
                StarRankSort();
                break;
            case 2:
                SortId = sortText.CurrentOther;
                otherRankSort();
                break;
        }
    }
	
    private void RaceSort()
    {
        RaceParent.SetActive(true);
        BoxCollider[] boxCols = RaceParent.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider boxCol in boxCols)
        {
            // int.Parse needs each child holding a BoxCollider to be named with an integer, e.g. a
            // child named "3" gives sort id 3; Dictionary.Add also throws if the map still holds
            // that object from an earlier init.
            SelectButtonList.Add(boxCol.gameObject, int.Parse(boxCol.gameObject.name));
            UIEventListener.Get(boxCol.gameObject).onClick = YesPress;
        }
    }
    private void StarRankSort()
    {
        RankParent.SetActive(true);
        BoxCollider[] boxCols = RankParent.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider boxCol in boxCols)
        {
            SelectButtonList.Add(boxCol.gameObject, int.Parse(boxCol.gameObject.name));
            UIEventListener.Get(boxCol.gameObject).onClick = YesPress;
        }
    }
    /// <summary>
    /// Finds the RankParent child named after the rank, disables its collider so it takes no clicks
    /// and shows its "mask" child; a missing child or component is skipped.
    /// </summary>
    public void FilerRankSort(int rank)
    {
        Transform t = RankParent.transform.Find(rank.ToString());
        if (t != null)
        {
            Collider c = t.GetComponent<Collider>();
            if (c != null)
            {
                c.enabled = false;
            }
            Transform tt = t.Find("mask");
            if (tt != null)
            {
                NGUITools.SetActive(tt.gameObject, true);
            }
        }
    }

    private void otherRankSort()
    {
        OtherParent.SetActive(true);
        BoxCollider[] boxCols = OtherParent.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider boxCol in boxCols)
        {
            SelectButtonList.Add(boxCol.gameObject, int.Parse(boxCol.gameObject.name));
            UIEventListener.Get(boxCol.gameObject).onClick = YesPress;
        }
    }
}
