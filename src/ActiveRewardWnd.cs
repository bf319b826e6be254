/*
 * Shows a list of rewards in a pop-up panel (red or blue) that grows in and then plays a victory
 * effect. ActiveRewardWnd picks the styled child, merges same-type rewards of some types, and
 * hands the list to that child's ActiveRewardComponent. The component clones a template icon per
 * reward, sizes the background by item count, and centres the grid. Clicking an icon opens a
 * preview; through DeleGateShow and DeleGateHide the window hides and later restores its opener
 * and the guide window around it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveRewardComponent : MonoBehaviour
{
    public delegate void ObjDelegate(GameObject go);
    
    /// <summary>
    /// Set by ActiveRewardWnd to hide the opener and guide windows while a preview is shown.
    /// </summary>
    public UIDelegate.VoidDelegate DeleGateShow;

    /// <summary>
    /// Set by ActiveRewardWnd to restore those windows once the preview hands control back.
    /// </summary>
    public UIDelegate.VoidDelegate DeleGateHide;

    public ObjDelegate OnClick;

    private DailySignInReardIconTemplate _temp;
    private UIGrid _grid;
	private UILabel _titleLabel;
    private GameObject _itemTemp;
    private UISprite _BGSprite;
    private UISprite _dSprite;
    private GameObject _zhezhao;
    private GameObject _Victory;

    /// <summary>
    /// The list of reward clones; _Destroy empties it before each new SetData.
    /// </summary>
    private Dictionary<byte, DailySignInReardIconTemplate> _dic = new Dictionary<byte, DailySignInReardIconTemplate>();

    private List<GameObject> _list = new List<GameObject>();

    private List<DBRewardRuleItemData> _awardList = new List<DBRewardRuleItemData>();

    private ActiveRewardWnd.WinStyle _type = ActiveRewardWnd.WinStyle.Blue;

    private bool _showEffect = true;

    /// <summary>
    /// The grid's base position; _ResetGridPos shifts it right when there are fewer than three
    /// items.
    /// </summary>
    private Vector3 _CenterPos = new Vector3(-150, 75, 0);

	// Use this for initialization
	void Start () 
	{
       
	}
	
	// Update is called once per frame
	void Update () 
	{
	    
	}

    /// <summary>
    /// Finds the children, wires the mask click, and leaves the template, effect and panel hidden;
    /// Show later makes the panel visible again.
    /// </summary>
    public virtual void Init()
    {
        _grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();

        _itemTemp = (transform.Find("SingleRewardTemplate")).gameObject;

		_titleLabel = (transform.Find("NameLabel")).GetComponent<UILabel>();

        _zhezhao = transform.Find("Zhezhao").gameObject;

        _BGSprite = transform.Find("RightBackBoard").GetComponent<UISprite>();

         _dSprite = transform.Find("Desn/Back").GetComponent<UISprite>();

            _Victory = transform.Find("Victory").gameObject;

		

        // Clicking the mask calls OnClick, which the window sets to close itself.
        UIEventListener.Get(_zhezhao).onClick = _CloseOnClick;


        NGUITools.SetActive(_itemTemp,false);
        _SetEffect(false);
        NGUITools.SetActive(gameObject,false);
    }




    void _SetEffect(bool active)
    {
        NGUITools.SetActive(_Victory,active);
    }

    void _StartEffect()
    {
        _SetEffect(true);
    }

    void _EndEffect()
    {
        _SetEffect(false);
    }

    void _StartFlowOut()
    {
        // The panel starts at zero scale and is made active, and the effect is hidden until the
        // grow-in ends.
        gameObject.transform.localScale = new Vector3(0f, 0f, 0f);

        NGUITools.SetActive(gameObject, true);

        _EndEffect();

        // iTween drives a value from 0 to 1 over 0.2 seconds, calling AnimStep2 by name on each
        // step and AnimStep3 once at the end.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", iTween.EaseType.easeInCirc,
            "onupdatetarget", gameObject, "onupdate", "AnimStep2", "oncompletetarget", gameObject, "oncomplete", "AnimStep3",
            "ignoretimescale", false));
    }

    void AnimStep3()
    {
        // Sets the scale to exactly 1, then turns on the victory effect unless ShowNoEffect
        // started this.
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        if (_showEffect)
        {
            _StartEffect();
        }
    }

    void AnimStep2(float value)
    {
        gameObject.transform.localScale = new Vector3(value, value, value);

    }

    void _Destroy()
    {
        // Destroys the clones from last to first, then clears the list, so a new SetData starts
        // with an empty grid.
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
    }

    public void SetTitle(string title)
    {
		_titleLabel.text = title;
    }

    public void SetData(List<DBRewardRuleItemData> rewards, ActiveRewardWnd.WinStyle type)
    {
        _Destroy();
        _type = type;
        // Holds the caller's list itself rather than a copy; the items are built only when Show or
        // ShowNoEffect runs _Bind.
        _awardList = rewards;
    }

    public virtual void Show()
    {
        _showEffect = true;
        _Bind();
        _StartFlowOut();
    }

    public void ShowNoEffect()
    {
        _showEffect = false;
        _Bind();
        _StartFlowOut();
    }

    void _Update()
    {

    }

    void _CloseOnClick(GameObject go)
    {
        if (OnClick != null)
            OnClick(go);
    }

    //通过这个隐藏界面
    void _ReopenForHideThis()
    {
        if (DeleGateHide != null)
            DeleGateHide();
    }

    void _Bind()
    {
        // The template is made active only while clones are made, so the clones are active, and it
        // is hidden again afterwards.
        NGUITools.SetActive(_itemTemp, true);
        for (int i = 0; i < _awardList.Count; i++)
        {
            _AddItem(_awardList[i]);
        }
        // More than three rewards get the tall layout (340 background, 266 description). Otherwise
        // the background is 210 and the description is 110 for blue or 136 for red, with the panel
        // moved down 90 and the effect up 80.
        if (_awardList.Count > 3)
        {
            if (_type == ActiveRewardWnd.WinStyle.Blue)
            {
                _BGSprite.transform.localScale = new Vector3(_BGSprite.transform.localScale.x, 340, _BGSprite.transform.localScale.z);
                _dSprite.transform.localScale = new Vector3(_dSprite.transform.localScale.x, 266, _dSprite.transform.localScale.z);
                transform.localPosition = new Vector3(0, 0, 0);
                _Victory.transform.localPosition = new Vector3(0, 0, 50);
            }
            else
            {
                _BGSprite.transform.localScale = new Vector3(_BGSprite.transform.localScale.x, 340, _BGSprite.transform.localScale.z);
                _dSprite.transform.localScale = new Vector3(_dSprite.transform.localScale.x, 266, _dSprite.transform.localScale.z);
                transform.localPosition = new Vector3(0, 0, 0);
                _Victory.transform.localPosition = new Vector3(0, 0, 50);
            }
        }
        else
        {
            if (_type == ActiveRewardWnd.WinStyle.Blue)
            {
                _BGSprite.transform.localScale = new Vector3(_BGSprite.transform.localScale.x, 210, _BGSprite.transform.localScale.z);
                _dSprite.transform.localScale = new Vector3(_dSprite.transform.localScale.x, 110, _dSprite.transform.localScale.z);
                transform.localPosition = new Vector3(0, -90, 0);
                _Victory.transform.localPosition = new Vector3(0, 80, 50);
            }
            else
            {
                _BGSprite.transform.localScale = new Vector3(_BGSprite.transform.localScale.x, 210, _BGSprite.transform.localScale.z);
                _dSprite.transform.localScale = new Vector3(_dSprite.transform.localScale.x, 136, _dSprite.transform.localScale.z);
                transform.localPosition = new Vector3(0, -90, 0);
                _Victory.transform.localPosition = new Vector3(0, 80, 50);
            }
        }
        NGUITools.SetActive(_itemTemp, false);
        _ResetGridPos();
        // The position is set first, then the grid lays out its children.
        _grid.GetComponent<UIGrid>().Reposition();
    }

    void _AddItem(DBRewardRuleItemData data)
    {
        GameObject cloneObj = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
        // Each clone is named from its reward data.
        cloneObj.name = CommonFunc.GetCommonRewardNameString(data);

        CommIconControl icon = cloneObj.GetComponent<CommIconControl>();
        icon.Init();
        icon.OnClick = _ClickPreview;
        icon.SetData(data);
        // Copies the template's scale onto each clone.
        icon.gameObject.transform.localScale = _itemTemp.transform.localScale;
        _grid.Reposition();
        _list.Add(cloneObj);
    }

    void _ClickPreview(uint cardID)
    {
        // Opens the preview for the clicked card and gives it _ReopenForHideThis to call back,
        // then runs DeleGateShow so the windows behind are hidden.
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd pw = (GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd);
        pw.PreviewDBInit((int)cardID, false);
        pw.InitWndStr(_ReopenForHideThis, "ActiveRewardWnd", "ActiveRewardWnd", "ActiveRewardWnd");

        if (DeleGateShow != null)
        {
            DeleGateShow();
        }
    }

    void _Hide()
    {
        NGUITools.SetActive(gameObject.transform.gameObject, false);
    }

    void _ResetGridPos()
    {
        // Counts the grid's children. With a cell width of 100, one item puts the grid at x = -50,
        // two items at x = -100, and three or more at x = -150.
        int count = _grid.transform.childCount;

        if (count == 1)
        {
            _grid.transform.localPosition = _CenterPos + new Vector3(_grid.cellWidth, 0, 0);
        }
        else if (count == 2)
        {
            _grid.transform.localPosition = _CenterPos + new Vector3(_grid.cellWidth/2, 0, 0);
        }
        else
        {
            _grid.transform.localPosition = _CenterPos;
        }
    }
}

/// <summary>
/// The window's enum values select which styled child, Red or Blue, is used.
/// </summary>
public class ActiveRewardWnd : BaseWnd
{
    static private ActiveRewardWnd instance = null;
    static public ActiveRewardWnd Instance { get { return instance; } }

    public enum WinStyle
    {
        Red = 0,
        Blue = 1,
    }

    /// <summary>
    /// Records that this window hid the guide window, so _Reopen restores it only in that case.
    /// </summary>
    private bool _isGuideWndActive = false;

    private ActiveRewardComponent _activeRewardComp;

    private GameObject _ZheZao;

    protected override void OnOpen()
    {
        if (instance == null)
            instance = this;

        base.OnOpen();
    }

    public override void CloseWnd()
    {
        base.CloseWnd();
        // The exit sound plays after the base close.
        GameApp.GetAudioManager().PlayUIAudio("157", 0f);  //退出音效；
    }

    public void _SetTitle(string title)
    {
        _activeRewardComp.SetTitle(title);
    }

    void _SetData(List<DBRewardRuleItemData> rewards,WinStyle type)
    {
        _activeRewardComp.SetData(rewards, type);
        _activeRewardComp.Show();
    }

    void _SetData(List<DBRewardRuleItemData> rewards, WinStyle type,bool showEffect)
    {
        _activeRewardComp.SetData(rewards, type);
        if (showEffect)
        {
            _activeRewardComp.Show();
        }
        else
        {
            _activeRewardComp.ShowNoEffect();
        }
    }

    /// <summary>
    /// 整理数据
    /// </summary>
    public void Show(string title, List<DBRewardRuleItemData> rewards, WinStyle type)
    {
        // For each reward, FindIndex looks for the first merged entry of the same type.
        List<DBRewardRuleItemData> mergedRewards = new List<DBRewardRuleItemData>();
        for (int i = 0; i < rewards.Count; i++)
        {
            int index = mergedRewards.FindIndex((DBRewardRuleItemData item) =>
            {
                return item.type == rewards[i].type;
            });

            // Types 1, 8 and 5 are summed into that entry; other types are appended even when
            // repeated. For example, [type 1 ×3, type 2, type 1 ×4] becomes [type 1 ×7, type 2].
            if (index >= 0)
            {
                //物品和火石要累加并合成一个和计算，其他类型的文字说明和图标有不同
                if (rewards[i].type == 1 || rewards[i].type == 8 || rewards[i].type == 5)
                {
                    // Changes the count on the caller's item object, because mergedRewards holds the
                    // same references as rewards.
                    mergedRewards[index].SetNum(mergedRewards[index].GetNum()+rewards[i].GetNum());
                    continue;
                }
            }
            mergedRewards.Add(rewards[i]);
        }

        _Show(title, mergedRewards, type);

        GameApp.GetAudioManager().PlayUIAudio("154", 0f);
    }


    void _Show(string title, List<DBRewardRuleItemData> rewards, WinStyle type)
    {
        // _SetStyle must run first, since it picks and initializes the component that the later
        // calls use.
        _SetStyle(type);
        _activeRewardComp.SetTitle(title);
        _SetTitle(title);
        _SetData(rewards, type);
    }

    void _ShowWithNoEffect(string title, List<DBRewardRuleItemData> rewards, WinStyle type)
    {
        _SetStyle(type);
        _activeRewardComp.SetTitle(title);
        _SetTitle(title);
        _SetData(rewards, type,false);
    }

    /// <summary>
    /// Goes straight to the no-effect path, so it also skips the merging, the open sound and the
    /// victory effect.
    /// </summary>
    public void ShowWithNoMusic(string title, List<DBRewardRuleItemData> rewards, WinStyle type)
    {
        _ShowWithNoEffect(title, rewards, type);
    }

    void _SetStyle(WinStyle type)
    {
        // Both children are looked up by name on every call.
        GameObject RedObj = WndRootGameobject.transform.Find("Red").gameObject;
        GameObject BlueObj = WndRootGameobject.transform.Find("Blue").gameObject;

        switch (type)
        {

            case WinStyle.Red:
                NGUITools.SetActive(RedObj,true);
                NGUITools.SetActive(BlueObj,false);
               // The component is taken again on each show, and both preview delegates are rewired
               // to this window.
               _activeRewardComp= RedObj.transform.GetComponent<ActiveRewardComponent>();
               _activeRewardComp.DeleGateShow = _ClickPreview;
               _activeRewardComp.DeleGateHide = _Reopen;

                break;

            case WinStyle.Blue:
                NGUITools.SetActive(RedObj, false);
                NGUITools.SetActive(BlueObj, true);

                _activeRewardComp= BlueObj.transform.GetComponent<ActiveRewardComponent>();
                _activeRewardComp.DeleGateShow = _ClickPreview;
                _activeRewardComp.DeleGateHide = _Reopen;
                break;

       
        }
        // If the type matches neither case, the component from the previous call is used here.
        _activeRewardComp.OnClick = _Close;
        // Init runs on every show, finding the children again and hiding the panel until the
        // grow-in.
        _activeRewardComp.Init();
    }

    void _Close(GameObject go)
    {
        CloseWnd();
    }

    void _Reopen()
    {
        // Shows the window that opened this one again, and the guide window only if _ClickPreview
        // had hidden it.
        _SetActive(OpenerWndName, true);
        if (_isGuideWndActive)
        {
            _SetActive("GuideWnd", true);
            _isGuideWndActive = false;
        }
    }

    void _ClickPreview()
    {
        _SetActive(OpenerWndName , false);
        // The guide window is hidden only while it is both open and active, and the flag remembers
        // that.
        if (_IsGuideWndActive())
        {
            _SetActive("GuideWnd", false);
            _isGuideWndActive = true;
        }
    }

    bool _IsGuideWndActive()
    {
        string wndName = "GuideWnd";
        if (GameApp.GetUIManager().GetWnd(wndName).IsOpen() && GameApp.GetUIManager().GetWnd(wndName).IsActive())
        {
            return true;
        }
        return false;
    }

    void _SetActive(string wndName, bool bActive)
    {
        // Windows with an empty name, and windows that are not open, are left alone.
        if (!string.IsNullOrEmpty(wndName) && GameApp.GetUIManager().GetWnd(wndName).IsOpen())
        {
            GameApp.GetUIManager().GetWnd(wndName).SetActive(bActive);
        }
    }
}
