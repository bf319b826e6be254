/*
 * Holds the guild detail panel and reloads it from GuildData's cached guild info each time GoToWnd
 * shows this view.
 */
using UnityEngine;

public class MyGuildWndComponent : MonoBehaviour
{
    public GuildDetailPanel guildDetailPanel;

    private void OnSwitchWndTabFinished(MyGuildWnd.MyGuildWndStatus prevWnd)
    {
        Debuger.Log("Switch form wnd : " + prevWnd);
        guildDetailPanel.InitMyGuildMode(GuildData.Instance().MyGuildInfo);
    }
}
