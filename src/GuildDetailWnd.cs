/*
 * Hosts GuildDetailPanel as a window that always uses view mode. Opening adds a back button, finds
 * the panel and hides the guild list window if it is open; closing shows the list again and
 * destroys the button group.
 */
using UnityEngine;

public class GuildDetailWnd : BaseWnd
{
    private static GuildDetailWnd instance = null;
    public static GuildDetailWnd Instance
    {
        get
        {
            return instance;
        }
    }

    private ButtonGroup btnGroup;
    private GuildDetailPanel guildDetailPanel;

    #region WND_BASE_FUNCTION

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton((int)eFunctionButtonId.eFB_Back, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1f, false);

        // Assigned only when empty, so the static slot keeps the first window that opened.
        if (instance == null)
        {
            instance = this;
        }

        AddReference();
        AddEventListener();
        AttachUICamera();

        if (GameApp.GetUIManager().GetWnd("GuildListWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("GuildListWnd").SetActive(false);
        }
    }

    protected override void OnClose()
    {
        if (GameApp.GetUIManager().GetWnd("GuildListWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("GuildListWnd").SetActive(true);
        }
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }
    #endregion

    private void AddReference()
    {
        if (!guildDetailPanel)
        {
            guildDetailPanel = WndRootGameobject.transform.Find("Anchor-Center/GuildDetailPanel").GetComponent<GuildDetailPanel>();
        }
    }

    private void AddEventListener()
    {

    }

    private void AttachUICamera()
    {
        
    }

    /// <summary>
    /// OnOpen must run first, because AddReference is where guildDetailPanel is found.
    /// </summary>
    public void InitGuildDetail(GSAckGetGuildDetailMsg guildDetailInfoAck)
    {
        guildDetailPanel.InitViewMode(guildDetailInfoAck);
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();        
    }
}
