/*
 * Keeps a scrolling list of mail rows for one mail category. Init must run first: it finds the
 * panel and grid and remembers the starting scroll position and clip range. SetMailInfo then
 * supplies the row prefab, which stays inactive except while rows are cloned from it. _Bind
 * records the category, destroys every row, restores the scroll and asks the local player's mail
 * store for that category's mails, then adds a row for each. Rows are keyed by a string built from
 * inverted send time and mail ID. The same key finds a row again when it is marked read or
 * refreshed, and clicking a row requests that mail's content by ID.
 */
using System.Collections.Generic;
using UnityEngine;
public class MailComponent : MonoBehaviour {

    public LongDelegate OnDel;

    public LongDelegate OnOpenClick;
    public DataDelegate OnRead;
    private Vector3 _startPos = new Vector3(0, 0, 0);
    private Vector4 _startRange = new Vector4(0, 0, 0, 0);
    private UIDraggablePanel _dragPanel;
    private GameObject MailItemPrefareObj;
    private UIGrid _grid;
    /// <summary>
    /// Maps each row key to its MailItem; the key is also the row GameObject's name.
    /// </summary>
    private Dictionary<string, MailItem> _localMailDic = new Dictionary<string, MailItem>();
    /// <summary>
    /// This is the category shown. _AddMailItem treats 0 as "all categories" and accepts every
    /// mail.
    /// </summary>
    private int _type;
    /// <summary>
    /// Starts at -1 and is only read and written through GetSelectID.
    /// </summary>
    private long _focusid = -1;
    private FocusOnTarget _focusOnTarget;

    public void Init()
    {
        _dragPanel = transform.Find("MailView").GetComponent<UIDraggablePanel>();
        _grid = transform.Find("MailView/MailGrid").GetComponent<UIGrid>();
        _startPos = _dragPanel.panel.transform.localPosition;
        _startRange = _dragPanel.panel.clipRange;
        _focusOnTarget = transform.Find("MailView/MailGrid").GetComponent<FocusOnTarget>();
    }

    public void OpenMail(MailItemData data)
    {
        data.IsRead = true;
        this._OnMailRead(data);
    }
    private void _Reposion()
    {
        _grid.Reposition();
    }

    public void SetMailInfo(GameObject itemPrefab)
    {
        MailItemPrefareObj = itemPrefab;
        MailItemPrefareObj.SetActive(false);
    }
    public void DeleteAllMail()
    {
        _Bind(_type);
    }

    public void UpdateMailListNew(List<MailItemData> mailList)
    {
        // The prefab is active only while rows are cloned from it, so new rows start active; it is
        // hidden again afterwards.
        MailItemPrefareObj.SetActive(true);
        for (int i = 0; i < mailList.Count; i++)
        {
            _AddMailItem(mailList[i]);
        }
        _Reposion();
        MailItemPrefareObj.SetActive(false);
    }

    public void BindType(int mailBelongType)
    {
        _Bind( mailBelongType);
    }

    public void BindType()
    {
        _Bind(_type);
    }


    /// <summary>
    /// Adds or refreshes rows without clearing existing ones; only _Bind clears the list.
    /// </summary>
    public void UpdateList(List<MailItemData> list)
    {
        MailItemPrefareObj.SetActive(true); 
        for (int i = 0; i < list.Count; i++)
        {
            _AddMailItem(list[i]);
        }

        MailItemPrefareObj.SetActive(false);
        _Reposion();
    }

    /// <summary>
    /// mailID is not used: the whole list for the current category is rebuilt from the mail store.
    /// </summary>
    public void DeleMailItem(long mailID)
    {
        _Bind(_type);
    }

    private void _Bind(int type)
    {
        this._type = type;
        _ClearObjList();
        _ResetPos();
        List<MailItemData> mails = new List<MailItemData>();
        GameApp.GetMainRole().LocalPlayerMail.GetMailList((MailBelongType)type, ref mails);
        this.UpdateMailListNew(mails);
    }

    private void _ResetPos()
    {

        _dragPanel.panel.transform.localPosition = _startPos;
        _dragPanel.panel.clipRange = _startRange;

    }
    /// <summary>
    /// Destroys every row's GameObject, then empties the dictionary so later keys create fresh
    /// rows.
    /// </summary>
    private void _ClearObjList()
    {
        List<string> keys = new List<string>();
        foreach (string key in _localMailDic.Keys)
        {
            keys.Add(key);
        }
        for (int i = 0; i < keys.Count; i++)
        {
            string key = keys[i];
            NGUITools.Destroy(_localMailDic[key].gameObject);
        }
        _localMailDic.Clear();
        keys.Clear();
    }

    private void _OnSelectedChange(GameObject go)
    {

        // UserData was attached in _AddMailItem. The ID is narrowed to uint for the content
        // request.
        MailItemData data = (MailItemData)go.GetComponent<UIBindData>().UserData;
        long id = data.ID;
        GameApp.GetNetManager().ReqMailContent((uint)id);
    }

    /// <summary>
    /// Orders mails newest first. It never returns 0, so mails with the same send time compare as
    /// -1.
    /// </summary>
    private static int _Compare(MailItemData data0, MailItemData data1)
    {
        if (data0.SendTime < data1.SendTime)
        {
            return 1;
        }
        return -1;
    }

    private void _OnMailRead(MailItemData data)
    {
        // The key must match the one built in _AddMailItem. USendTime 100 gives
        // "00000000004294967195" followed by the ID padded to 20 digits. Later sends give a
        // smaller prefix, so they come first in string order.
        string key = (uint.MaxValue-data.USendTime).ToString("D20") + data.ID.ToString("D20");
        if (_localMailDic.ContainsKey(key))
        {
            _localMailDic[key].SetRead(data.IsRead);
        }
    }

    public long GetSelectID
    {
        get { return _focusid; }
        set { _focusid = value; }
    }
    private void _AddMailItem(MailItemData data)
    {
        // A mail is accepted only when its type maps to the current category, or when the category
        // is 0.
        if (GameApp.GetMainRole().LocalPlayerMail.GetMailBelongType(data.MailTypeEnum) == this._type || _type == 0)
        {
            string key = (uint.MaxValue - data.USendTime).ToString("D20") + data.ID.ToString("D20");
            if (!_localMailDic.ContainsKey(key))
            {
                // The row is named after its key, so any ordering by name follows the newest-first
                // key.
                GameObject mailObj = NGUITools.AddChild(_grid.gameObject, MailItemPrefareObj);
                mailObj.name = key;
                MailItem item = mailObj.GetComponent<MailItem>();
                UIEventListener.Get(item.gameObject).onClick = this._OnSelectedChange;
                item.SetItem(data);
                UIBindData bindata = item.gameObject.GetComponent<UIBindData>();
                if (bindata == null)
                {
                    bindata = item.gameObject.AddComponent<UIBindData>();
                }

                bindata.UserData = data;
                _localMailDic[key] = item;
            }
            else
            {
                // An existing row only refreshes its labels and read mark; its bound UserData
                // stays the data object it was created with.
                _localMailDic[key].SetItem(data);
            }

        }
    }
    public delegate void DataDelegate(MailItemData data);
    public delegate void LongDelegate(long data);
}
