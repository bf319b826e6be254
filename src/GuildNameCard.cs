/*
 * Shows one guild's summary on a card from a GuildSimpleInfoMsg. The two update methods only
 * change the stored message, and Refresh redraws by running Init on it again, so an update shows
 * only after Refresh.
 */
using UnityEngine;

public class GuildNameCard : MonoBehaviour
{
    public UISprite sprtIcon;

    public UISprite sprtBadge;

    public UILabel lblGuildName;

    public UISprite sprtGuildStateBackground;

    public UILabel lblGuildState;
    public UILabel lblGuildLevel;
    public UILabel lblGuildChieftain;
    public UILabel lblGuildMemberInfo;
    public UILabel lblGuildApplyInfo;

    private GuildSimpleInfoMsg guildInfo;

    public GuildSimpleInfoMsg GuildInfo
    {
        get { return guildInfo; }
    }

    public  void Init(GuildSimpleInfoMsg guildInfoAck)
    {
        guildInfo = guildInfoAck;

        sprtIcon.spriteName = DBManager.GetDBGuild().GetIconSprtNameById(guildInfo.m_pattern);
        sprtBadge.spriteName = DBManager.GetDBGuild().GetBadgeSprtNameById(guildInfo.m_badge);
        lblGuildName.text = guildInfo.m_name;
        lblGuildLevel.text = guildInfo.m_level.ToString();
        lblGuildChieftain.text = guildInfo.m_chairmanName;
        lblGuildMemberInfo.text = guildInfo.m_currentMemberCount + "/" + guildInfo.m_maxMemberCount;

        lblGuildApplyInfo.text = guildInfo.m_currentApplyUserCount+"/" + guildInfo.m_maxApplyUserCount;

        // Statuses 0 and 2 each set a text, and status 1 sets one only when applicants reach the
        // maximum. Any other case leaves the previous state text in place.
        if (guildInfo.m_status == 0)
        {
            lblGuildState.text = GameApp.GetLocalization().GetText("UILocal", "10389");
        }
        else if (guildInfo.m_status == 1 && guildInfo.m_currentApplyUserCount == guildInfo.m_maxApplyUserCount)
        {
            lblGuildState.text = GameApp.GetLocalization().GetText("UILocal", "10390");
        }
        else if (guildInfo.m_status == 2)
        {
            lblGuildState.text = GameApp.GetLocalization().GetText("UILocal", "10391");
        }
    }
    
    public void UpdateApplyNum(ushort applyNum)
    {
        guildInfo.m_currentApplyUserCount = applyNum;
    }

    public void SetApplyState(byte newState)
    {
        guildInfo.m_status = newState;
    }

    /// <summary>
    /// Re-applies the stored message, for example after UpdateApplyNum makes the applicant count
    /// equal the maximum.
    /// </summary>
    public void Refresh()
    {
        Init(guildInfo);
    }
}
