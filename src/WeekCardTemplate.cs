/*
 * Shows one reward row of a card. Init finds the icon template, the description label and the
 * claim button, and records the template's position. SetData stores the card type and reward entry
 * and clones the icon template for each award index not cloned yet. _BindItem then sets the
 * description and the claim button from the main role's card status and RoleMonthCard's claim
 * status. A claim click opens the waiting window and sends the card type and reward type. Reward
 * icon clicks are forwarded through OnClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeekCardTemplate : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;

    DailySignInReardIconTemplate _itemTemplate;
    DBMonthCardRewardItemData _data;
    GameObject _buyBtn;
    UILabel _descLabel;
    /// <summary>
    /// The template's local position, used as the origin when laying out the cloned icons.
    /// </summary>
    Vector3 _pos = new Vector3(0, 0, 0);

    /// <summary>
    /// Keyed by award index, and entries are never removed. A later SetData with fewer awards
    /// leaves the extra icons in place, and icons already at an index keep the data they were
    /// created with.
    /// </summary>
    Dictionary<ushort, DailySignInReardIconTemplate> _dic =
        new Dictionary<ushort, DailySignInReardIconTemplate>();

    byte _type = 1;

    public DBMonthCardRewardItemData Data
    {
        get { return _data; }
    }

    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();
        _descLabel = transform.Find("DescLabel").GetComponent<UILabel>();
        _buyBtn = transform.Find("GetButton").gameObject;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _OnBuy;

        _itemTemplate.Init();
        _pos = _itemTemplate.transform.localPosition;

        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }

    public void Reflesh()
    {
        _BindItem();
    }

    public void SetData(byte type, DBMonthCardRewardItemData data)
    {
        Debuger.Log("SetData:" + data.rewardType+","+data.AwardList.Count);
        _type = type;                         
        _data = data;
        // The template is made active while it is cloned so the clones come out active, then it is
        // hidden again.
        NGUITools.SetActive(_itemTemplate.gameObject, true);
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            if (!_dic.ContainsKey((ushort)i))
            {
                GameObject go = NGUITools.AddChild(gameObject, _itemTemplate.gameObject);
                var rewardIcon = go.GetComponent<DailySignInReardIconTemplate>();
                rewardIcon.Init();
                rewardIcon.SetData(data.AwardList[i], string.Empty);
                rewardIcon.OnClick = _OnClick;
                // Icons sit 100 units apart. With _pos.x = -50, indexes 0, 1 and 2 land at -50, 50
                // and 150.
                rewardIcon.transform.localPosition = new Vector3(_pos.x + i * 100, _pos.y, _pos.z);
                rewardIcon.transform.localScale = _itemTemplate.transform.localScale;
                _dic[(ushort)i] = rewardIcon;
            }
        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);

        _BindItem();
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
        // Combines the reward type with the card type, three reward slots per card. For example,
        // _type 2 with rewardType 3 gives index 6 and text key 6 + 50247 - 1 = 50252. _IsGot and
        // _IsValueEnabled use the same index.
        byte index = (byte)(_data.rewardType + 3 * (_type - 1));
        string textKey = (index + 50247 - 1).ToString();
        string msg = GameApp.GetLocalization().GetText("UILocal", textKey);
        // For rewardType 3, the number 3 itself is put into the message.
        if (_data.rewardType == 3)
        {
            msg = string.Format(msg, _data.rewardType);
        }
        _descLabel.text = msg;
        string btnText = string.Empty;
        bool open = _IsOpen();
        // The button is enabled only when the card is held, the reward is not yet claimed and the
        // card has not expired.
        if (!open)
        {
            _SetButtonStatus(false);
            btnText = GameApp.GetLocalization().GetText("UILocal", "50189");
        }
        else if (_IsGot())
        {
            _SetButtonStatus(false);
        }
        else if (_IsExpire())
        {
            _SetButtonStatus(false);
        }
        else
        {
            _SetButtonStatus(true);
        }

        // Label key: 50189 when the card is not held, 50100 when it is claimed, otherwise 50170,
        // which includes the expired case.
        if (open)
        {
            if (_IsGot())
            {
                btnText = GameApp.GetLocalization().GetText("UILocal", "50100");
            }
            else
            { 
                 btnText = GameApp.GetLocalization().GetText("UILocal", "50170");
            }
        }
        else
        {
            btnText = GameApp.GetLocalization().GetText("UILocal", "50189");
        }

        _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = btnText;
        _SetButtonActive();
    }

    void _SetButtonActive()
    {
        // Reward type 2 hides the button entirely.
        bool enabled = !(_data.rewardType == 2);
        NGUITools.SetActive(_buyBtn.gameObject, enabled);
    }

    bool _IsExpire(uint fromSecondes)
    {
        // A reward with a positive Day count uses its own expiry check; otherwise expiry follows
        // the card type.
        if (_data.Day > 0)
        {
            return MonthCardManager.IsExpire(_data, fromSecondes);
        }
        return MonthCardManager.IsExpire(_type, fromSecondes);
    }

    uint _GetTime(byte cardType)
    {
        // Returns MonthCardManager's seconds for a held card, and 0 otherwise.
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == (byte)EmMonthCard.Hava)
        {
            uint vipTime = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            return _GetSecodes(cardType, vipTime);
        }
        return 0;
    }

    uint _GetSecodes(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetSecodes(cardType, fromSecodes);
    }

    bool _IsGot()
    {
        byte index = (byte)(_data.rewardType + 3 * (_type - 1));
        // RoleMonthCard status 2 counts as already claimed.
        if (RoleMonthCard.Instance().GetStatus(index) == 2)
        {
            return true;
        }
        return false;
    }

    bool _IsOpen()
    {
        return _IsOpen(_type);
    }

    bool _IsOpen(byte cardType)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == (byte)EmMonthCard.Hava)
        {
            return true;
        }
        return false;
    }

    bool _IsExpireOftype(byte cardType)
    {
        // Only a held card can count as expired; for a card that is not held this returns false.
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == (byte)EmMonthCard.Hava)
        {
            uint vipTime = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            if (_IsExpire(vipTime))
            {
                return true;
            }
        }
        return false;
    }

    bool _IsExpire()
    {
        return _IsExpireOftype(_type);
    }

    void _SetButtonStatus(bool status)
    {
        if (status)
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
        }
        else
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        }
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }

    bool _IsValueEnabled()
    {
        byte index = (byte)(_data.rewardType + 3 * (_type - 1));
        return RoleMonthCard.Instance().IsEnable(index);
    }

    void _OnBuy(GameObject go)
    {
        // The collider is disabled whether or not a request was sent. It comes back only when
        // _BindItem runs again, through Reflesh or SetData.
        if (!(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()))
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqDoActiWeekMonthVip(_type, _data.rewardType);
        }
        _buyBtn.GetComponent<BoxCollider>().enabled = false;
    }
}
