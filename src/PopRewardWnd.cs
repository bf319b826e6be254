/*
 * Shows a pop-up listing reward items, scaling it in with a short tween and optionally playing a
 * victory effect once the tween ends. PopRewardWnd's show methods first call _SetStyle, which
 * activates the Blue root, binds that PopRewardComponent's callbacks and runs Init, and then set
 * the description, title and data. The component clones a hidden template into a grid for each
 * reward, sizes the backboard to the item count and centres short rows. Clicking an item opens
 * PreviewWnd and hides the opener window through DeleGateShow; DeleGateHide, reached through the
 * preview's callback, reactivates it. Clicking the mask closes the window through OnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopRewardComponent : MonoBehaviour
{
    public delegate void ObjDelegate(GameObject go);

    /// <summary>
    /// Fired after an item preview opens; PopRewardWnd sets it to hide its opener window.
    /// </summary>
    public UIDelegate.VoidDelegate DeleGateShow = null;
    /// <summary>
    /// Called through _ReopenForHideThis, which is handed to PreviewWnd; PopRewardWnd sets it to
    /// reactivate the opener window.
    /// </summary>
    public UIDelegate.VoidDelegate DeleGateHide = null;

    public ObjDelegate OnClick = null;

    DailySignInReardIconTemplate _temp = null;
    UIGrid                       _grid = null;
    UILabel                      _titleLabel = null;
    GameObject                   _itemTemp = null;
    UISprite                     _BGSprite = null;
    UISprite                     _dSprite = null;
    UILabel                      _descriptionLabel = null;
    GameObject                   _zhezhao = null;
    GameObject                   _Victory = null;
    /// <summary>
    /// Clones made by _AddItem, kept so that _Destroy can remove them before the next data set.
    /// </summary>
    List<GameObject>             _list = new List<GameObject>();
    /// <summary>
    /// Holds the caller's list reference as given; _Bind reads it on each show.
    /// </summary>
    List<DBRewardRuleItemData>    _awardList = new List<DBRewardRuleItemData>();

    /// <summary>
    /// Chooses which set of heights _Bind applies.
    /// </summary>
    ActiveRewardWnd.WinStyle _type = ActiveRewardWnd.WinStyle.Blue;
    /// <summary>
    /// Set by Show or ShowNoEffect and read in AnimStep3 when the scale-in tween completes.
    /// </summary>
    bool _showEffect = true;

    /// <summary>
    /// Base grid position; _ResetGridPos offsets it when there are one or two items.
    /// </summary>
    Vector3 _CenterPos = new Vector3(-140, 75, 0);

    /// <summary>
    /// Finds children by fixed paths, so renaming them in the prefab breaks these lookups. It ends
    /// with the template, the effect and the component itself hidden; PopRewardWnd runs it before
    /// every show, and _StartFlowOut makes the component visible again.
    /// </summary>
    public virtual void Init()
    {
        _grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();

        _itemTemp = transform.Find("SingleRewardTemplate").gameObject;

        _titleLabel = transform.Find("NameLabel").GetComponent<UILabel>();
        _descriptionLabel = transform.Find("Desn/Label").GetComponent<UILabel>();
        _zhezhao = transform.Find("Zhezhao").gameObject;

        _BGSprite = transform.Find("RightBackBoard").GetComponent<UISprite>();
        _dSprite = transform.Find("Desn/Back").GetComponent<UISprite>();

        _Victory = transform.Find("Victory").gameObject;
        // Clicking the mask only forwards to OnClick; the owner decides how to close.
        UIEventListener.Get(_zhezhao).onClick = _CloseOnClick;
          

        NGUITools.SetActive(_itemTemp, false);
        _SetEffect(false);
        NGUITools.SetActive(gameObject, false);
    }

    private void _SetEffect(bool active)
    {
        NGUITools.SetActive(_Victory, active);
    }

    private void _StartEffect()
    {
        _SetEffect(true);
    }

    private void _EndEffect()
    {
        _SetEffect(false);
    }

    /// <summary>
    /// Scale is set to 0 before activation so the pop-up never appears at full size before the
    /// tween; the effect stays hidden until the tween ends.
    /// </summary>
    private void _StartFlowOut()
    {
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        NGUITools.SetActive(gameObject,true);
        _EndEffect();
        // iTween calls the update and complete handlers by method name on gameObject, so AnimStep2
        // and AnimStep3 must keep these names. The value runs from 0 to 1 over 0.2 s with
        // easeOutBack, which overshoots past 1 before settling.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f,
            "time", 0.2f, "easetype", iTween.EaseType.easeOutBack,
            "onupdatetarget", gameObject, "onupdate", "AnimStep2",
            "oncompletetarget", gameObject, "oncomplete", "AnimStep3",
            "ignoretimescale", false));
    }

    void AnimStep3()
    {
        // Snaps to exactly 1 after the overshooting ease, then starts the effect only when it was
        // requested by Show rather than ShowNoEffect.
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        if (_showEffect == true)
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
        // Walks the list backwards while destroying each clone, then empties it.
        for(int i=_list.Count-1;i>=0;i--)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
    }

    public void SetTitle(string title)
    {
        _titleLabel.text = title;
    }

    public void SetDescription(string text)
    {
        _descriptionLabel.text = text;
    }

    /// <summary>
    /// Old clones are removed at once; new ones are built only when Show or ShowNoEffect runs
    /// _Bind.
    /// </summary>
    public void SetData(List<DBRewardRuleItemData> list)
    {
        _Destroy();
        _awardList = list;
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
        {
            OnClick(go);
        }

    }

    void _ReopenForHideThis()
    {
        if (DeleGateHide != null)
        {
            DeleGateHide();
        }
    }
    void _Bind()
    {
        // Clones copy the template's active state, so the template is switched on while cloning
        // and switched off again afterwards.
        NGUITools.SetActive(_itemTemp, true);
        for (int i = 0; i < _awardList.Count; i++)
        {
            _AddItem(_awardList[i]);
        }

        // More than three rewards use the taller layout. For Blue, 4 items give a backboard
        // y-scale of 380 and a description y-scale of 266 with the component at the origin; 3 or
        // fewer give 245 and 110, move the component to y -90 and the effect to y 80.
        if (_awardList.Count > 3)
        {
            if (_type == ActiveRewardWnd.WinStyle.Blue)
            {
                _BGSprite.transform.localScale = new Vector3(_BGSprite.transform.localScale.x, 380, _BGSprite.transform.localScale.z);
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
                _BGSprite.transform.localScale = new Vector3(_BGSprite.transform.localScale.x, 245, _BGSprite.transform.localScale.z);
                _dSprite.transform.localScale = new Vector3(_dSprite.transform.localScale.x, 110, _dSprite.transform.localScale.z);
                transform.localPosition = new Vector3(0, -90, 0);
                _Victory.transform.localPosition = new Vector3(0, 80, 50);
            }
            else
            {
                _BGSprite.transform.localScale = new Vector3(_BGSprite.transform.localScale.x, 245, _BGSprite.transform.localScale.z);
                _dSprite.transform.localScale = new Vector3(_dSprite.transform.localScale.x, 136, _dSprite.transform.localScale.z);
                transform.localPosition = new Vector3(0, -90, 0);
                _Victory.transform.localPosition = new Vector3(0, 80, 50);
            }

        }
        NGUITools.SetActive(_itemTemp, false);

        // Runs after every clone exists, because the offset depends on the grid's child count.
        _ResetGridPos();
    }

    /// <summary>
    /// Each clone is named after the reward type, has its click routed to _ClickPreview, copies the
    /// template's local scale and triggers a grid reposition.
    /// </summary>
    void _AddItem(DBRewardRuleItemData data)
    {
        GameObject itemObj = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
        itemObj.name = data.type.ToString();
        CommIconControl cic = itemObj.GetComponent<CommIconControl>();
        cic.Init();
        cic.OnClick = _ClickPreview;
        cic.SetData(data);
        cic.gameObject.transform.localScale = _itemTemp.transform.localScale;
        _grid.Reposition();

        _list.Add(itemObj);
    }

    /// <summary>
    /// Opens the preview for the clicked card, gives it _ReopenForHideThis as its callback, then
    /// fires DeleGateShow so the owner can hide its opener.
    /// </summary>
    void _ClickPreview(uint cardID)
    {

        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd pw = (GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd);
        pw.PreviewDBInit((int)cardID, false);
        pw.InitWndStr(_ReopenForHideThis, "PopRewardWnd", "PopRewardWnd", "PopRewardWnd");

        if (DeleGateShow != null)
        {
            DeleGateShow();
        }

    }

    void _Hide()
    {
        NGUITools.SetActive((transform).gameObject, false);
    }

    /// <summary>
    /// Shifts the grid right so short rows sit centred: with cellWidth 100, one item puts the grid
    /// at (-40, 75), two at (-90, 75), and three or more at (-140, 75).
    /// </summary>
    void _ResetGridPos()
    {
        int count = _grid.transform.childCount;
        if (count == 1)
        {
            _grid.transform.localPosition = _CenterPos + new Vector3(_grid.cellWidth, 0, 0);
        }
        else if (count == 2)
        {
            _grid.transform.localPosition = _CenterPos + new Vector3(_grid.cellWidth / 2, 0, 0);
        }
        else
        {
            _grid.transform.localPosition = _CenterPos;
        }
    }
}

public class PopRewardWnd : BaseWnd
{
    /// <summary>
    /// Set on the first OnOpen while it is null and never cleared in this class, so it keeps
    /// referring to that window.
    /// </summary>
    static PopRewardWnd instance = null;
    public static PopRewardWnd Instance
    {
        get
        {
            return instance;
        }
    }

    PopRewardComponent        _activeRewardComp = null;

    GameObject _ZheZao = null;

    void _Init()
    {
    }

    protected override void OnOpen()
    {
        if (instance == null)
        {
            instance = this;
        }

        base.OnOpen();
        WndRootGameobject.transform.localPosition = new Vector3(0, 0, -2800);
    }

    protected override void OnClose()
    {	
		base.OnClose();
	}

    /// <summary>
    /// Every close, including a mask click through _Close, plays UI audio "157".
    /// </summary>
    public override void CloseWnd()
    {
        base.CloseWnd();
        GameApp.GetAudioManager().PlayUIAudio("157", 0);
    }

    public void _SetTitle(string title)
    {
        _activeRewardComp.SetTitle(title);
    }

    /// <summary>
    /// Always plays the effect; the two-argument overload chooses by showEffect.
    /// </summary>
    private void _SetData(List<DBRewardRuleItemData> list)
    {
        _activeRewardComp.SetData(list);
        _activeRewardComp.Show();
    }

    private void _SetData(List<DBRewardRuleItemData> list,bool showEffect)
    {
        _activeRewardComp.SetData(list);
        if (showEffect == true)
        {
            _activeRewardComp.Show();
        }
        else
        {
            _activeRewardComp.ShowNoEffect();
        }
        
    }

    /// <summary>
    /// Plays UI audio "154" after the pop-up is built; ShowWithNoMusic skips both this sound and
    /// the victory effect.
    /// </summary>
    public void Show(string title, string description, List<DBRewardRuleItemData>  list)
    {
        _Show(title, description, list);
        GameApp.GetAudioManager().PlayUIAudio("154", 0);
    }

    private void _Show(string title, string description, List<DBRewardRuleItemData> list)
    {
        // Must run first: it assigns _activeRewardComp and re-runs its Init, and the calls that
        // follow depend on both.
        _SetStyle();
        _activeRewardComp.SetDescription(description);
        _SetTitle(title);
        _SetData(list);
    }

    private void _ShowWithNoEffect(string title, string description, List<DBRewardRuleItemData> list)
    {
        _SetStyle();
        _activeRewardComp.SetDescription(description);
        _SetTitle(title);
        _SetData(list,false);
    }

    public void ShowWithNoMusic(string title, string description, List<DBRewardRuleItemData> list)
    {
        _ShowWithNoEffect(title, description, list);
    }

    /// <summary>
    /// Always shows the Blue root and hides Red, then rebinds the callbacks and re-initialises the
    /// component on each show.
    /// </summary>
    void _SetStyle()
    {
        GameObject rootRed = WndRootGameobject.transform.Find("Red").gameObject;
        GameObject rootBlue = WndRootGameobject.transform.Find("Blue").gameObject;

        NGUITools.SetActive(rootRed, false);
        NGUITools.SetActive(rootBlue, true);

        _activeRewardComp = rootBlue.transform.GetComponent<PopRewardComponent>();
        _activeRewardComp.DeleGateShow = _ClickPreview;
        _activeRewardComp.DeleGateHide = _Reopen;
        _activeRewardComp.OnClick = _Close;
        _activeRewardComp.Init();
    }

    void _Close(GameObject go)
    {

        CloseWnd();
    }

    void _Reopen()
    {
        // Checks both that an opener name is set and that the opener is open before reactivating
        // it; _ClickPreview deactivates the same window when a preview opens.
        if (string.IsNullOrEmpty(OpenerWndName) == false && GameApp.GetUIManager().GetWnd(OpenerWndName).IsOpen() == true)
        {
            GameApp.GetUIManager().GetWnd(OpenerWndName).SetActive(true);
        }
    }

    void _ClickPreview()
    {
        if (string.IsNullOrEmpty( OpenerWndName) == false && GameApp.GetUIManager().GetWnd(OpenerWndName).IsOpen() == true)
        {
            GameApp.GetUIManager().GetWnd(OpenerWndName).SetActive(false);
        }
    }
}
