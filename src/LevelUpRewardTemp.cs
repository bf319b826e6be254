/*
 * Builds one item-style level-reward entry. Init finds the child widgets and hooks the claim
 * button. SetData stores the reward record and runs _BindItem, which sets the button state,
 * rebuilds one icon per award and shows the level digits. Reflesh reruns the same binding after
 * the claim state changes. Icons are cloned from the hidden template and pass their clicks through
 * _OnClick to OnClick, which LevelUPRewardComp points at its preview window. Init must run before
 * SetData, because binding uses the widgets that Init looks up.
 */
using UnityEngine;

/// <summary>
/// Item-style reward entry showing every award as a stacked icon with a claim button.
/// </summary>
public class LevelUpRewardTemp : MonoBehaviour
{
    GameObject _rewardsRoot;
    GameObject _iconTemplate;
    UISprite _bgSprite;
    UILabel _LingQuLbl;
    GameObject _getGet;
    UISprite _levelLabelL, _levelLabelR, _levelLabel0;


    DBLevelRewardData _data = new DBLevelRewardData();
    /// <summary>
    /// This is where the first icon sits. Each later icon is placed 110 units lower, so the third
    /// icon lands at y 144 - 220 = -76.
    /// </summary>
    Vector3 _rewardsRootPos = new Vector3(76, 144, 0);
    float _height = 0;
    public UIDelegate.UintDelegate OnClick = null;

    public DBLevelRewardData Data { get { return _data; } }

    
    public void Init()
    {
        _getGet = this.transform.Find("StartButton").gameObject;
        _bgSprite = this.transform.Find("StartButton/Background").GetComponent<UISprite>();
        _LingQuLbl = this.transform.Find("StartButton/Label").GetComponent<UILabel>();
        _iconTemplate = this.transform.Find("IconTemplate").gameObject;
        _rewardsRoot =this.transform.Find("RewardsRoot").gameObject;
        _levelLabelL = this.transform.Find("TitleInfo/LevelIconGroup/1Sprite").GetComponent<UISprite>();
        _levelLabelR = this.transform.Find("TitleInfo/LevelIconGroup/2Sprite").GetComponent<UISprite>();
        _levelLabel0 = this.transform.Find("TitleInfo/LevelIconGroup/0Sprite").GetComponent<UISprite>();
        NGUITools.SetActive(_iconTemplate, false);
        UIEventListener.Get(_getGet).onClick = _BtnOnClick;

    }
    /// <summary>
    /// The record is kept by reference and read again on every Reflesh, so the button and icons
    /// always reflect the current claim state for that record.
    /// </summary>
    public void SetData(DBLevelRewardData data)
    {
        _data = data;
        _BindItem();
    }

    public bool IsEnable()
    {
        return false;
    }

    void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    void _BindItem()
    {
        _BindButton();
        _BindRewards();
        _SetLevel();
    }

    void _BindRewards()
    {
        // Children are first detached and then destroyed, looping backwards because detaching
        // shifts the indices. Destroy only takes effect at the end of the frame, so without the
        // detach the childCount read below would still include the old icons.
        for (int c = _rewardsRoot.transform.childCount - 1; c >= 0; --c)
        {
            Transform child = _rewardsRoot.transform.GetChild(c);
            child.parent = null;
            Destroy(child.gameObject);
        }
        _height = 0;

        for (int i = 0; i < _data.Awards.Count; ++i)
        {
            _AddIcon(_data.Awards[i]);
        }

        // After the detach loop, this count equals the number of awards just added. For example,
        // two awards make it 2.
        int count = _rewardsRoot.transform.childCount;
        // Two icons shift the root; three keep the prefab position.
        if (count == 2)
        {
            _rewardsRoot.transform.localPosition = new Vector3(-75, -60, _rewardsRoot.transform.localPosition.z);
        }
        else if (count == 3)
        {
        }
    }

    void _BindButton()
    {
        // The collider is disabled only once claimed, so an unreached level still accepts clicks.
        bool isGotAll = RoleLevelUpReward.Instance().IsGot(_data.Level);

        if (isGotAll)
        {
            _bgSprite.spriteName = "huiseanniu";
            // The claimed, unreached and claimable states use these three text ids in that order.
            _LingQuLbl.text = GameApp.GetLocalization().GetText("UILocal", 28145);
        }
        else if(!_isLevelArrived())
        {
            _bgSprite.spriteName = "huiseanniu";
            _LingQuLbl.text = GameApp.GetLocalization().GetText("UILocal", 28028);
        }
        else
        {
            _bgSprite.spriteName = "lanseanniu";
            _LingQuLbl.text = GameApp.GetLocalization().GetText("UILocal", 50170);
        }
        _getGet.GetComponent<BoxCollider>().enabled = !isGotAll;
    }

    bool _isLevelArrived()
    {
        // A level counts as reached when it is not above the main role's level. For example, a
        // reward at level 10 with the role at level 10 is claimable.
        if (_data.Level <= GameApp.GetMainRole().Level)
        {
            return true;
        }
        return false;
    }

    public void Reflesh()
    {
        _BindItem();
    }

    void _AddIcon(DBRewardRuleItemData data)
    {
        GameObject rScrollView = NGUITools.AddChild(_rewardsRoot, _iconTemplate);
        rScrollView.SetActive(true);
        rScrollView.name = data.type.ToString("D2");
        // _height is reset in _BindRewards before the icons are rebuilt.
        rScrollView.transform.localPosition = _rewardsRootPos + new Vector3(0, _height, 0);
        LevelRewardIconControl comIcon = rScrollView.GetComponent<LevelRewardIconControl>();
        comIcon.Init();
        comIcon.OnClick = _OnClick;
        // Each icon reads the claimed flag for this entry's level at the time it is built.
        bool isGotAll = RoleLevelUpReward.Instance().IsGot(_data.Level);
        comIcon.SetData(data, isGotAll);

        _height -= 110;
    }

    void _BtnOnClick(GameObject go)
    {
        _RequestGetReward();
    }

    void _RequestGetReward()
    {
        // The reply that closes this window arrives through LevelUPRewardComp's _OnSuccess or
        // _OnError handlers. Those are subscribed only while that screen is visible.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            // Same byte narrowing as the screen's claim request; levels above 255 wrap.
            byte id = (byte)Data.Level;
            GameApp.GetNetManager().SendReqDoActLevelAward(id);
        }
    }

    void _Destroy()
    {
    }


    void _SetLevel()
    {
        // For 100 and above the tens and units come from Level % 100 next to this extra digit.
        NGUITools.SetActive(_levelLabel0.gameObject, _data.Level >= 100);
        if (_data.Level < 10)
        {
            NGUITools.SetActive(_levelLabelL.gameObject, false);
            // Levels below 10 show one digit sprite with the left sprite hidden. For example,
            // level 7 sets only the right sprite to "7".
            _levelLabelR.spriteName = _data.Level.ToString();
        }
        else if (_data.Level < 100)
        {
            NGUITools.SetActive(_levelLabelL.gameObject, true);
            _levelLabelL.spriteName = (_data.Level / 10).ToString();
            _levelLabelR.spriteName = (_data.Level % 10).ToString();
        }
        else
        {
            // For example, level 105 gives 5 here, so the left sprite shows "0" and the right
            // sprite shows "5".
            int level = _data.Level % 100;
            _levelLabelL.spriteName = (level / 10).ToString();
            _levelLabelR.spriteName = (level % 10).ToString();
        }
    }
}
