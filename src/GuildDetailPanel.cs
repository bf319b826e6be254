/*
 * Shows a guild's details in one panel, in one of two modes. Both init methods store the server
 * message and fill the same header (icon, badge, name, level, exp bar, members, found date, boss
 * progress, ID, QQ group, notice). InitViewMode fills the name card with the chairman's data from
 * the message and wires the shared button to open the chairman's character info. InitMyGuildMode
 * fills the card with the local player's own guild data and wires the same button to quit the
 * guild. Quitting goes through a confirm box, and only confirming sends the request.
 */
using UnityEngine;

public class GuildDetailPanel : MonoBehaviour
{
    public UISprite sprtIcon;
    public UISprite sprtBadge;
    public UILabel lblGuildName;
    public UILabel lblGuildLevel;
    public UILabel lblGuildChieftain;
    public UILabel lblGuildExp;
    public UISlider sldGuildExp;
    public UILabel lblGuildMemberInfo;
    public UILabel lblGuildFoundDate;
    public UILabel lblGuildBossProgress;
    public UILabel lblGuildId;
    public UILabel lblGuildQQGroup;
    public UILabel lblGuildNotice;
    public UITexture texNameCardHeadImg;
    public UISprite texNameCardHeadBackground;
    public UILabel lblNameCardName;
    public UILabel lblNameCardGuildPost;
    public UISprite sprtNameCardGuildPost;
    public UILabel lblNameCardPlayerLevel;
    public UILabel lblNameCardGroupScore;
    public UILabel lblNameCardGuildContribution;
    public UILabel lblNameCardJoinTime;
    public UISprite sprtGuildNameCardOperaterButtonBackground;
    public UILabel lblGuildNameCardOpButtonText;
    public GameObject goGuildNameCardOperaterButton;

    /// <summary>
    /// Holds the message from the last init call. The chieftain-info handler reads the chairman's
    /// ID, name and card DBID from it, so an init call must run before that button is clicked.
    /// </summary>
    private GSAckGetGuildDetailMsg guildDetailInfo;

    public GSAckGetGuildDetailMsg GuildDetailInfo
    {
        get
        {
            return guildDetailInfo;
        }
    }

    /// <summary>
    /// Fills the panel for another guild. The name card shows the chairman, with the post label,
    /// sprite and button text set for viewing.
    /// </summary>
    public void InitViewMode(GSAckGetGuildDetailMsg guildDetailInfoAck)
    {
        guildDetailInfo = guildDetailInfoAck;

        sprtIcon.spriteName = DBManager.GetDBGuild().GetIconSprtNameById(guildDetailInfo.m_pattern);
        sprtBadge.spriteName = DBManager.GetDBGuild().GetBadgeSprtNameById(guildDetailInfo.m_badge);
        lblGuildName.text = guildDetailInfo.m_name;
        lblGuildLevel.text = guildDetailInfo.m_level.ToString();
        lblGuildChieftain.text = guildDetailInfo.m_chairmanName;
        lblGuildExp.text = guildDetailInfo.m_exp + "/" + guildDetailInfo.m_upExp;
        // Gives the exp bar fraction; for example, m_exp 300 and m_upExp 1200 give 0.25.
        sldGuildExp.sliderValue = (float)guildDetailInfo.m_exp / (float)guildDetailInfo.m_upExp;
        lblGuildMemberInfo.text = guildDetailInfo.m_currentMemberCount + "/" + guildDetailInfo.m_maxMemberCount;
        // m_createTime is in seconds. It is converted to local time and shown as year/month/day.
        lblGuildFoundDate.text = CommonFunc.SecondsToLocalTime(guildDetailInfo.m_createTime).ToString("yyyy/MM/dd");
        // m_progress is used as a boss ID. That boss's NameLocal is itself a key, which is then
        // looked up in the UILocal table.
        lblGuildBossProgress.text = GameApp.GetLocalization().GetText("UILocal", DBManager.GetDBGuild().GetBossInfoById((int)guildDetailInfo.m_progress).NameLocal);
        lblGuildId.text = guildDetailInfo.m_ID.ToString();
        // A QQ value of 0 shows a pair of dashes instead of the number.
        if (guildDetailInfo.m_qq == 0)
        {
            lblGuildQQGroup.text = "--";
        }
        else
        {
            lblGuildQQGroup.text = guildDetailInfo.m_qq.ToString();
        }
        // View mode always uses the base key 10303. My-guild mode offsets this key by the player's
        // title.
        lblNameCardGuildPost.text = GameApp.GetLocalization().GetText("UILocal", "10303");
        sprtGuildNameCardOperaterButtonBackground.spriteName = "lanseanniu";
        lblGuildNameCardOpButtonText.text = GameApp.GetLocalization().GetText("UILocal", "10280");
        // Assigning onClick replaces the handler from any earlier init, so the shared button runs
        // only the handler of the mode used last.
        UIEventListener.Get(goGuildNameCardOperaterButton).onClick = OnViewChieftainInfoButtonClicked;
        lblGuildNotice.text = guildDetailInfo.m_notice;

        texNameCardHeadBackground.spriteName = "HuiZhangDiBan";
        // The head image comes from the chairman's card DBID carried in the message.
        SetHeadImg((int)guildDetailInfo.m_captainCardDBID);
        lblNameCardName.text = guildDetailInfo.m_chairmanName;
        lblNameCardGroupScore.text = guildDetailInfo.m_teamScore.ToString();
        lblNameCardPlayerLevel.text = guildDetailInfo.m_chairmanLevel.ToString();
        lblNameCardGuildContribution.text = guildDetailInfo.m_contribution.ToString();
        lblNameCardJoinTime.text = CommonFunc.SecondsToLocalTime(guildDetailInfo.m_joinTime).ToString("yyyy/MM/dd");
    }

    /// <summary>
    /// Fills the panel for the player's own guild. The header still comes from the message, but the
    /// name card reads the player's name, level, rank, contribution and join time from the main
    /// role and GuildData, and the button becomes quit-guild.
    /// </summary>
    public void InitMyGuildMode(GSAckGetGuildDetailMsg guildDetailInfoAck)
    {
        guildDetailInfo = guildDetailInfoAck;

        sprtIcon.spriteName = DBManager.GetDBGuild().GetIconSprtNameById(guildDetailInfo.m_pattern);
        sprtBadge.spriteName = DBManager.GetDBGuild().GetBadgeSprtNameById(guildDetailInfo.m_badge);
        lblGuildName.text = guildDetailInfo.m_name;
        lblGuildLevel.text = guildDetailInfo.m_level.ToString();
        lblGuildChieftain.text = guildDetailInfo.m_chairmanName;
        lblGuildExp.text = guildDetailInfo.m_exp + "/" + guildDetailInfo.m_upExp;
        sldGuildExp.sliderValue = (float)guildDetailInfo.m_exp / (float)guildDetailInfo.m_upExp;
        lblGuildMemberInfo.text = guildDetailInfo.m_currentMemberCount + "/" + guildDetailInfo.m_maxMemberCount;
        lblGuildFoundDate.text = CommonFunc.SecondsToLocalTime(guildDetailInfo.m_createTime).ToString("yyyy/MM/dd");
        lblGuildBossProgress.text = GameApp.GetLocalization().GetText("UILocal", DBManager.GetDBGuild().GetBossInfoById((int)guildDetailInfo.m_progress).NameLocal);
        lblGuildId.text = guildDetailInfo.m_ID.ToString();
        if (guildDetailInfo.m_qq == 0)
        {
            lblGuildQQGroup.text = "--";
        }
        else
        {
            lblGuildQQGroup.text = guildDetailInfo.m_qq.ToString();
        }
        // The key is 10303 plus the title value; for example, title 2 gives 10305, so each title
        // gets its own post text.
        lblNameCardGuildPost.text = GameApp.GetLocalization().GetText("UILocal", GuildData.Instance().MyGuildTitle + 10303);
        // Only the three listed titles set the post sprite and head background. Any other title
        // leaves the sprites as they were before.
        if (GuildData.Instance().MyGuildTitle == (int)GuildTitle.eGT_Chairman)
        {
            sprtNameCardGuildPost.spriteName = "HongBiao";
            texNameCardHeadBackground.spriteName = "HuiZhangDiBan";
        }
        else if (GuildData.Instance().MyGuildTitle == (int)GuildTitle.eGT_ViceChairman)
        {
            sprtNameCardGuildPost.spriteName = "YinBiaoQian";
            texNameCardHeadBackground.spriteName = "FuHuiZhangDiBan";
        }
        else if (GuildData.Instance().MyGuildTitle == (int)GuildTitle.eGT_Normal)
        {
            sprtNameCardGuildPost.spriteName = "lanbiao(9)";
            texNameCardHeadBackground.spriteName = "huawen";
        }

        sprtGuildNameCardOperaterButtonBackground.spriteName = "hongseanniu";
        lblGuildNameCardOpButtonText.text = GameApp.GetLocalization().GetText("UILocal", "10319");
        UIEventListener.Get(goGuildNameCardOperaterButton).onClick = OnQuitGuildButtonClicked;
        lblGuildNotice.text = guildDetailInfo.m_notice;

        // Uses the player's own captain card, not the m_captainCardDBID from the message.
        SetHeadImg(CardData.Instance().GetCaptainDBID());
        lblNameCardName.text = GameApp.GetMainRole().PlayerName;
        lblNameCardPlayerLevel.text = GameApp.GetMainRole().Level.ToString();
        lblNameCardGroupScore.text = DBManager.GetDBRank().GetRankString().ToString();
        lblNameCardGuildContribution.text = GuildData.Instance().MyGuildContribution.ToString();
        lblNameCardJoinTime.text = CommonFunc.SecondsToLocalTime(GuildData.Instance().JoinTime).ToString("yyyy/MM/dd");
    }

    /// <summary>
    /// Looks up the pet by dbid and loads its card texture from the Common/Card folder using
    /// pet.Card. The image is hidden when the pet is not found or the resource is not a Texture,
    /// and nothing changes if the texture widget is unassigned.
    /// </summary>
    private void SetHeadImg(int dbid)
    {
        DBPetData pet = DBManager.GetDBPet().GetPetData(dbid);
        var headImgTexture = pet == null ? null : GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + pet.Card) as Texture;
        if (null != texNameCardHeadImg)
        {
            if (null == headImgTexture)
            {
                texNameCardHeadImg.enabled = false;
            }
            else
            {
                texNameCardHeadImg.enabled = true;
                texNameCardHeadImg.mainTexture = headImgTexture;
            }
        }
    }

    /// <summary>
    /// Opens the character info window on the top layer. If the guild detail window is open, it is
    /// recorded as the opener and hidden. The info window is then filled with the chairman's ID,
    /// name, card DBID and friend status.
    /// </summary>
    void OnViewChieftainInfoButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
        if (GuildDetailWnd.Instance != null && GuildDetailWnd.Instance.IsOpen())
        {
            var charInfoWnd = GameApp.GetUIManager().GetWnd("CharInfoWnd") as CharInfoWnd;
            charInfoWnd.OpenerWndName = "GuildDetailWnd";
            GuildDetailWnd.Instance.SetActive(false);
        }
        UICharInfo.Instance.Init(false, 
                                    guildDetailInfo.m_chairmanID, 
                                    guildDetailInfo.m_chairmanName,
                                    guildDetailInfo.m_captainCardDBID, 
                                    string.Empty,
                                    SocialData.Instance.IsMyFriend(guildDetailInfo.m_chairmanID));
    }

    void OnQuitGuildButtonClicked(GameObject go)
    {
        // Builds the confirm text from the 10387 template, with the guild join time limit filled
        // in.
        string tips = string.Format(GameApp.GetLocalization().GetText("UILocal", "10387"), DBManager.GetDBGuild().GuildJoinTimeLimit);
        // The cancel callback is null, so only confirming leads to a quit request.
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnConfirmExitGuild, null, tips, string.Empty, "1", "2");
    }

    /// <summary>
    /// Shows the waiting indicator, then sends a quit request for the main role's own user ID.
    /// </summary>
    void OnConfirmExitGuild()
    {
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqManagerGuildMember_GS(GameApp.GetMainRole().UserID, (byte)eGManagerType.GMT_QUIT);
    }
}
