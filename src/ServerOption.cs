/*
 * Shows one row of the server list in one of three forms: an empty placeholder (Init()), a
 * category title (Init(category)) or a server entry (Init(id, ...)). itemState records which form
 * the row has, and Start hides the underline and title sprites unless the row is a title. Title
 * rows switch off their button components and get a wide collider. Server rows pick background,
 * role and state sprites from the status and fill the name label from localized text.
 */
using UnityEngine;

public class ServerOption : MonoBehaviour
{
    public UISprite sprtBackground;
    public UILabel lblServerName;
    public UISprite sprtServerState;
    public UISprite sprtExistRole;
    public UISprite sprtUnderLine;
    public UISprite sprtTitle;

    public enum EServerStatus
    {
        ESS_NORMAL = 1,
        ESS_FULL = 2,
        ESS_MAINTAIN = 3,
        ESS_CLOSE = 4,
        ESS_TITLE = 5,
        ESS_EMPTY = 6,
    }

	public enum EServerCategory
	{
		ESC_LAST_LOGGED_IN = 0,
		ESC_ALL_SERVER = 1,
	}

    public int serverId;
    /// <summary>
    /// Start runs after the Init call that follows cloning, so it sees the state Init set here.
    /// </summary>
    public EServerStatus itemState = EServerStatus.ESS_EMPTY;
    private void Start()
    {
        if (this.itemState != EServerStatus.ESS_TITLE)
        {
            this.sprtUnderLine.enabled = false;
            this.sprtTitle.enabled = false;
        }
    }

    private void OnDestroy()
    {
        this.sprtBackground = null;
        this.lblServerName = null;
        this.sprtServerState = null;
        this.sprtExistRole = null;
        this.sprtUnderLine = null;
        this.sprtTitle = null;
    }

    public void Init()
    {
        // An empty row hides its widgets but leaves its button components and collider as they
        // were.
        this.sprtBackground.enabled = false;
        this.lblServerName.enabled = false;
        this.sprtServerState.enabled = false;
        this.sprtExistRole.enabled = false;
        this.itemState = EServerStatus.ESS_EMPTY;
    }

	public void Init(EServerCategory serverState)
	{
        this.sprtBackground.enabled = false;
        this.lblServerName.enabled = false;
        this.sprtServerState.enabled = false;
        this.sprtExistRole.enabled = false;
        this.GetComponent<UIButton>().enabled = false;
        this.GetComponent<UIButtonOffset>().enabled = false;
        this.GetComponent<UIButtonScale>().enabled = false;
        this.GetComponent<UIButtonSound>().enabled = false;
        this.sprtUnderLine.enabled = true;
        this.sprtTitle.enabled = true;
        BoxCollider bcollider = this.GetComponent<BoxCollider>();
        if (null != bcollider)
        {
            // The collider is 640 by 64 and centred at x 160, so it spans from -160 to 480.
            bcollider.center = new Vector3(160f, 0f, -1f);
            bcollider.size = new Vector3(640f, 64f);
        }
        switch (serverState)
        {
            case EServerCategory.ESC_LAST_LOGGED_IN:
                this.sprtTitle.spriteName = "zuijindenglu";
                // MakePixelPerfect resizes the title sprite to the native size of the sprite just
                // chosen.
                this.sprtTitle.MakePixelPerfect();
                break;
            case EServerCategory.ESC_ALL_SERVER:
                this.sprtTitle.spriteName = "suoyoufuwuqi";
                this.sprtTitle.MakePixelPerfect();
                break;
        }
        this.itemState = EServerStatus.ESS_TITLE;
	}

    public void Init(int id, bool isExistRole, EServerStatus state, string serverName = "")
    {
        string svrName = serverName;
        // A null name becomes empty, so the "param1" placeholder is replaced by nothing.
        if (string.IsNullOrEmpty(svrName))
        {
            svrName = string.Empty;
        }
        this.serverId = id;
        string content = GameApp.GetLocalization().GetText("UILocal", "10063").Replace("param1", svrName);
        // NORMAL and FULL share a background and role icon and differ only in the state icon.
        // MAINTAIN and CLOSE share all three. TITLE and EMPTY keep whatever sprites the row
        // already has.
        switch (state)
        {
            case EServerStatus.ESS_NORMAL:
                this.sprtBackground.spriteName = "lanseanniu";
                this.sprtExistRole.spriteName = "xiaoren";
                this.sprtServerState.spriteName = "tuijian";
                break;
            case EServerStatus.ESS_FULL:
                this.sprtBackground.spriteName = "lanseanniu";
                this.sprtExistRole.spriteName = "xiaoren";
                this.sprtServerState.spriteName = "huobao";
                break;
            case EServerStatus.ESS_MAINTAIN:
                this.sprtBackground.spriteName = "quseanniu";
                this.sprtExistRole.spriteName = "xiaorenquse";
                this.sprtServerState.spriteName = "weihu";
                break;
            case EServerStatus.ESS_CLOSE:
                this.sprtBackground.spriteName = "quseanniu";
                this.sprtExistRole.spriteName = "xiaorenquse";
                this.sprtServerState.spriteName = "weihu";
                break;
        }
        this.sprtServerState.MakePixelPerfect();
        this.SetLabelContent(this.lblServerName, content);
        // The role icon's visibility follows isExistRole, whatever the status.
        this.sprtExistRole.enabled = isExistRole;
        this.itemState = state;
    }

    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }
}
