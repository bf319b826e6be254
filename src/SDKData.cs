/*
 * Holds shared SDK-related client state: window flags, a web link, comment and share counts, and a
 * WeChat count, with delegates raised when share or WeChat data arrives. ClearAll resets the
 * fields and drops the shared instance, so the next Instance() call builds a fresh object.
 */
using UnityEngine;

public class SDKData
{ 
	public delegate void UIntDelegate(uint errorCord,uint id);
	public UIntDelegate OnChanged;

    public delegate void UserShare(uint type, uint num);
    public UserShare OnUserShare;


    public bool mIsOpenMix = false;
    public string mWebLink = string.Empty;
    public bool IsOpenMix
    {
        get
        { 
            return mIsOpenMix; 
        }
        set
        {
            mIsOpenMix = value;
        }
    }
    public string WebLink
    {
        get
        {
            return mWebLink;
        }
        set
        {
            mWebLink = value;
        }
    }
	private bool mIsGiftWnd = false;
	private bool mIsPhoneWnd = false;
	private bool mIsCommentWnd = false;
	private uint mCommentNum = 0;
	private uint mShareNum = 0;
    private uint mOtherType = 0;	
	public bool isWeiXinOpen = false;
 
	public bool IsPhoneWnd
	{
		get
		{
			return mIsPhoneWnd;
		}
		set
		{
			mIsPhoneWnd = value; 
		}
	}
	public bool IsCommentWnd
	{
		get
		{
			return mIsCommentWnd;
		}
		// The setter discards the value, so IsCommentWnd changes only through ClearAll.
		set
		{
		}
    }

	private uint _weChatnum = 0;
    public uint WechatNum
    {
        get { return _weChatnum; }
    }
   
    public bool IsGiftOpen
	{
		get
		{
			return mIsGiftWnd;
		}
		set
		{
			mIsGiftWnd = value;
		}
	}
	public uint OpenWndType
	{
		get;
		set;
	}

	public SDKData()
	{
	}

	private static SDKData s_instance = null;

	public static SDKData Instance()
	{
		if (s_instance == null)
		{
			s_instance = new SDKData();
		}
		return s_instance;
	}

	public void ClearAll()
	{
		mIsPhoneWnd = false;
		mIsCommentWnd = false;
		mCommentNum = 0;
		mShareNum = 0;
        mOtherType = 0;
		isWeiXinOpen = false;
		mWebLink = string.Empty;
		mIsOpenMix = false;
		mIsGiftWnd = false;
		_weChatnum = 0;
		// Earlier references still point to this reset object, while Instance() will hand out a
		// new one.
		s_instance = null;
	}

	public void SetWeiXinOpen(bool isOpen)
	{
		isWeiXinOpen = isOpen;
	}

    public void SetShareData(uint type, uint num,uint othertype)
    {
        // Only type 0 with othertype 0 updates the comment count and type 1 with othertype 0 the
        // share count; for example type 1, num 3, othertype 2 leaves both counts unchanged, stores
        // 2 as the other type and still notifies with (1, 3).
        if (type == 0 && othertype == 0)
        {
            mCommentNum = num;
        }
        else if (type == 1 && othertype == 0)
        {
            mShareNum = num;
        }
        mOtherType = othertype;
        if (OnUserShare != null)
        {
            OnUserShare.Invoke(type, num);
        }
    }

    public void SetWechatData(uint errorCode, uint data)
    {
        // The count is always stored, but OnChanged fires only for a value above 0.
        _weChatnum = data;
        if (OnChanged != null && data > 0)
        {
            OnChanged.Invoke(errorCode, data);
        }
    }
	
}
