/*
 * Shows the level-up reward window. It uses a LevelUPRewardComp found under Root, a back button
 * taken from a shared ButtonGroup prefab, and a tab that switches to the daily mission window.
 * OnOpen builds the button group and looks up the component once, while OnClose destroys the group
 * so the next open builds a fresh one.
 */
using UnityEngine;

/// <summary>
/// 
/// 
/// 势力升级界面
/// 
/// 
/// 
/// </summary>
public class LevelUpRewardWnd : BaseWnd
{
    /// <summary>
    ///标题组件
    /// </summary>
    private UIGrid TitleGrid;
    /// <summary>
    /// 标题预设
    /// </summary>
    private GameObject goTitleItemPrefab;
    //附属按钮
    public GameObject goBack;
    //描述:
    public UILabel LabContent;
    public GameObject QieHuanDailyMissionButton;
    LevelUPRewardComp _compoent;
    ButtonGroup _btnSet;



    public LevelUpRewardWnd()
    {

    }

    #region Win Life
    protected override void OnOpen()
    {
        _AddEventListener();
        _Init();
        _compoent.SetVisible(true);
        // The tab is looked up and its click handler rebound on every open.
        QieHuanDailyMissionButton = WndRootGameobject.transform.Find("Root/Title/DailyMissionTab").gameObject;
        UIEventListener.Get(this.QieHuanDailyMissionButton).onClick = QieHuanDailyMission;
    }

    protected override void OnClose()
    {
        base.OnClose();
        //释放按钮组件,
        NGUITools.Destroy(_btnSet.gameObject);
        _btnSet = null;

        _compoent.SetVisible(false);
    }
    public override void SetActive(bool bActive)
    {
        // On show, the window is activated before the component. On hide, the component is hidden
        // first, so it is turned on only inside an active window and turned off before the window
        // goes inactive.
        if (bActive)
        {
            base.SetActive(bActive);
            _compoent.SetVisible(bActive);
        }
        else
        {
            _compoent.SetVisible(bActive);
            base.SetActive(bActive);
        }
    }
    #endregion

    public void _OnBack(GameObject go)
    {
        _OpenWin();
    }

    private void _OpenWin()
    {
        // Returns first to the window that opened this one, and closes this one. Otherwise it
        // falls back to the last opened window and leaves this one open. If neither name is set,
        // nothing happens.
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            string winName = OpenerWndName;
            _SetWndActive(winName);

            CloseWnd();
        }
        else if (!string.IsNullOrEmpty(BaseWnd.sLastOpenWndName))
        {
            string winName = BaseWnd.sLastOpenWndName;
            _SetWndActive(winName);
        }
    }


    private void QieHuanDailyMission(GameObject go)
    {
        CloseWnd();
        GameApp.GetUIManager().OpenWnd("DailyMissionWnd",true,true,eUILayer.MaxLayer);

    }

    private void _SetWndActive(string winName)
    {
        if (!string.IsNullOrEmpty(winName))
        {
            // An already open window is just reactivated. A closed one is opened on the max layer.
            if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(winName).SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(winName, true, true, eUILayer.MaxLayer);
            }
        }
    }

    private void _SetGetButtonStatus(bool status)
    {
    }


    #region 界面初始化
    private void _Init()
    {
        if (null == _compoent)
        {
            _compoent = this.WndRootGameobject.transform.Find("Root").GetComponent<LevelUPRewardComp>();
            _compoent.Init();
        }
    }
    private void _AddEventListener()
    {
        if (null == _btnSet)
        {
            _btnSet = this.WndRootGameobject.AddChild(GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _btnSet.SetDraggable(false);
        }

        // Slot 4 becomes a gray back button wired to _OnBack. It is set on every open, so the
        // handler is reapplied even when the group already exists.
        _btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", _OnBack, 24f, 1, false);
    }

    #endregion
}
