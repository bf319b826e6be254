/*
 * Popup for a map level that offers fight and sweep. GetMapLevelID fills it with the level title,
 * the remaining sweep count out of 5 and the earned stars. It wires the buttons to the caller's
 * callbacks and enables sweep only when the level has a star and fighting is allowed. Update waits
 * 0.2 seconds before letting a click on the map collider close the popup, so a click that arrives
 * within that time does not close it.
 */
using UnityEngine;

public class saoDangPrePanel : MonoBehaviour
{
    public int MapLevelID = 0;
    public UILabel LeftTime;
    public UILabel TitleName;
    public UILabel InfoLabel;

    /// <summary>
    /// Three stars, matching the easy, normal and hard conditions; entries are shown from index 0
    /// upward.
    /// </summary>
    public UISprite[] Stars = new UISprite[3];
    public GameObject FightButton;
    public GameObject SaoDangButton;

    public delegate void saoDangPrePanelCallBak();
    private event saoDangPrePanelCallBak FightCallBak;
    private event saoDangPrePanelCallBak saoDangCallBak;

    private GameObject MapColliders;

    private string forbitStr;

    /// <summary>
    /// Time in seconds since GetMapLevelID; Update counts it up to the 0.2 second close delay.
    /// </summary>
    float TimeTir = 0f;

    /// <summary>
    /// Reset on each fill; once true, the map collider has the close handler attached.
    /// </summary>
    private bool CanCloseThisPanel = false;

    /// <summary>
    /// Fills and arms the popup and must be called before it is shown; all state is reset, so
    /// repeated calls start over. CanFight false shows a locked message and makes fighting pop
    /// forbitText. In the newbie phase, before the sweep-open map, it returns early with sweep
    /// greyed and the count hidden.
    /// </summary>
    public void GetMapLevelID(int Level, saoDangPrePanelCallBak fightCall, saoDangPrePanelCallBak saoDangCall, GameObject mapCollider, bool CanFight = true,string forbitText="")
    {
        CanCloseThisPanel = false;
        TimeTir = 0f;
        MapColliders = mapCollider;

        FightCallBak = fightCall;
        saoDangCallBak = saoDangCall;
        forbitStr = forbitText;

        LevelDBData levelDbData = DBManager.GetDBLevel().GetLevelDBDataByLocationID(Level);
        MapLevelID = Level;
        TitleName.text = GameApp.GetLocalization().GetText("LevelNameLocal", levelDbData.NameID);

        LeftTime.text = GameApp.GetMainRole().m_mopUpCount + "/5";

        int StarNum = 0;

        // All stars are hidden first, so a level with no record shows none.
        foreach (UISprite item in this.Stars)
        {
            item.gameObject.SetActive(false);
        }

        if (LevelData.Instance().GetDataByID(levelDbData.ID) != null)
        {
            // Later checks overwrite earlier ones, so the highest finished condition decides: hard
            // finished gives 3 even if normal is not.
            if (LevelData.Instance().GetDataByID(levelDbData.ID).bEasyConditionFinished == true)
            {
                StarNum = 1;
            }
            if (LevelData.Instance().GetDataByID(levelDbData.ID).bNormalConditionFinished == true)
            {
                StarNum = 2;
            }
            if (LevelData.Instance().GetDataByID(levelDbData.ID).bHardConditionFinished == true)
            {
                StarNum = 3;
            }

            for (int i = 0; i < StarNum; i++)
                this.Stars[i].gameObject.SetActive(true);
        }

        if (!CanFight)
        {
            InfoLabel.text = GameApp.GetLocalization().GetText("UILocal", 20480);
            // Fight handlers are assigned, as is the sweep handler.
            UIEventListener.Get(FightButton).onClick = OnFightForbitClick;
            SaoDangButton.GetComponentInChildren<UISprite>().spriteName = "lanseanniuquse";
            SaoDangButton.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            UIEventListener.Get(FightButton).onClick = OnFightClick;
        }

        //新手期不开放扫荡，首先屏蔽小挑战，然后将扫荡改为灰色...
        HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if (LevelData.Instance().GetMaxMapID() <= DBManager.GetDBLevel().OpenSaoDangMap && GameApp.Instance().NewBie)
        {
            LeftTime.gameObject.SetActive(false);
            this.InfoLabel.transform.localPosition = new Vector3(111f,-20f,-5f);
            InfoLabel.text = GameApp.GetLocalization().GetText("UILocal", 20479);
            SaoDangButton.GetComponentInChildren<UISprite>().spriteName = "lanseanniuquse";
            SaoDangButton.GetComponent<BoxCollider>().enabled = false;
            return;
        }

        // Sweep is clickable only with at least one star and fighting allowed; otherwise it is
        // greyed and its collider turned off.
        if (StarNum >= 1 && CanFight)
        {
            InfoLabel.text = GameApp.GetLocalization().GetText("UILocal", 20452);
            UIEventListener.Get(SaoDangButton).onClick = OnSaoDangClick;
            SaoDangButton.GetComponentInChildren<UISprite>().spriteName = "lanseanniu";
            SaoDangButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            InfoLabel.text = GameApp.GetLocalization().GetText("UILocal", 20480);
            SaoDangButton.GetComponentInChildren<UISprite>().spriteName = "lanseanniuquse";
            SaoDangButton.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Detaches itself from the map collider, turns that collider off and hides the popup; Update
    /// attaches it again on the next fill.
    /// </summary>
    private void ClosePreSaoDang(GameObject go)
    {
        UIEventListener.Get(MapColliders).onClick -= ClosePreSaoDang;
        MapColliders.GetComponent<BoxCollider>().enabled = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The handler is cleared before the callback, so a second click cannot fire it again before
    /// the popup hides.
    /// </summary>
    private void OnFightClick(GameObject go)
    {
        UIEventListener.Get(FightButton).onClick = null;
        FightCallBak();

        this.gameObject.SetActive(false);
    }

    private void OnFightForbitClick(GameObject go)
    {
        GameApp.GetUIManager().PopTouchTipsWnd(null, forbitStr);
    }

    private void OnSaoDangClick(GameObject go)
    {
        UIEventListener.Get(SaoDangButton).onClick = null;
        saoDangCallBak();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Accumulates frame time; after more than 0.2 seconds it attaches the close handler once and
    /// stops counting.
    /// </summary>
    void Update()
    {
        if (!CanCloseThisPanel)
        {
            TimeTir += Time.deltaTime;
            if (TimeTir > 0.2f)
            {
                UIEventListener.Get(MapColliders).onClick += ClosePreSaoDang;
                CanCloseThisPanel = true;
            }
        }
    }


}
