/*
 * Holds the frame's three tabs and its member-count labels. All three tabs share one handler. When
 * a tab turns on, the handler switches GuildManageWnd to the panel whose enum value equals the
 * tab's index and shows the arrow only on that tab. Update rewrites the current and maximum member
 * counts from GuildData every frame.
 */
using UnityEngine;

// 公会管理窗口框架窗口组件
public class GuildManageWndFrameWndComponent : MonoBehaviour {

    public InfoTab memberManageInfoTab;
    public InfoTab applyListInfoTab;
    public InfoTab guildInfoInfoTab;
    public GameObject goGuildMemberNumInfo;
    public UILabel lblGuildCurrentMemberNum;
    public UILabel lblGuildMaxMemberNum;
	private void Start () {
        memberManageInfoTab.onTabStateChange = OnGuildManageWndTabStateChange;
        applyListInfoTab.onTabStateChange = OnGuildManageWndTabStateChange;
        guildInfoInfoTab.onTabStateChange = OnGuildManageWndTabStateChange;
    }

    
	private void Update () {
        lblGuildCurrentMemberNum.text = GuildData.Instance().MyGuildInfo.m_currentMemberCount.ToString();
        lblGuildMaxMemberNum.text = GuildData.Instance().MyGuildInfo.m_maxMemberCount.ToString();
	}

    // 当FrameWnd的ToggleButton的状态发生变化时
    private void OnGuildManageWndTabStateChange(GameObject go, bool state, int tabIndex) {
        // Tabs turning off are ignored, so each switch calls GoToWnd once, for the tab that turned
        // on.
        if (state) {
            GuildManageWnd.Instance.GoToWnd((GuildManageWnd.GuildManageWndStatus)tabIndex);

            if (memberManageInfoTab && memberManageInfoTab.sprtArrow) {
                memberManageInfoTab.sprtArrow.enabled = go == memberManageInfoTab.gameObject;
            }
            if (applyListInfoTab && applyListInfoTab.sprtArrow) {
                applyListInfoTab.sprtArrow.enabled = go == applyListInfoTab.gameObject;
            }
            if (guildInfoInfoTab && guildInfoInfoTab.sprtArrow) {
                guildInfoInfoTab.sprtArrow.enabled = go == guildInfoInfoTab.gameObject;
            }
        }
    }
}
