/*
 * Holds the player's mail as a local cache and turns raw server data into display text. Three
 * collections describe the cache: a dictionary from ID to item, an ascending list of IDs, and a
 * list of unread IDs, kept in step by _updateLocal, _Delete and ClearALL. Incoming lists have
 * their titles localized and only unseen IDs are added; read replies have their content formatted
 * by mail type and merged into the cached item; deletes remove entries. Each path then notifies
 * the window through the public delegate fields, while OnUnReadChange reports the unread count
 * when it changes.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One mail as cached and shown: ID keys the cache, MailTypeEnum selects how title and content are
/// localized, and SendTime orders lists newest first.
/// </summary>
public class MailItemData
{
    public long ID;
    public string Title;
    public string Content;
    public DateTime SendTime;
    public bool IsRead;

    public int MailTypeEnum;

    public uint USendTime;


    public static int CompareByID(MailItemData right)
    {
        return 0;
    }
}

public class PlayerMail
{
    public delegate void LongDelegate(long data);
    public delegate void DataDelegate(MailItemData data);

    /// <summary>
    /// Raised from _Delete for a removed ID and from OnMailDel.
    /// </summary>
    public LongDelegate OnDel;
    public LongDelegate OnOpenClick;
    public DataDelegate OnRead;


    public UIScrollBar ScrollBar;


    public delegate void ListDelegate(List<MailItemData> data);
    public ListDelegate OnList;

    public delegate void VoidDelegate();
    public VoidDelegate OnAllDel;

    public delegate void IntDelegate(int data);
    /// <summary>
    /// Receives the current unread count whenever an ID enters or leaves the unread list, and from
    /// Reflesh.
    /// </summary>
    public IntDelegate OnUnReadChange;



    public void ClearALL()
    {
        // Raises no callback, so listeners are not told the unread count dropped.
        _localList.Clear();
        _localMailDic.Clear();
        _unreadList.Clear();
    }

    public void Reflesh()
    {
        if (OnUnReadChange != null)
        {
            OnUnReadChange(GetUnReadList());
        }
    }

    #region 属性

    /// <summary>
    /// Returns the number of unread IDs, not a list.
    /// </summary>
    public int GetUnReadList()
    {
        return _unreadList.Count;
    }

    public int GetCount()
    {
        return _localList.Count;
    }


    #endregion

    #region MailType
    public bool IsSystemMail(int mailTypeEnum)
    {
        // Types at or above MailType.SYSTEM count as system, and so does 0.
        if (mailTypeEnum >= (int)MailType.SYSTEM || mailTypeEnum == 0)
        {
            return true;
        }
        return false;
    }

    public bool IsPersonalMail(int mailTypeEnum)
    {
        // Personal means the half-open range from MailType.NORMAL up to but excluding
        // MailType.SYSTEM.
        if (mailTypeEnum >= (int)MailType.NORMAL && mailTypeEnum < (int)MailType.SYSTEM)
        {
            return true;
        }
        return false;
    }

    public int GetMailBelongType(int mailTypeEnme)
    {
        // Personal is tested first; a value that is neither personal nor system, such as a
        // non-zero value below NORMAL, falls through to ALL.
        if (IsPersonalMail(mailTypeEnme))
        {
            return (int)MailBelongType.Personal;
        }
        else if (IsSystemMail(mailTypeEnme))
        {
            return (int)MailBelongType.System;
        }
     
        return (int)MailBelongType.ALL;
    }
    #endregion

    public bool IsHaveSysteMail()
    {
        // Walks IDs in ascending order and stops at the first system mail; an empty cache gives
        // false.
        for (int i = 0; i < _localList.Count ;i++ )
        {
            long id = _localList[i];
            if (IsSystemMail(_localMailDic[id].MailTypeEnum))
            {
                return true;
            }

        }
        return false;
    }


    /// <summary>
    /// Appends to the caller's list without clearing it. The Personal case uses !IsSystemMail, so a
    /// type that GetMailBelongType reports as ALL still appears under Personal.
    /// </summary>
    public void GetMailList(MailBelongType type, ref List<MailItemData> list)
    {
        for (int i = _localList.Count - 1; i >= 0; i--)
        {
            long id = _localList[i];
            switch (type)
            {
                case MailBelongType.System:
                    if (IsSystemMail(_localMailDic[id].MailTypeEnum))
                    {

                        list.Add(_localMailDic[id]);
                    }
                    break;
                case MailBelongType.Personal:
                    if (!IsSystemMail(_localMailDic[id].MailTypeEnum))
                    {
                        list.Add(_localMailDic[id]);
                    }
                    break;
                default:
                    list.Add(_localMailDic[id]);
                    break;
            }
        }

        // List.Sort is not stable, so mails with equal SendTime can come out in any order.
        list.Sort(_Compare);
    }


    public void OnMailList(List<MailItemData> list)
    {
        // showlist receives every incoming item, including ones already cached, so OnList sees the
        // full batch while UpdateMailList adds only new IDs.
        List<MailItemData> showlist = new List<MailItemData>();
        for (int i = 0; i < list.Count; i++)
        {
            MailItemData item = list[i];
            // MailItemData is a class, so formatting also changes the object held by the caller's
            // list.
            _TryFormatMailTitle(ref item);
            showlist.Add(item);
        }
        UpdateMailList(showlist);
        if (OnList != null)
        {
            OnList(showlist);
        }
    }


    /// <summary>
    /// Only type 1 resolves text, using key 2000 + id; for example id 5 reads key 2005. Any other
    /// type gives an empty string.
    /// </summary>
    private string _GetContext(int type, int id)
    {
        string context = string.Empty;
        switch (type)
        {
            case 1:
                context = GameApp.GetLocalization().GetText("UILocal", 2000 + id);
                break;
            default:
                context = string.Empty;
                break;
        }
        return context;
    }

    private void _TryFormatMailTitle(ref MailItemData data)
    {
        // The returned bool is ignored; Title is overwritten with whatever the formatter produced.
        _TryReadTitle(data.Title, data.MailTypeEnum, out data.Title);
    }





    //读内容(根据type)
    private bool _TryReadContent(string rawContent, int type, out string Content)
    {
        //系统或者特殊，无数据直接显示
        if (type == (int)MailType.Unknown || type >= (int)MailType.SYSTEM)
        {
            // Unknown and system-range types keep the raw server content; every branch returns
            // true, so the bool never signals failure.
            Content = rawContent;
            return true;
        }
        if (string.IsNullOrEmpty(rawContent))
        {
            // Content keys are 1200 + type * 2, and titles use the key just below; type 2 reads
            // content key 1204 and title key 1203.
            Content = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2).ToString());
            return true;
        }


        // Type 1 always uses key 1202. With "a,b", b is parsed as an int to look up a name and the
        // template gets (a, name); with one part it gets the player name and that part. Any other
        // part count returns the template unformatted.
        if (type == 1)
        {
            string context = GameApp.GetLocalization().GetText("UILocal", 1202);
            List<string> parts = _SpliteText(rawContent, ',');
            if (parts.Count == 2)
            {
                // Convert.ToInt32 throws a FormatException if the second part is not numeric.
                string name = _GetContext(type, Convert.ToInt32(parts[1]));
                context = string.Format(context, parts[0], name);
            }
            else if(parts.Count==1)
            {
                context = string.Format(context, GameApp.GetMainRole().PlayerName, parts[0]);
            }
            Content = context;
            return true;
        }


        if (type == 2)
        {
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2).ToString());
            List<string> parts = _SpliteText(rawContent, ',');
            if (parts.Count == 2)
            {
                context = string.Format(context, parts[0], parts[1]);
            }
            else if (parts.Count == 1)
            {
                context = string.Format(context, parts[0]);
            }
            Content = context;
            return true;
        }

        if (type == (int)MailType.MARK)
        {
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2).ToString());
            List<string> parts = _SpliteText(rawContent, ',');
            if (parts.Count == 2)
            {
                context = string.Format(context, parts[0], parts[1]);
            }
            else if (parts.Count == 1)
            {
                context = string.Format(context, parts[0]);
            }
            Content = context;
            return true;
        }
        if (type == (int)MailType.COMPETITION)
        {
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2).ToString());
            List<string> parts = _SpliteText(rawContent, ',');
            if (parts.Count == 2)
            {
                context = string.Format(context, parts[0] ,parts[1]);
            }
            else if (parts.Count == 1)
            {
                // A single part is taken as a rank, and the template's second argument becomes
                // that rank's PVP reward.
                int rank = Convert.ToInt32(parts[0]);
                context = string.Format(context, parts[0], PVPData.Instance().GetPVPRewardByRank(rank));
            }
            Content = context;
            return true;
        }
        if (type == (int)MailType.GuildChallenge)
        {
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2).ToString());
            List<string> parts = _SpliteText(rawContent, ',');
            if (parts.Count == 2)
            {
                int rank =Convert.ToInt32( parts[1]);
                // When the rank has no interval text, key 1299 is used with only the first part;
                // only the two-part form is formatted at all.
                bool isNotCanEmploye = string.IsNullOrEmpty(DBManager.GetDBPK().GetRankInterval(rank));
                if (isNotCanEmploye)
                {
                    context = GameApp.GetLocalization().GetText("UILocal", 1299.ToString());
                    context = string.Format(context, parts[0]);
                }
                else
                {
                    context = string.Format(context, parts[0], parts[1]);
                }
                
            }
            Content = context;
            return true;
        }
        {
            // Every remaining type gets generic formatting with one or two parts.
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2).ToString());
            List<string> parts = _SpliteText(rawContent, ',');
            if (parts.Count == 2)
            {
                context = string.Format(context, parts[0], parts[1]);
            }
            else if (parts.Count == 1)
            {
                context = string.Format(context, parts[0]);
            }
            Content = context;
            return true;
        }
       
    }

    //读标题(根据type)
    private bool _TryReadTitle(string rawTitle, int type, out string Title)
    {
        //系统或者特殊，无数据直接显示
        if (type == (int)MailType.Unknown || type >= (int)MailType.SYSTEM)
        {
            Title = rawTitle;
            return true;
        }
        if (type == 1)
        {
            // Type 1 reads key 1201. With a comma, the first part is parsed as an int and resolved
            // to a name via _GetContext; otherwise the whole raw title is the argument.
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2 - 1).ToString());
            if (rawTitle.Contains(","))
            {
                string name = _GetContext(type, Convert.ToInt32(rawTitle.Split(',')[0]));
                context = string.Format(context, name);
            }
            else
            {
                context = string.Format(context, rawTitle);
            }
            Title = context;

            return true;
        }
        if (type == (int)MailType.COMPETITION)
        {
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2 - 1).ToString());
            if (rawTitle.Contains(","))
            {
                // Only the text before the first comma is used.
                context = string.Format(context, rawTitle.Split(',')[0]);
            }
            else
            {
                context = string.Format(context, rawTitle);
            }
            Title = context;
            return true;
        }
        {
            // Other types ignore the raw title and show the template as is.
            string context = GameApp.GetLocalization().GetText("UILocal", (1200 + type * 2 - 1).ToString());
            Title = context;
            return true;
        }
    }

    private List<string> _SpliteText(string text, char charA)
    {
        // Empty pieces are dropped, so "a,,b" yields two parts and ",x" yields one.
        string[] sArray = text.Split(charA);
        List<string> parts = new List<string>();
        for (int i = 0; i < sArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(sArray[i]))
            {
                parts.Add(sArray[i]);
            }
         }
        return parts;
    }


    public void OnMailRead(long mailID, string content)
    {
        // Only cached mail is handled; a read reply for an unknown ID is ignored.
        if (_IsExists(mailID))
        {
            MailItemData data = _localMailDic[mailID];
            int type = data.MailTypeEnum;
            string con = content;
            // Types at or below Unknown keep the raw content; _TryReadContent still returns system
            // types unchanged.
            if (type > (int)MailType.Unknown)
            {
                _TryReadContent(con, type, out con);
            }
            _OnMailRead(mailID, type, con);
        }
    }

    private void _OnMailRead(long mailid, int type, string content)
    {
        MailItemData data = new MailItemData();
        // Called from the public OnMailRead after an existence check, so the cached object is
        // normally reused and the else branch builds a fresh item.
        if (_IsExists(mailid))
        {
            data = _localMailDic[mailid];
        }
        else
        {
            data.ID = mailid;
            data.IsRead = true;
            data.MailTypeEnum = type;
            data.Content = content;
        }
        data.Content = content;
        OnMailRead(data);
    }


    private void OnMailRead(MailItemData data)
    {
        // OpenMail marks the item read and stores it, which removes it from the unread list before
        // OnRead reaches the window.
        OpenMail(data);
        if (OnRead != null)
        {
            OnRead(data);
        }
    }


    public void OnMailDel(long mailID)
    {
        DeleMailItem(mailID);
        if (OnDel != null)
        {
            OnDel(mailID);
        }
    }

    public void OnAllMailDel()
    {

        DeleteAllMail();
        if (OnAllDel != null)
        {
            OnAllDel();
        }
    }



    public void OnAllmailDel(long id)
    {
        if (!_localList.Contains(id))
        {
            return;
        }

        int index = _localList.IndexOf(id);
        List<long> ids = new List<long>();
        // Gathers up to seven IDs starting at id's position in the ascending list, but the i == 0
        // test means only id itself is requested for deletion and removed locally; no callback is
        // raised.
        for (int i = index; i < index + 7; i++)
        {
            if (i < _localList.Count)
            {
                ids.Add(_localList[i]);
            }
        }
        for (int i = 0; i < ids.Count; i++)
        {
            if (i == 0)
            {
                GameApp.GetNetManager().ReqDeleteMail((uint)ids[i]);
                _localList.Remove(ids[i]);
                _localMailDic.Remove(ids[i]);
                
                if (_unreadList.Contains(ids[i]))
                {
                    _unreadList.Remove(ids[i]);
                }


            }


        }
    }


    public void OpenShow()
    {
        // First request, using the bounds 0 and 15.
        GameApp.GetNetManager().ReqMailTitleAndstate(0, 15);
    }

    public void RequestNew()
    {
        // The range runs from the highest cached ID to that plus _pageSize; with a highest ID of
        // 40 it requests (40, 140). Both bounds are cast to ushort, so values above 65535 wrap.
        GameApp.GetNetManager().ReqMailTitleAndstate((ushort)_GetMaxID(), (ushort)(_GetMaxID() + _pageSize));
    }

    private long _GetMaxID()
    {
        // _updateLocal keeps _localList sorted ascending, so the last element is the highest ID;
        // an empty cache gives 0.
        if (_localList.Count == 0) { return 0; }
        return _localList[_localList.Count - 1];
    }

    public void UpdateMailItem(MailItemData mailitem)
    {
        // Unlike AddMailItem, an existing entry is overwritten.
        _updateLocal(mailitem);
    }

    //打开一封邮件
    public void OpenMail(MailItemData data)
    {
        //整体标记为已读
        data.IsRead = true;
        _OnMailRead(data);
    }

    public void DeleMailItem(long mailID)
    {
        if (_IsExists(mailID))
        {
            _Delete(mailID);
        }
    }

    public void DeleteAllMail()
    {
        ClearALL();
    }


    //更新邮件列表
    public void UpdateMailList(List<MailItemData> mailList)
    {
        for (int i = 0; i < mailList.Count; i++)
        {
            AddMailItem(mailList[i]);
        }

    }


    #region  内部接口

    //内部更新处理
    private void _updateLocal(MailItemData data)
    {
        // The dictionary entry is always replaced. A new ID is appended and the list re-sorted
        // ascending, and joins the unread list if unread. An existing ID can only leave the unread
        // list here, never re-enter it.
        _localMailDic[data.ID] = data;
        if (!_localList.Contains(data.ID))
        {
            _localList.Add(data.ID);
            _localList.Sort();

            if (!data.IsRead && !_unreadList.Contains(data.ID))
            {
                _unreadList.Add(data.ID);
                if (OnUnReadChange != null)
                {
                    OnUnReadChange(_unreadList.Count);
                }
            }
            //信息刷新，会有已读邮件重复未读邮件已读情况
        }
        else if (data.IsRead && _unreadList.Contains(data.ID))
        {
            _removeFromUnReadList(data.ID);
        }

    }

    private void _Delete(long id)
    {
        // OnDel is raised even when the ID was not cached.
        if (_IsExists(id))
        {
            _localMailDic[id] = null;
            _localMailDic.Remove(id);
            _localList.Remove(id);
            _removeFromUnReadList(id);
        }

        if (OnDel != null)
        {
            OnDel(id);
        }

    }

    private void _removeFromUnReadList(long id)
    {
        if (_unreadList.Contains(id))
        {
            // The callback fires only when an ID was actually removed.
            _unreadList.Remove(id);
            if (OnUnReadChange != null)
            {
                OnUnReadChange(_unreadList.Count);
            }
        }
    }
    //显示列表中的某几个
    private void _Show(int start, int end)
    {
        for (int i = 0; i < end; i++)
        {
            if (i < _localList.Count)
            {
                _Show(_localList[i]);
            }
        }
    }


    private void _Show(long id)
    {

    }

    private void _Show(MailItemData data)
    {

    }

    private void AddMailItem(MailItemData item)
    {
        // Already cached IDs are skipped, so a list refresh keeps the read state and content
        // loaded earlier.
        if (!_IsExists(item.ID))
        {

            _updateLocal(item);
        }
    }

    private bool _IsExists(long id)
    {
        if (_localMailDic.ContainsKey(id))
        {
            return true;
        }
        return false;
    }



    #region 功能
    /// <summary>
    /// 用于列表排序算法
    /// </summary>
    private static int _Compare(MailItemData data0, MailItemData data1)
    {
        // The arguments are swapped to sort newest first: if data0 is older, the result is
        // positive and data0 sorts after data1.
        return Comparer<DateTime>.Default.Compare(data1.SendTime, data0.SendTime);
    }


    //设置已读
    private void _read(long id)
    {
        if (_IsExists(id))
        {

            _localMailDic[id].IsRead = true;
            return;
        }
    }


    private void _OnMailRead(MailItemData data)
    {
        // Copies Title and SendTime from the cached item so a freshly built read item keeps its
        // list title and time.
        if (_IsExists(data.ID))
        {

            data.Title = _localMailDic[data.ID].Title;
            data.SendTime = _localMailDic[data.ID].SendTime;
        }

        _updateLocal(data);
    }

    #endregion
    #endregion


    #region memebers
    /// <summary>
    /// Map from mail ID to item; its keys always match _localList.
    /// </summary>
    private Dictionary<long, MailItemData> _localMailDic = new Dictionary<long, MailItemData>();
    /// <summary>
    /// Mail IDs kept in ascending order; _GetMaxID relies on this.
    /// </summary>
    private List<long> _localList = new List<long>();
    /// <summary>
    /// IDs of cached mail not yet read; its count is what OnUnReadChange reports.
    /// </summary>
    private List<long> _unreadList = new List<long>();


    /// <summary>
    /// Width of the ID range requested by RequestNew.
    /// </summary>
    private int _pageSize = 100;
    #endregion





}
