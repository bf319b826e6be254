/*
 * A popup that confirms founding a guild. Init stores the chosen name, icon and badge and shows
 * them with the cost. Confirm hides the popup and sends the create request; cancel only hides it.
 * Start wires the two buttons and stretches the shade layer across the screen.
 */
using UnityEngine;

public class GuildFoundConfirm : MonoBehaviour
{
    public UILabel lblPriceTips;

    public UILabel lblGuildName;
    public UISprite sprtGuildIcon;
    public UISprite sprtGuildBadge;
    public GameObject goConfirmButton;
    public GameObject goCancelButton;
    public GameObject goShadeLayer;

    /// <summary>
    /// These stay at -1 and empty until Init runs, and confirm sends whatever they hold at that
    /// moment.
    /// </summary>
    private int selectedIconId = -1;
    private int selectedBadgeId = -1;
    private string selectedName = string.Empty;

    void Start()
    {
        if (goConfirmButton)
        {
            UIEventListener.Get(goConfirmButton).onClick = OnBtnConfirmClicked;
        }
        if (goCancelButton)
        {
            UIEventListener.Get(goCancelButton).onClick = OnBtnCancelClicked; ;
        }
        if (goShadeLayer)
        {
            AddStretch(goShadeLayer);
        }
    }

    public void Init(int foundCost, int iconId, int badgeId, string name)
    {
        selectedIconId = iconId;
        selectedBadgeId = badgeId;
        selectedName = name;
        lblPriceTips.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10288"), foundCost);
        sprtGuildIcon.spriteName = DBManager.GetDBGuild().GetIconSprtNameById(iconId);
        sprtGuildBadge.spriteName = DBManager.GetDBGuild().GetBadgeSprtNameById(badgeId);
        lblGuildName.text = name;
    }

    void OnBtnConfirmClicked(GameObject go)
    {
        gameObject.SetActive(false);
        // The badge is passed before the icon in this request, and both IDs come from the most
        // recent Init.
        GameApp.GetNetManager().SendReqCreateGuild_GS(selectedName, (uint)selectedBadgeId, (uint)selectedIconId);
        CommonFunc.SimplyWaiting(true);
    }

    void OnBtnCancelClicked(GameObject go)
    {
        gameObject.SetActive(false);
    }

    private void AddStretch(GameObject go)
    {
        UIStretch co = go.GetComponent<UIStretch>();
        if (null == co)
        {
            co = go.AddComponent<UIStretch>();
        }
        co.uiCamera = GameApp.GetUIManager().GetUICamera();
        co.style = UIStretch.Style.Both;
        // Sizes are relative to a 960x640 reference; for example, a localScale of 960 by 640 gives
        // (1, 1), which fills the screen both ways.
        co.initialSize = new Vector2(go.transform.localScale.x / 960f, go.transform.localScale.y / 640f);
        co.relativeSize = new Vector2(go.transform.localScale.x / 960f, go.transform.localScale.y / 640f);
    }
}
