/*
 * Wires both tabs to one handler, which switches GuildShopWnd to the tab's panel and shows the
 * arrow only on the chosen tab. Each frame it copies the guild coin count from GuildData into the
 * label.
 */
using UnityEngine;

public class GuildShopWndFrameWndComponent : MonoBehaviour 
{
    public InfoTab dailyShopInfoTab;
    public InfoTab bossShopInfoTab;
    public GameObject goGuildCoinInfo;
    public UILabel lblGuildCoinNum;

	// Use this for initialization
	void Start () 
    {
        dailyShopInfoTab.onTabStateChange = OnGuildShopWndTabStateChange;
        bossShopInfoTab.onTabStateChange = OnGuildShopWndTabStateChange;
	}
	
	// Update is called once per frame
	void Update ()
    {
        lblGuildCoinNum.text = GuildData.Instance().GuildCoin.ToString();
	}

    /// <summary>
    /// Only the checked transition acts, so the unchecked event from the tab being left is ignored.
    /// The tab index is cast straight to the window status, so tab indices must equal the enum
    /// values: 1 for daily and 2 for boss.
    /// </summary>
    void OnGuildShopWndTabStateChange(GameObject go, bool state, int tabIndex)
    {
        if (state)
        {
            GuildShopWnd.Instance.GoToWnd((GuildShopWnd.GuildShopWndStatus)tabIndex);

            if (dailyShopInfoTab && dailyShopInfoTab.sprtArrow)
            {
                dailyShopInfoTab.sprtArrow.enabled = (go == dailyShopInfoTab.gameObject);
            }
            if (bossShopInfoTab && bossShopInfoTab.sprtArrow)
            {
                bossShopInfoTab.sprtArrow.enabled = (go == bossShopInfoTab.gameObject);
            }
        }
    }
}
