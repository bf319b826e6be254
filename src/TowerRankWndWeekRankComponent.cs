/*
 * Shows the weekly tower rank list and the player's own rank. Init caches child nodes and must run
 * first. Reflesh reads RoleTowerReward to set the own-rank label, rebuild the item list and report
 * through OnStatusChange whether the rank button should be enabled. While shown, SetVisible keeps
 * Reflesh and _SetRank subscribed to RoleTowerReward events.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerRankWndWeekRankComponent : MonoBehaviour
{
    /// <summary>
    /// Ranks from 0 up to this value keep the rank button disabled.
    /// </summary>
    const int _MAX_RANK = 10;
    
	public TowerRankItemTemplate rankItemTemplate;
    public UIGrid rankItemContainer;


    TowerRankItemTemplate _selectItem;
    UIDraggablePanel _dragPanel;
    UILabel _rankLabel;
    GameObject _noRacord;
    GameObject _haveRecord;
    List<TowerRankItemTemplate> _list = new List<TowerRankItemTemplate>();
    /// <summary>
    /// Rank type passed to RoleTowerReward.GetRank; nothing here changes it from 1.
    /// </summary>
    byte _type = 1;
    int _regCount = 0;
    Vector3 _startPos = new Vector3(0.0f, 0.0f, 0.0f);
    Vector4 _startRange= new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Copied from the last list data in _SetData; RequestList() uses it to choose the list type.
    /// </summary>
    byte _tag;

    public UIDelegate.BoolDelegate OnStatusChange; 

    bool isRankListLoaded = false;
    public bool IsRankListLoaded
    {
        get
        {
            return isRankListLoaded;
        }
        set
        {
            isRankListLoaded = value;
        }
    }

    public void Init()
    {
        _haveRecord = transform.Find("Anchor-Center/Rank/FeatInfo/HaveRank").gameObject;
        _noRacord = transform.Find("Anchor-Center/Rank/FeatInfo/NoRank").gameObject;
        _rankLabel = transform.Find("Anchor-Center/Rank/FeatInfo/HaveRank/RankLabel").GetComponent<UILabel>();

        _dragPanel = transform.Find("Anchor-Center/Rank/Panel").GetComponent<UIDraggablePanel>();
    }

    void _RequestList(byte type)
    {
        GameApp.GetNetManager().ReqGetTowerRankList(type);
    }

    public void RequestList(byte type)
    {
        _RequestList(type);
    }

    /// <summary>
    /// Tag 1 asks for list type 2; tag 0 and any other value ask for type 1.
    /// </summary>
    public void RequestList()
    {
        Debuger.Log("RequestList");
        if (_tag == 0)
        {
            GameApp.GetNetManager().ReqGetTowerRankList(1);
        }
        else if (_tag == 1)
        {
            GameApp.GetNetManager().ReqGetTowerRankList(2);
        }
        else
        {
            GameApp.GetNetManager().ReqGetTowerRankList(1);
        }
    }

    /// <summary>
    /// With no selected item nothing is requested; the first item built is selected by default.
    /// </summary>
    public void ReqeustPlayerInfo()
    {
        Debuger.Log("ReqeustPlayerInfo");
        if (null == _selectItem)
        {
            return;
        }
        _ReqeustPlayerInfo(_selectItem.Data.userID, _selectItem.Data.userName);
    }

    /// <summary>
    /// Hides TowerRankWnd and opens CharInfoWnd with it as the opener; isMainRole tells the info
    /// window whether the chosen player is the current user.
    /// </summary>
    void _ReqeustPlayerInfo(uint usrid, string userName)
    {
        bool isMainRole = GameApp.GetMainRole().UserID == usrid ? true : false;

        GameApp.GetUIManager().GetWnd("TowerRankWnd").SetActive(false);
        GameApp.GetUIManager().OpenWnd("CharInfoWnd", "TowerRankWnd", true, true, eUILayer.MaxLayer);
        UICharInfo.Instance.Init(isMainRole, usrid, userName, 0u, "TowerRankWnd", false);
    }

    public void SetVisible(bool isVisible)
    {
        // _regCount keeps delegates registered at most once: show registers only from 0, and a
        // hide with the count at 1 unregisters; show while already shown keeps them.
        if (isVisible && _regCount == 0)
        {
            _RegDelegate();
            _regCount++;
        }
        else if(!isVisible && _regCount == 1)
        {
            _RemoveDelegate();
            _regCount--;
        }
    }

    void _RegDelegate()
    {
        RoleTowerReward.Instance().OnChanged += _SetRank;
        RoleTowerReward.Instance().OnBandChanged += Reflesh;
    }

    void _RemoveDelegate()
    {
        RoleTowerReward.Instance().OnChanged -= _SetRank;
        RoleTowerReward.Instance().OnBandChanged -= Reflesh;
    }

    /// <summary>
    /// The own rank is set first, the list is rebuilt only when rank data is available, and the
    /// button state is reported last.
    /// </summary>
    public void Reflesh()
    {
        Debuger.Log("Reflesh");
        RankInfo info = new RankInfo();
        info.Rank = RoleTowerReward.Instance().GetRank(_type);
        info.Type = _type;

        _SetRank(info);

        RoleTowerRewardGroupData data = new RoleTowerRewardGroupData();
        if (RoleTowerReward.Instance().TryGetRankData(ref data))
        {
            _SetData(data);
        }

        _SetButtonEnable();
    }

    /// <summary>
    /// A rank of 0 means no record: the NoRank node shows and the HaveRank node hides.
    /// </summary>
    void _SetRank(RankInfo data)
    {
        Debuger.Log("_SetRank:" + data.Rank + "," + data.Type);
        NGUITools.SetActive(_haveRecord.gameObject, data.Rank != 0);
        NGUITools.SetActive(_noRacord.gameObject, data.Rank == 0);
        _rankLabel.text = data.Rank.ToString();
    }

    /// <summary>
    /// Old items are destroyed before rebuilding. index stays -1 when the current user is not in
    /// the list, and _SetPos turns that into the first row.
    /// </summary>
    void _SetData(RoleTowerRewardGroupData data)
    {
        _Destroy();
        RankInfo info = new RankInfo();
        int index = -1;

        _tag = data.Tag;
        for (int i = 0; i < data.RankList.Count; i++)
        {
            AddRankItem(data.RankList[i]);
            if (data.RankList[i].userID == GameApp.GetMainRole().UserID)
            {
                index = i;
            }
        }
        // The panel is reset, and its start position and clip range are recorded, before focusing,
        // because _Focus offsets from them.
        _ResetPostion();
        _SetPos(index);
    }

    /// <summary>
    /// Scrolls only if the grid has children.
    /// </summary>
    void _SetPos(int index)
    {
        if (index < 0)
        {
            index = 0;
        }
        if(rankItemContainer.transform.childCount > 0)
        {
            _Focus(index);
        }
    }

    void _InitTestData()
    {
        RoleTowerRewardGroupData data = new RoleTowerRewardGroupData();
        data.type = 1;
        data.Tag = 1;

        RoleTowerRewardData sub = new RoleTowerRewardData();
        sub.userID = GameApp.GetMainRole().UserID;
        sub.userName = "aaaa";
        data.RankList.Add(sub);

        RoleTowerReward.Instance().SetRankData(data, 0);
    }

    void _Destroy()
    {
        for (int i = _list.Count-1; i >=0; i --)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
        _selectItem = null;
    }

    void _ResetPostion()
    {
        Debuger.Log("_ResetPostion:");
        _dragPanel.ResetPosition();
        rankItemContainer.Reposition();
        _startPos = _dragPanel.panel.transform.localPosition;
        _startRange = _dragPanel.panel.clipRange;
    }

    public void AddRankItem(RoleTowerRewardData data)
    {
        TowerRankItemTemplate item = NGUITools.AddChild(rankItemContainer.gameObject, rankItemTemplate.gameObject).GetComponent<TowerRankItemTemplate>();
        item.gameObject.SetActive(true);
        item.Init();
        item.SetData(data);
        // Padding the rank to four digits makes names sort in rank order; e.g. 7 becomes "0007"
        // and sorts before "0012".
        item.name = data.Rank.ToString("D4");
        UIEventListener.Get(item.gameObject).onClick = _OnItemSelected;
        _list.Add(item);
        // The first item added becomes the default selection.
        if (null == _selectItem)
        {
            _selectItem = item;
            _selectItem.SetSelected(true);
        }
        rankItemContainer.Reposition();
    }

    void _OnItemSelected(GameObject go)
    {
        Debuger.Log("_OnItemSelected:");
        if (null != _selectItem)
        {
            _selectItem.SetSelected(false);
        }
        _selectItem = go.GetComponent<TowerRankItemTemplate>();
        _selectItem.SetSelected(true);
    }

    /// <summary>
    /// Example: with cellHeight 60 and index 3, the panel moves up by 180 and the clip range centre
    /// moves down by 180; the opposite offsets bring the fourth row into view.
    /// </summary>
    void _Focus(int index)
    {
        _dragPanel.panel.transform.localPosition = _startPos + new Vector3(0, rankItemContainer.cellHeight * (index), 0);
        _dragPanel.panel.clipRange = _startRange + new Vector4(0, -index * rankItemContainer.cellHeight, 0, 0);
    }

    /// <summary>
    /// Example: rank 5 falls in 0 to 10 and gives false, while rank 25 gives true; a negative rank
    /// also gives true because it fails both earlier tests.
    /// </summary>
    void _SetButtonEnable()
    {
        Debuger.Log("_SetButtonEnable:" + RoleTowerReward.Instance().GetMyCurrentRank());
        bool isEnabled = false;
        if(RoleTowerReward.Instance().GetMyCurrentRank() <= _MAX_RANK && RoleTowerReward.Instance().GetMyCurrentRank() >= 0)
        {
            isEnabled = false;
        }
        else if (RoleTowerReward.Instance().GetMyCurrentRank() == 0)
        {
            isEnabled = false;
        }
        else
        {
            isEnabled = true;
        }

        // Nothing is reported when no listener is set; TowerRankWnd sets one in AddReference.
        if (null != OnStatusChange)
        {
            OnStatusChange(isEnabled);
        }
    }
}
