/*
 * Shows a pop-up list of reward entries and provides the icon controls used to display reward
 * items. ActivitiesRewardWnd.Show fetches the PopViewWnd child, initializes its
 * ActiviesRewardComponent, sets the title and hands over the data list. The component clears
 * earlier cells and clones one cell per distinct top value into a grid. Clicking the mask routes
 * through the component's OnClick back to the window, which closes and plays a sound. The three
 * item controls differ only in which name and count labels they fill.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlueRewardItemControl : CommIconControl
{
	private UILabel _NumLabel;
	private UILabel _NameLabel;

	public override void Init ()
	{
		base.Init();
		_NumLabel = transform.Find("Text/NumLabel").GetComponent<UILabel>();
		_NameLabel = transform.Find("Text/NameLabel").GetComponent<UILabel>();
	}

	public override void SetData(DBRewardRuleItemData data)
	{
		base.SetData(data);
		this._NameLabel.text = (this as CommIconControl).ItemName;
		this._NumLabel.text = data.GetNum().ToString();
	}

    /// <summary>
    /// Rewrites the count label as "owned/required", green when AllNum meets the required count and
    /// red otherwise: required 5 with AllNum 7 shows a green 7/5. It parses the label text, so it
    /// must follow SetData and run once per SetData.
    /// </summary>
    public void SetTupoNum(int AllNum)
    {
        if (AllNum>=int.Parse(_NumLabel.text))
        {
            _NumLabel.text = FontMgr.FontColor_Green + AllNum + "/" + _NumLabel.text;
        }
        else
        {
            _NumLabel.text = FontMgr.FontColor_Red + AllNum + "/" + _NumLabel.text;
        }
    }
}
public class NumRewardItemControl : CommIconControl
{
	private UILabel _NumLabel;

	public override void Init ()
	{
		base.Init();
		_NumLabel = transform.Find("Text/NumLabel").GetComponent<UILabel>();
	}

	public override void SetData(DBRewardRuleItemData data)
	{
		base.SetData(data);
		this._NumLabel.text = data.GetNum().ToString();
	}
}
public class RedRewardItemControl : CommIconControl
{
	private UILabel _NumLabel;
	private UILabel _NameLabel;

	public override void Init ()
	{
		base.Init();
		_NumLabel = transform.Find("Text/NumLabel").GetComponent<UILabel>();
		_NameLabel = transform.Find("Text/NameLabel").GetComponent<UILabel>();
	}
	
	public override void SetData(DBRewardRuleItemData data)
	{
		base.SetData(data);
		this._NameLabel.text = (this as CommIconControl).ItemName;
		this._NumLabel.text = data.GetNum().ToString();
	}
}

public class ActiviesRewardComponent : MonoBehaviour
{
	public delegate void ObjDelegate(GameObject go);
	/// <summary>
	/// Invoked with the clicked mask object; the window sets it to close itself.
	/// </summary>
	public ObjDelegate OnClick;
	
	/// <summary>
	/// Created cells keyed by the data's top value, so duplicate entries in a list produce a single
	/// cell.
	/// </summary>
	private Dictionary<uint,DrawCardRewardTemplate> _dic= new Dictionary<uint,DrawCardRewardTemplate>();

	private DrawCardRewardTemplate _temp;
	
	private UIGrid _grid;
	private UILabel _titleLabel;

	private List<DBDrawCardData> _list=new List<DBDrawCardData>();
	private GameObject _itemTemp;
	private GameObject _zhezhao;
	
	public void Init()
	{
		_grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();
		_itemTemp = transform.Find ("RewardItemTemplate").gameObject;
		_titleLabel = transform.Find("NameLabel").GetComponent<UILabel>();
		_zhezhao= transform.Find("Zhezhao").gameObject;
		UIEventListener.Get (_zhezhao).onClick = _CloseOnClick;
		NGUITools.SetActive (_itemTemp, false);
	}
	
	/// <summary>
	/// Destroys each cell created by the previous binding and empties the map, so a new list starts
	/// from nothing.
	/// </summary>
	private void _Destroy()
	{
		List<uint> list=new List<uint>();
		foreach ( uint i in _dic.Keys)
		{
			list.Add(i);
		}
		for (int i = 0; i < list.Count; i++) 
		{
			uint key=list[i];
			NGUITools.Destroy(_dic[key].gameObject);
		}
		_dic.Clear();
		list.Clear();
	}

	public void SetTitle(string title)
	{
		_titleLabel.text = title;
	}

	public void SetData(List<DBDrawCardData> data)
	{
		// Only stores the list after clearing old cells; new cells are built when Show runs.
		_Destroy();
		_list = data;
    }
	public void Show()
	{
		_Bind ();
	}

	
	private void _CloseOnClick(GameObject go)
	{
		if(OnClick != null)
			OnClick(go);
	}
	private void _Bind()
	{
		
		// Init hides the template, so it is switched on during cloning to make the copies active,
		// then hidden again.
		NGUITools.SetActive(_itemTemp, true);
		for (int i = 0; i < _list.Count; i++) 
		{
			_AddItem(_list[i]);
		}
		NGUITools.SetActive (_itemTemp, false);
	}
	
	private void _AddItem(DBDrawCardData data)
	{
		if (!_dic.ContainsKey(data.top))
		{
			GameObject cell = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
			DrawCardRewardTemplate com = cell.GetComponent<DrawCardRewardTemplate>();
			com.Init();
			// Zero-padded to four digits, so 7 becomes "0007" and name order follows numeric
			// order.
			cell.name = data.top.ToString("D4");
			com.SetData(data);
			_grid.Reposition();
			_dic[data.top] = com;
		}
	}
	
    private void _Hide()
	{
		NGUITools.SetActive (gameObject, false);
	}
}
public class ActivitiesRewardWnd : BaseWnd
{
	private ActiviesRewardComponent _activeRewardComp;
	private GameObject _ZheZao;

    /// <summary>
    /// Set by the first window opened; nothing shown here clears it.
    /// </summary>
    private static ActivitiesRewardWnd instance = null;
    public static ActivitiesRewardWnd Instance
    {
        get { return instance; }
    }

    protected override void OnOpen()
    {
        if(instance == null)
        {
            instance = this;
        }
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public override void CloseWnd()
    {
        base.CloseWnd();
        GameApp.GetAudioManager().PlayUIAudio("157", 0f);
    }
    public void _SetTitle(string title)
	{	
		_activeRewardComp.SetTitle(title);
	}
	void _SetData(List<DBDrawCardData> list)
	{
		_activeRewardComp.SetData(list);
		_activeRewardComp.Show();
	}
	public void Show(string title,List<DBDrawCardData> list)
	{
 		// _SetStyle must come first, since it fetches and initializes the component that the later
 		// calls use.
 		_SetStyle ();
		_activeRewardComp.SetTitle (title);
		_SetTitle (title);
		_SetData (list);
	}
	private void _SetStyle()
	{
		GameObject viewWnd = WndRootGameobject.transform.Find("PopViewWnd").gameObject;
		_activeRewardComp = viewWnd.transform.GetComponent<ActiviesRewardComponent>();
		// Routes mask clicks to _Close, which closes this window.
		_activeRewardComp.OnClick = _Close;
		_activeRewardComp.Init ();
	}
	
	private void _Close(GameObject go)
	{
		CloseWnd ();
	}
}
