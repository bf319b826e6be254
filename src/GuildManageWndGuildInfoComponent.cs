/*
 * Edits the guild's emblem, QQ group and notice. On each switch to this panel, both inputs get
 * placeholder text and the stored values. UpdateNewGuildInfo writes the edited values into
 * GuildData's cached guild info and shows message 282.
 */
using UnityEngine;
/// <summary>
/// 用于公会信息窗口
/// </summary>
public class GuildManageWndGuildInfoComponent : MonoBehaviour {

    // 输入新QQ群
    public UIInput inputNewQQGroup;

    // 输入新公会公告
    public UIInput inputNewGuildNotice;

    // 符号选择
    public GuildSymbolSelection symbolSelection;

    private void OnSwitchWndTabFinished(GuildManageWnd.GuildManageWndStatus prevWnd) {
        Debuger.Log("Switch form wnd : " + prevWnd);

        inputNewQQGroup.defaultText = GameApp.GetLocalization().GetText("UILocal", "10321");
        inputNewGuildNotice.defaultText = GameApp.GetLocalization().GetText("UILocal", "10321");

        // A zero group number or an empty notice leaves whatever text the input already holds.
        if (GuildData.Instance().MyGuildInfo.m_qq != 0) {
            inputNewQQGroup.text = GuildData.Instance().MyGuildInfo.m_qq.ToString();
        }
        
        if (!string.IsNullOrEmpty(GuildData.Instance().MyGuildInfo.m_notice)) {
            inputNewGuildNotice.text = GuildData.Instance().MyGuildInfo.m_notice;
        }
        
    }

    // 更新公会信息
    public void UpdateNewGuildInfo() {
        GSAckGetGuildDetailMsg guildInfo = GuildData.Instance().MyGuildInfo;
        guildInfo.m_pattern = (byte)symbolSelection.iconList.CurrentSelectedId;
        guildInfo.m_badge = (byte)symbolSelection.badgeList.CurrentSelectedId;
        uint qqNumber;
        // Text that does not parse keeps the stored number. An empty field clears the group and is
        // sent as 0.
        guildInfo.m_qq = string.IsNullOrEmpty(inputNewQQGroup.text) ? 0u
            : (uint.TryParse(inputNewQQGroup.text, out qqNumber) ? qqNumber : guildInfo.m_qq);
        guildInfo.m_notice = inputNewGuildNotice.text;
        // Assigned back through the property so GuildData holds the edited record; pattern and
        // badge are the current selection ids narrowed to byte.
        GuildData.Instance().MyGuildInfo = guildInfo;
        GameApp.GetUIManager().PopNotifyMessageWnd("282");
    }
}
