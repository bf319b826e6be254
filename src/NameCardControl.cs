/*
 * Drives a six-row player card: it finds the row widgets and head image under its own transform,
 * labels the rows for a display mode, fills them with one player's data, and opens a character
 * window when the card is clicked. Init, run from Start, must wire references before the setters
 * are used, because every row helper dereferences infoItems[index]. ChangeMode writes the row tags
 * and records the mode. SetFriendInfo, SetSeachResultInfo and SetApplicationInfo then write
 * contents only when the recorded mode matches theirs, while SetRobInfo writes regardless of mode.
 * The player id, captain id and name they store are what the click handler later reads.
 */
using System;
using UnityEngine;

/// <summary>
/// 姓名牌控件控制类
/// </summary>
public class NameCardControl : MonoBehaviour
{
    #region 私有内部成员变量
    public UITexture headImg = null;
    public UILabel headLevel = null;

    // store the item info of NameCard
    [Serializable]
    public class NameCardItemInfo
    {
        public UISprite background = null;
        public UILabel tag = null;
        public UISprite imgTag = null;
        public UILabel content = null;
    }
    /// <summary>
    /// ChangeMode addresses indexes 0 to 5 directly, so an array shorter than six throws
    /// IndexOutOfRangeException there; extra entries would be wired by AddReference but never
    /// labelled.
    /// </summary>
    public NameCardItemInfo[] infoItems = new NameCardItemInfo[6];      // size must be 6
    #endregion

    #region 成员属性

    /// <summary>
    /// new NameCardMode() is the zero value, eNCM_NORMAL, so SetFriendInfo already writes its data
    /// even if ChangeMode was never called.
    /// </summary>
    private NameCardMode mode = new NameCardMode();
    private uint playerId;
    private uint captainId;
    private string playerName;

    /// <summary>
    /// Read by OnNameCardClicked on whichever card was clicked; zero until one of the Set*Info
    /// methods stores a player.
    /// </summary>
    public uint PlayerId { get { return playerId; } }
    public uint CaptainId { get { return captainId; } }
    public string PlayerName { get { return playerName; } }
    #endregion

    #region 系统函数

    // Use this for initialization
    void Start()
    {
        Init();
    }

    #endregion

    #region 公有函数

    public void Init()
    {
        AddReference();
    }

    #endregion

    #region 私有函数

    /// <summary>
    /// For each slot i, creates the entry if it is null and looks for a child named BaseInfoItem
    /// followed by i, so BaseInfoItem0 to BaseInfoItem5. It takes the UISprite or UILabel from that
    /// child's Background, Tag, ImgTag and Content children. A missing child leaves that widget
    /// field unchanged, and the Set helpers tolerate this by null-checking each widget.
    /// </summary>
    private void AddReference()
    {
        // infoItem
        Transform itemObj;
        Transform itemInfo;
        for (int i = 0; i < infoItems.Length; i++)
        {
            // Creating missing entries here is what lets every row helper dereference
            // infoItems[index] without its own null check on the entry.
            if (infoItems[i] == null)
            {
                infoItems[i] = new NameCardItemInfo();
            }

            // It is convenient  to use the order of child
            itemObj = transform.Find("BaseInfoItem" + i);
            if (null != itemObj)
            {
                itemInfo = itemObj.Find("Background");
                if (null != itemInfo)
                {
                    infoItems[i].background = itemInfo.GetComponent<UISprite>();
                }
                itemInfo = itemObj.Find("Tag");
                if (null != itemInfo)
                {
                    infoItems[i].tag = itemInfo.GetComponent<UILabel>();
                }
                itemInfo = itemObj.Find("ImgTag");
                if (null != itemInfo)
                {
                    infoItems[i].imgTag = itemInfo.GetComponent<UISprite>();
                }
                itemInfo = itemObj.Find("Content");
                if (null != itemInfo)
                {
                    infoItems[i].content = itemInfo.GetComponent<UILabel>();
                }
            }
        }

        // headInfo
        if (null == headImg)
        {
            // The head widgets are searched only when none was assigned in the inspector, so an
            // assigned reference takes precedence over the HeadInfoItem children.
            itemObj = transform.Find("HeadInfoItem/Texture");
            if (null != itemObj)
            {
                headImg = itemObj.GetComponent<UITexture>();
            }
        }

        // headInfo
        if (null == headLevel)
        {
            itemObj = transform.Find("HeadInfoItem/LevelLbl");
            if (null != itemObj)
            {
                headLevel = itemObj.GetComponent<UILabel>();
            }
        }

        FocusableContents fc = GetComponent<FocusableContents>();
        if (null != fc)
        {
            // This replaces any earlier click handler. The GameObject of the focused item is
            // passed in, and it need not be this card.
            fc.OnFocusedItemClicked = OnNameCardClicked;
        }
    }

    #endregion

    #region 各种模式用到的不同的基本事件和处理函数

    /// <summary>
    /// Turns on every row background, writes localized tag text for rows 0 to 4, and sets a fixed
    /// localized content for row 5, which the data setters never touch. eNCM_Rob differs from the
    /// other three modes only in the tags of rows 3 and 4. An unlisted value returns before mode is
    /// stored, leaving both the rows and the mode as they were.
    /// </summary>
    public void ChangeMode(NameCardMode newMode)
    {
        switch (newMode)
        {
            case NameCardMode.eNCM_NORMAL:
            case NameCardMode.eNCM_SEARCH_RESULT:
            case NameCardMode.eNCM_APPLICATION:
                SetBackground(0, true);
                SetTag(0, "10030");
                SetBackground(1, true);
                SetTag(1, "10441");
                SetBackground(2, true);
                SetTag(2, "10031");
                SetBackground(3, true);
                SetTag(3, "10032");
                SetBackground(4, true);
                SetTag(4, "10033");
                SetBackground(5, true);
                SetContent(5, GameApp.GetLocalization().GetText("UILocal", "10034"));
                break;
            case NameCardMode.eNCM_Rob:
                SetBackground(0, true);
                SetTag(0, "10030");
                SetBackground(1, true);
                SetTag(1, "10441");
                SetBackground(2, true);
                SetTag(2, "10031");
                SetBackground(3, true);
                SetTag(3, "10442");
                SetBackground(4, true);
                SetTag(4, "10443");
                SetBackground(5, true);
                SetContent(5, GameApp.GetLocalization().GetText("UILocal", "10034"));
                break;
            default:
                return;
        }

        mode = newMode;
    }

    // 我的好友
    public void SetFriendInfo(uint playerId, uint captainId, Texture headTexture, int headLevel, string playerName, int vipLevel, int playerLevel,
        int friendNum, int friendMaxNum, DateTime lastLogonTime, bool isOnline)
    {
        // Writes nothing unless the card is in eNCM_NORMAL. Row 3 shows friendNum 12 and
        // friendMaxNum 50 as "12/50". Row 4 shows a localized text when online; otherwise it shows
        // the last logon time as two-digit year/month/day and 24-hour hour:minute.
        if (NameCardMode.eNCM_NORMAL == mode)
        {
            this.playerId = playerId;
            this.captainId = captainId;
            this.playerName = playerName;
            SetHeadImg(headTexture);
            SetHeadLevel(headLevel);
            SetContent(0, playerName);
            SetContent(1, vipLevel.ToString());
            SetContent(2, playerLevel.ToString());
            SetContent(3, friendNum + "/" + friendMaxNum);
            if (isOnline)
            {
                SetContent(4, GameApp.GetLocalization().GetText("UILocal", "10163"));
            }
            else
            {
                SetContent(4, lastLogonTime.ToString("yy/MM/dd HH:mm"));
            }
        }
    }

    // 查找玩家的结果
    public void SetSeachResultInfo(uint playerId, uint captainId, Texture headTexture, int headLevel, string playerName, int vipLevel, int playerLevel
        , int friendNum, int friendMaxNum, DateTime lastLogonTime, bool isOnline)
    {
        // Same rows and formats as SetFriendInfo, but applied only when the card is in
        // eNCM_SEARCH_RESULT mode.
        if (NameCardMode.eNCM_SEARCH_RESULT == mode)
        {
            this.playerId = playerId;
            this.captainId = captainId;
            this.playerName = playerName;
            SetHeadImg(headTexture);
            SetHeadLevel(headLevel);
            SetContent(0, playerName);
            SetContent(1, vipLevel.ToString());
            SetContent(2, playerLevel.ToString());
            SetContent(3, friendNum + "/" + friendMaxNum);
            if (isOnline)
            {
                SetContent(4, GameApp.GetLocalization().GetText("UILocal", "10163"));
            }
            else
            {
                SetContent(4, lastLogonTime.ToString("yy/MM/dd HH:mm"));
            }
        }
    }

    // 添加好友申请列表
    public void SetApplicationInfo(uint playerId, uint captainId, Texture headTexture, int headLevel, string playerName, int vipLevel, int playerLevel,
        int friendNum, int friendMaxNum, DateTime lastLogonTime, bool isOnline)
    {
        // Same rows and formats again, applied only when the card is in eNCM_APPLICATION mode.
        if (NameCardMode.eNCM_APPLICATION == mode)
        {
            this.playerId = playerId;
            this.captainId = captainId;
            this.playerName = playerName;
            SetHeadImg(headTexture);
            SetHeadLevel(headLevel);
            SetContent(0, playerName);
            SetContent(1, vipLevel.ToString());
            SetContent(2, playerLevel.ToString());
            SetContent(3, friendNum + "/" + friendMaxNum);
            if (isOnline)
            {
                SetContent(4, GameApp.GetLocalization().GetText("UILocal", "10163"));
            }
            else
            {
                SetContent(4, lastLogonTime.ToString("yy/MM/dd HH:mm"));
            }
        }
    }

    // 征服界面:对手列表
    public void SetRobInfo(uint playerId, uint captainId, int captainLevel, Texture headTexture, string TeamRankLevel, string playerName, int vipLevel, int playerLevel, int WinRate)
    {
        // No mode test is made here. The values are written whatever ChangeMode last set, with
        // captainLevel going into the head level label, the win rate as a plain integer in row 3,
        // and the rank string in row 4.
        this.playerId = playerId;
        this.captainId = captainId;
        this.playerName = playerName;
        SetHeadImg(headTexture);
        SetHeadLevel(captainLevel);
        SetContent(0, playerName);
        SetContent(1, vipLevel.ToString());
        SetContent(2, playerLevel.ToString());
        SetContent(3, WinRate.ToString());
        SetContent(4, TeamRankLevel);
    }

    private void SetHeadImg(Texture newHeadTexture)
    {
        if (null != headImg)
        {
            // A null texture hides the head image instead of leaving the previous player's picture
            // visible.
            if (null == newHeadTexture)
            {
                headImg.enabled = false;
            }
            else
            {
                headImg.enabled = true;
                headImg.mainTexture = newHeadTexture;
            }
        }
    }

    private void SetHeadLevel(int level)
    {
        if (null != headLevel)
        {
            headLevel.text = level.ToString();
        }
    }

    /// <summary>
    /// Rows with no Background sprite are skipped; index must still be within infoItems.
    /// </summary>
    private void SetBackground(int index, bool enable)
    {
        if (null != infoItems[index].background)
        {
            infoItems[index].background.enabled = enable;
        }
    }

    /// <summary>
    /// Switches a row to a text tag by hiding the image tag and enabling the label.
    /// </summary>
    private void SetTag(int index, string textId = null)
    {
        string tagText = textId == null ? null : GameApp.GetLocalization().GetText("UILocal", textId);
        // When the localization lookup returns the literal "no string", the raw id is shown
        // instead. A null id keeps the label's current text but still switches the row to text
        // mode.
        if (tagText != null && tagText.Equals("no string"))
            tagText = textId;

        if (null != infoItems[index].imgTag)
        {
            infoItems[index].imgTag.enabled = false;
        }
        if (null != infoItems[index].tag)
        {
            infoItems[index].tag.enabled = true;
            if (tagText != null)
            {
                infoItems[index].tag.text = tagText;
            }
        }
    }

    /// <summary>
    /// Mirror of SetTag: it hides the text label and shows the sprite, and keeps the current sprite
    /// when spriteName is null.
    /// </summary>
    private void SetImgTag(int index, string spriteName = null)
    {
        if (null != infoItems[index].tag)
        {
            infoItems[index].tag.enabled = false;
        }
        if (null != infoItems[index].imgTag)
        {
            infoItems[index].imgTag.enabled = true;
            if (spriteName != null)
            {
                infoItems[index].imgTag.spriteName = spriteName;
            }
        }
    }

    /// <summary>
    /// Rows without a Content label are skipped without error.
    /// </summary>
    private void SetContent(int index, string content)
    {
        if (null != infoItems[index].content)
        {
            infoItems[index].content.text = content;
        }
    }
    #endregion

    #region 事件处理函数
    private void OnNameCardClicked(GameObject go)
    {
        // The ids come from the NameCardControl on the object passed in by FocusableContents, not
        // from this instance's fields.
        NameCardControl cardCtrl = go.GetComponent<NameCardControl>();
        // Every mode opens CharInfoWnd and initialises it from that card's stored player id, name
        // and captain id, passing whether the player is already a friend.
        switch (mode)
        {
            case NameCardMode.eNCM_NORMAL:
            case NameCardMode.eNCM_SEARCH_RESULT:
            case NameCardMode.eNCM_APPLICATION:
            case NameCardMode.eNCM_Rob:
                GameApp.GetUIManager().OpenWnd("CharInfoWnd");
                UICharInfo.Instance.Init(false, cardCtrl.PlayerId, cardCtrl.PlayerName, cardCtrl.CaptainId, string.Empty, SocialData.Instance.IsMyFriend(cardCtrl.PlayerId));
                break;
            default:
                return;
        }
    }
    #endregion

    public enum NameCardMode
    {
        eNCM_NORMAL = 0,        // 普通的姓名牌
        eNCM_SEARCH_RESULT = 1, // 搜索结果中的姓名牌
        eNCM_APPLICATION = 2,   // 好友添加申请列表中的姓名牌
        eNCM_Rob = 3,           // 征服界面对手列表的姓名牌
    }
}
