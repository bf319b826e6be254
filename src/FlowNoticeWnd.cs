/*
 * Scrolling notice banner. Any caller queues a string through AddNoticeList, which strips anchor
 * tags down to their inner text and opens the window if it is closed. Each FixedUpdate moves the
 * queued strings into NoticeMrg, which creates a label per notice at the start position, moves
 * every label along x in fixed time steps and destroys labels once they have travelled the whole
 * path. A new label starts only when the last one has moved far enough ahead, and when nothing is
 * left to show, the window plays its slide-out animation and closes. While either animation runs,
 * FixedUpdate does nothing, so no notice moves and close requests are not repeated.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// One notice: its text, its label once it starts moving, and whether it has been given a label.
/// </summary>
public class NoticeData
{
	public NoticeLabel Label;
	public bool isFlowing = false;
	public string Notice = string.Empty;
}

/// <summary>
/// Keeps waiting notices in _noticeList and moving ones in _flowingNoticeList. A notice passes from
/// the first list to the second when its label is created.
/// </summary>
public class NoticeMrg
{
	private GameObject _parentObj;

	private List<NoticeData> _flowingNoticeList = new List<NoticeData>();
	private List<NoticeData> _noticeList = new List<NoticeData>();

	private Vector3 _startPos = Vector3.zero;
	private int _flowPathWidth = 960;
	private int _noticeGapWidth = 300;
	/// <summary>
	/// Each step moves a label by this amount, so -1 moves it one unit to the left.
	/// </summary>
	private float _flowSpeed = -1f;
	/// <summary>
	/// Length of one movement step, in seconds.
	/// </summary>
	private float _unitTime = 0.015f;
	private float _timeGap = 0f;

	private bool _isFlowing = false;

	public GameObject Parent
	{
		get { return _parentObj; }
		set { _parentObj = value; }
	}

	public int Count
	{
		get { return _noticeList.Count; }
	}

	public int FlowPathWidth
	{
		get { return _flowPathWidth; }
		set { _flowPathWidth = value; }
	}

	public void Add(NoticeData notice)
	{
		_noticeList.Add(notice);
	}

	public void OnOpen()
	{
		_isFlowing = true;
	}

	public void OnClose()
	{
		_isFlowing = false;
		_flowingNoticeList.Clear();
	}

	public void Clear()
	{
		_noticeList.Clear();
	}

	/// <summary>
	/// Steps are counted from accumulated fixedDeltaTime. With 0.02 per call and 0.015 per step,
	/// the first call gives one step and leaves 0.005, and the remainder carries over so no time is
	/// lost. When both lists are empty, it asks the window to close instead of stepping.
	/// </summary>
	public void Update()
	{
		if (!_isFlowing)
		{
			return;
		}

		_timeGap += Time.fixedDeltaTime;
		if (_timeGap < _unitTime)
		{
			return;
		}

		int times = (int)(_timeGap / _unitTime);
		_timeGap -= times * _unitTime;

		if (IsAllEnd())
		{
			FlowNoticeWnd flowNoticeWnd = GameApp.GetUIManager().GetWnd("FlowNoticeWnd") as FlowNoticeWnd;
			flowNoticeWnd.DelayCloseWnd();
			return;
		}

		for (int i = 0; i < times; ++i)
		{
			_Flowing();
			_EndHandle();
		}
			
		// Adds waiting notices while there is room. A newly added label sits at the start position
		// and has moved zero, so normally only one notice starts per call.
		while(_IsFreeing())
		{
			if (_noticeList.Count == 0)
			{
				break;
			}

			_AdditionNotice();
		}
	}

	private void _Flowing()
	{
		for (int i = 0; i < _flowingNoticeList.Count; ++i)
		{
			NoticeData notice = _flowingNoticeList[i];
			if (notice.isFlowing)
			{
				notice.Label.MoveX = notice.Label.Speed;
			}
		}
	}

	private void _EndHandle()
	{
		List<NoticeData> endedList = new List<NoticeData>();

		for (int i = 0; i < _flowingNoticeList.Count; ++i)
		{
			NoticeData flowingNotice = _flowingNoticeList[i];
			if (_IsTheNoticeFlowEnded(flowingNotice))
			{
				endedList.Add(flowingNotice);
			}
		}

		for (int i = 0; i < endedList.Count; ++i)
		{
			NoticeData endedNotice = endedList[i];
			endedNotice.Label.Destroy();
			_flowingNoticeList.Remove(endedNotice);
		}
	}

	/// <summary>
	/// A label of width 200 on a 960 path ends after moving more than 1160 units from the start,
	/// about 17 seconds of accumulated fixed time at one unit per 0.015 s step.
	/// </summary>
	private bool _IsTheNoticeFlowEnded(NoticeData data)
	{
		if (System.Math.Abs(data.Label.Pos.x - _startPos.x) > _flowPathWidth + data.Label.Width)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// True when nothing is moving or the newest label has moved past the gap plus its own width.
	/// With a width of 200, the next label starts after 500 units.
	/// </summary>
	private bool _IsFreeing()
	{
		if (_flowingNoticeList.Count == 0)
		{
			return true;
		}

		NoticeData notice = _flowingNoticeList[_flowingNoticeList.Count - 1];
		if (System.Math.Abs(notice.Label.Pos.x - _startPos.x) > _noticeGapWidth + notice.Label.Width)
		{
			return true;
		}

		return false;
	}

	private int _GetDirection()
	{
		if (_flowSpeed > 0)
		{
			return -1;
		}
		return 1;
	}

	/// <summary>
	/// Takes the first waiting notice without a label, builds its label at the start position with
	/// the manager's speed and the localization font, and moves the notice to the moving list.
	/// </summary>
	private void _AdditionNotice()
	{
		NoticeData addNotice = null;
		
		for (int i = 0; i < _noticeList.Count; ++i)
		{
			if (_noticeList[i].isFlowing)
			{
				continue;
			}

			addNotice = _noticeList[i];
			addNotice.Label = new NoticeLabel(_parentObj, i);
			addNotice.Label.Text = addNotice.Notice;
			addNotice.Label.Pos = _startPos ;
			addNotice.Label.Speed = _flowSpeed;
			addNotice.Label.Font = GameApp.GetLocalization().ReferenceFont;
            addNotice.isFlowing = true;
            break;
		}

        if (addNotice != null)
        {
            _noticeList.Remove(addNotice);
            _flowingNoticeList.Add(addNotice);
        }
	}

	public bool IsAllEnd()
	{
		if (_flowingNoticeList.Count == 0 && _noticeList.Count == 0)
		{
			return true;
		}

		return false;
	}
}

/// <summary>
/// Wraps a left-pivoted UILabel created as a child of the given parent.
/// </summary>
public class NoticeLabel
{
	private UILabel _noticeLabel;
	private int _index = 0;
	private float _speed = 1f;
	public NoticeLabel(GameObject parent, int index)
	{
		GameObject labelObj = NGUITools.AddChild(parent);
		labelObj.name = "FlowNotice";
		_noticeLabel = labelObj.AddComponent<UILabel>();
        _noticeLabel.pivot = UIWidget.Pivot.Left;
	}

	public int Index
	{
		get { return _index; }
		set { _index = value; }
	}

	public UIFont Font
	{
		get { return _noticeLabel.font; }
		set 
		{
			_noticeLabel.font = value; 
			// The font setter fixes the scale at 16, which Width matches by multiplying the
			// relative size by 16.
			_noticeLabel.gameObject.transform.localScale = new Vector3(16f, 16f, 1f); 
		}
	}

	public string Text
	{
		get { return _noticeLabel.text; }
		set { _noticeLabel.text = value; }
	}

	public float Width
	{
		get { return _noticeLabel.relativeSize.x * 16f; }
	}

	public Vector3 Pos
	{
		get { return _noticeLabel.transform.localPosition; }
		set { _noticeLabel.transform.localPosition = value; }
	}

	/// <summary>
	/// Write-only: adds the value to the current x position.
	/// </summary>
	public float MoveX
	{
		set
		{
			Vector3 pos = Pos;
			pos.x += value;
			Pos = pos;
		}
	}

	public float Speed
	{
		get { return _speed; }
		set { _speed = value; }
	}

	public void Destroy()
	{
		NGUITools.Destroy(_noticeLabel.gameObject);
	}
}

public class FlowNoticeWnd : BaseWnd
{
    private GameObject _baseBackObj = null;
    private bool _isAnimation = false;

    private static List<string> noticeList = new List<string>();
    private NoticeMrg _noticeMrg = new NoticeMrg();

    /// <summary>
    /// Does nothing when no notice is queued in either place, so an empty banner never opens.
    /// </summary>
    public override void OpenWnd()
    {
        if (_noticeMrg.Count == 0 && noticeList.Count == 0)
        {
            return;
        }

        base.OpenWnd();

        _AddReference();
        _OpenAnimation();
        SetDontDestroyOnLoad();
    }

    /// <summary>
    /// Left empty so outside close requests are ignored. The window closes only through
    /// DelayCloseWnd, after its slide-out animation.
    /// </summary>
    public override void CloseWnd()
    {
    }

    /// <summary>
    /// Ignored while an animation is running.
    /// </summary>
    public void DelayCloseWnd()
    {
        if (_isAnimation)
        {
            return;
        }

        _CloseAnimation();
    }

    private void _AddReference()
    {        
        _noticeMrg.Parent = WndRootGameobject.transform.Find("Content/Content").gameObject;
        _baseBackObj = WndRootGameobject.transform.Find("BaseBack").gameObject;
    }

    public override void FixedUpdate()
    {
        if (_isAnimation)
        {
            return;
        }

        // Drains the static queue into the manager. The queue is shared by all callers and is only
        // emptied here.
        for (int i = 0; i < noticeList.Count; ++i)
        {
            NoticeData noticeData = new NoticeData();
            noticeData.Notice = noticeList[i];
            _noticeMrg.Add(noticeData);
        }

        noticeList.Clear();
        _noticeMrg.Update();
    }

	public static void AddNoticeList(string notice)
	{
        // Repeats until no anchor match remains, replacing one anchor per pass.
        while (true)
        {
            if (!_ReplaceHrefCode(ref notice))
            {
                break;
            }
        }
        noticeList.Add(notice);
		FlowNoticeWnd flowNoticeWnd = GameApp.GetUIManager().GetWnd("FlowNoticeWnd") as FlowNoticeWnd;
		if (null != flowNoticeWnd && flowNoticeWnd.IsClose())
		{
			GameApp.GetUIManager().OpenWnd("FlowNoticeWnd", false, false, eUILayer.UILayer9);
		}
	}

    /// <summary>
    /// Example: for &lt;a href=1/&gt;Hi&lt;/a&gt;, the anchor spans 17 characters and "/&gt;" is at
    /// 9. The kept text starts at 11 with length 17 - 6 - 9 = 2, giving Hi.
    /// </summary>
    private static bool _ReplaceHrefCode(ref string content)
    {
        MatchCollection mc = HtmlCommonFunc.CalculateColorCodeCount(content, "<a href=.*</a>");
        if (mc.Count == 0)
        {
            return false;
        }

        int beginIndex = content.IndexOf("<a ");
        int endIndex = content.IndexOf("</a>", beginIndex);

        if (endIndex > beginIndex)
        {
            string hrefString = content.Substring(beginIndex, endIndex + 4 - beginIndex);
            int index = hrefString.IndexOf("/>");
            string replaceString = hrefString.Substring(index + 2, hrefString.Length - 6 - index);
            content = content.Replace(hrefString, replaceString);
        }
        
        return true;
    }

    /// <summary>
    /// Slides the back panel from y 10 to y -8 over half a second. Notices start flowing only when
    /// the slide ends.
    /// </summary>
    private void _OpenAnimation()
    {
        _isAnimation = true;

        TweenPosition tweenPosition = _baseBackObj.AddComponent<TweenPosition>();
        tweenPosition.from = new Vector3(0f, 10f, 0f);
        tweenPosition.to = new Vector3(0f, -8f, 0f);
        tweenPosition.delay = 0;
        tweenPosition.duration = 0.5f;
        tweenPosition.method = UITweener.Method.Linear;

        tweenPosition.onFinished = _OnOpenAnimationEnd;
        tweenPosition.Play(true);
    }

    private void _OnOpenAnimationEnd(UITweener tween)
    {
        NGUITools.Destroy(_baseBackObj.GetComponent<TweenPosition>());
        _isAnimation = false;
        _noticeMrg.OnOpen();
    }

    private void _CloseAnimation()
    {
        _isAnimation = true;

        TweenPosition tweenPosition = _baseBackObj.AddComponent<TweenPosition>();
        tweenPosition.from = new Vector3(0f, -8f, 0f);
        tweenPosition.to = new Vector3(0f, 10f, 0f);
        tweenPosition.delay = 0;
        tweenPosition.duration = 0.5f;
        tweenPosition.method = UITweener.Method.Linear;

        tweenPosition.onFinished = _OnCloseAnimationEnd;
        tweenPosition.Play(true);
    }

    /// <summary>
    /// Stops flowing and clears the moving list before the base close.
    /// </summary>
    private void _OnCloseAnimationEnd(UITweener tween)
    {
        _noticeMrg.OnClose();
        NGUITools.Destroy(_baseBackObj.GetComponent<TweenPosition>());
        base.CloseWnd();
    }
}
