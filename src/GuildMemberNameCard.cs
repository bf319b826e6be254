/*
 * Fills one member name card from four kinds of server data: a guild member, an applicant, a
 * boss-drop queue row, or an attacker's weekly stats. Each Init method stores its message, loads
 * the head image through SetHeadImg and writes four tag/value rows through SetDataField. The
 * methods differ mainly in which values fill those rows. InitMemberInQueue stores into
 * MemberInqueueInfo and leaves MemberInfo untouched, so a queue card keeps whatever MemberInfo it
 * held before.
 */
using UnityEngine;

public class GuildMemberNameCard : MonoBehaviour
{
    public UITexture texNameCardHeadImg;

    public UISprite sprtGuildHeadBackground;

    public UILabel lblMemberName;

    public GameObject goGuildTitle;
    public UILabel lblGuildTitle;

    public UISprite sprtGuildTitleBoard;

    public UILabel lblGuildBossDropQueuePos;

    /// <summary>
    /// Parallel arrays of row tag labels and value labels. Row i uses both at index i, so each
    /// array needs at least four entries for the Init methods.
    /// </summary>
    public UILabel[] lblInfoTag;
    public UILabel[] lblInfoContent;

    private AckGuildMemberMsg memberInfo;
    public AckGuildMemberMsg MemberInfo
    {
        get { return memberInfo; }
    }

    private GSAckGuildDropQueueRowMsg memberInqueueInfo;
    public GSAckGuildDropQueueRowMsg MemberInqueueInfo
    {
        get { return memberInqueueInfo; }
    }

    /// <summary>
    /// Title sprites are set only for the three known titles; any other title value keeps whatever
    /// sprites and background state the card had. The title label id is m_title plus 10303, so
    /// title 2 reads id 10305.
    /// </summary>
    public void InitMemberCard(AckGuildMemberMsg memberInfoAck)
    {
        memberInfo = memberInfoAck;
        goGuildTitle.SetActive(true);

        SetHeadImg((int)memberInfo.m_captainCardDBID);

        if (memberInfo.m_title == (int)GuildTitle.eGT_Chairman)
        {
            sprtGuildHeadBackground.enabled = true;
            sprtGuildHeadBackground.spriteName = "HuiZhangDiBan";
            sprtGuildTitleBoard.spriteName = "HongBiao";
        }
        else if (memberInfo.m_title == (int)GuildTitle.eGT_ViceChairman)
        {
            sprtGuildHeadBackground.enabled = true;
            sprtGuildHeadBackground.spriteName = "FuHuiZhangDiBan";
            sprtGuildTitleBoard.spriteName = "YinBiaoQian";
        }
        else if (memberInfo.m_title == (int)GuildTitle.eGT_Normal)
        {
            sprtGuildHeadBackground.enabled = true;
            sprtGuildHeadBackground.spriteName = "huawen";
            sprtGuildTitleBoard.spriteName = "lanbiao(9)";
        }

        lblMemberName.text = memberInfo.m_name;
        lblGuildTitle.text = GameApp.GetLocalization().GetText("UILocal", memberInfo.m_title + 10303);

        SetDataField(0, 10031, memberInfo.m_level.ToString());
        SetDataField(1, 10443, memberInfo.m_teamScore.ToString());
        SetDataField(2, 10279, memberInfo.m_contribution.ToString());
        SetDataField(3, 10314, CommonFunc.SecondsToLocalTime(memberInfo.m_joinTime).ToString("yyyy/MM/dd"));
    }

    /// <summary>
    /// Applicant cards hide the title block and change only the background sprite, not whether the
    /// background is enabled.
    /// </summary>
    public void InitApplyCard(AckGuildMemberMsg memberInfoAck)
    {
        memberInfo = memberInfoAck;
        goGuildTitle.SetActive(false);

        SetHeadImg((int)memberInfo.m_captainCardDBID);

        sprtGuildHeadBackground.spriteName = "huawen";
        lblMemberName.text = memberInfo.m_name;

        SetDataField(0, 10031, memberInfo.m_level.ToString());
        SetDataField(1, 10443, memberInfo.m_teamScore.ToString());
        SetDataField(2, 30612, memberInfo.m_vipLevel.ToString());
        SetDataField(3, 10033, CommonFunc.SecondsToLocalTime(memberInfo.m_lastOnlineTime).ToString("yyyy/MM/dd"));
    }

    public void InitMemberInQueue(int queuePos, GSAckGuildDropQueueRowMsg queueMember)
    {
        memberInqueueInfo = queueMember;
        goGuildTitle.SetActive(true);

        // The card's original id is cast to int and used as the pet-data id for the head image.
        SetHeadImg((int)queueMember.m_card.m_uOriginalID);
    
        lblMemberName.text = queueMember.m_userName;
        lblGuildTitle.text = GameApp.GetLocalization().GetText("UILocal", queueMember.m_title + 10303);
        lblGuildBossDropQueuePos.text = queuePos.ToString();

        SetDataField(0, 10031, queueMember.m_level.ToString());
        SetDataField(1, 10443, queueMember.m_teamScore.ToString());
        SetDataField(2, 10279, queueMember.m_guildContribution.ToString());
        SetDataField(3, 10371, CommonFunc.SecondsToLocalTime(queueMember.m_queueTime).ToString("MM/dd HH:mm"));
    }

    /// <summary>
    /// Styles titles the same way as InitMemberCard; rows 2 and 3 show the weekly boss attack count
    /// and the summed damage.
    /// </summary>
    public void InitAttackerCard(AckGuildMemberMsg memberInfoAck)
    {
        memberInfo = memberInfoAck;
        goGuildTitle.SetActive(true);

        SetHeadImg((int)memberInfo.m_captainCardDBID);

        if (memberInfo.m_title == (int)GuildTitle.eGT_Chairman)
        {
            sprtGuildHeadBackground.enabled = true;
            sprtGuildHeadBackground.spriteName = "HuiZhangDiBan";
            sprtGuildTitleBoard.spriteName = "HongBiao";
        }
        else if (memberInfo.m_title == (int)GuildTitle.eGT_ViceChairman)
        {
            sprtGuildHeadBackground.enabled = true;
            sprtGuildHeadBackground.spriteName = "FuHuiZhangDiBan";
            sprtGuildTitleBoard.spriteName = "YinBiaoQian";
        }
        else if (memberInfo.m_title == (int)GuildTitle.eGT_Normal)
        {
            sprtGuildHeadBackground.enabled = true;
            sprtGuildHeadBackground.spriteName = "huawen";
            sprtGuildTitleBoard.spriteName = "lanbiao(9)";
        }

        lblMemberName.text = memberInfo.m_name;
        lblGuildTitle.text = GameApp.GetLocalization().GetText("UILocal", memberInfo.m_title + 10303);

        SetDataField(0, 10031, memberInfo.m_level.ToString());
        SetDataField(1, 10443, memberInfo.m_teamScore.ToString());
        SetDataField(2, 10392, memberInfo.m_weekATKBossCount.ToString());
        SetDataField(3, 10393, memberInfo.m_weekSumDamage.ToString());
    }

    /// <summary>
    /// Changes only the stored data. Labels and sprites keep the old title until InitMemberCard or
    /// InitAttackerCard runs again.
    /// </summary>
    public void UpdateTitle(byte newTitle)
    {
        memberInfo.m_title = newTitle;
    }

    /// <summary>
    /// Looks the id up in pet data and loads a texture from the card resource path plus that
    /// entry's Card field. Missing data, or a resource that is missing or not a texture, hides the
    /// head texture instead of leaving the previous image.
    /// </summary>
    private void SetHeadImg(int dbid)
    {
        DBPetData data = DBManager.GetDBPet().GetPetData(dbid);
        Texture img = (data == null ? null : GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + data.Card) as Texture);  
        if (null != texNameCardHeadImg)
        {
            if (null == img)
            {
                texNameCardHeadImg.enabled = false;
            }
            else
            {
                texNameCardHeadImg.enabled = true;
                texNameCardHeadImg.mainTexture = img;
            }
        }
    }

    /// <summary>
    /// An index outside either label array logs a warning and writes nothing. The tag label must
    /// carry a UILocalize component, which is refreshed with the given localization id.
    /// </summary>
    private void SetDataField(int index, int tagLocalId, string contentText)
    {
        if (index < 0 || index >= lblInfoTag.Length || index >= lblInfoContent.Length 
            || lblInfoTag == null || lblInfoContent == null || lblInfoTag.Length == 0 || lblInfoContent.Length == 0)
        {
            Debuger.LogWarning("Index out of range!!");
            return;
        }

        lblInfoTag[index].GetComponent<UILocalize>().Refresh(tagLocalId);
        lblInfoContent[index].text = contentText;
    }
}
