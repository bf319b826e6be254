/*
 * Builds one exchange row per goods-exchange config and keeps the rows in step with successful
 * exchanges. InitView must run first, because it finds the grid and the row template.
 * SetVisible(true) subscribes to CollectionActivityData's success event and rebuilds every row;
 * SetVisible(false) unsubscribes and destroys the rows, so shows and hides must alternate to keep
 * a single subscription. On each success, the matching row's count is updated and a reward window
 * lists that config's ExchangeItem.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game/Activities/CollectionComponent")]
public class CollectionComponent : UnityEngine.MonoBehaviour
{
    private UIGrid m_gridParent;
    private GameObject m_itemCollection;

    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;
    int _type;

    private List<CollectionItem> m_createdItems = new List<CollectionItem>();


    public void InitView()
    {
        m_gridParent = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        m_itemCollection = transform.Find("CollectionTemplate").gameObject;
    }

    public void SetData(int actID)
    {
        _type = actID;
    }

    public void SetVisible(bool visible)
    {
        if (visible)
        {
            CollectionActivityData.Instance.OnDoSuccessUpdate += OnUpdateExchange;
            InitData();
        }
        else
        {
            CollectionActivityData.Instance.OnDoSuccessUpdate -= OnUpdateExchange;
            ClearItem();
        }
        
    }

    public void InitData()
    {
        ClearItem();
        // The template is active while cloning so the clones start active, and it is hidden again
        // after the loop.
        NGUITools.SetActive(m_itemCollection, true);
        Dictionary<uint, GoodsExchangeConf> tmpDict = CollectionActivityData.Instance.GetGoodsExchange();
        int index = 0;
        foreach (var item in tmpDict)
        {
            GameObject itemObj = NGUITools.AddChild(m_gridParent.gameObject, m_itemCollection);
            if (itemObj != null)
            {
                itemObj.name = index.ToString();
                CollectionItem comp = itemObj.GetComponent<CollectionItem>();
                comp.OnClick = _OnClick;
                // Rows show progress as done/total; one exchange made on a five-count config reads
                // 1/5.
                uint count = CollectionActivityData.Instance.GetExchangeState(item.Value.rowID);
                string typeStr = GameApp.GetLocalization().GetText("UILocal", 60534);
                // Type 2 takes the alternate label, and every other type keeps the first.
                if (item.Value.type == 2)
                {
                    typeStr = GameApp.GetLocalization().GetText("UILocal", 60535);
                }
                string titleStr = GameApp.GetLocalization().GetText("UILocal", 60536);
                titleStr = string.Format(titleStr, item.Value.rowID);
                // The rowID is stored so that OnUpdateExchange can find this row later.
                comp.SetRowID( (int)(item.Value.rowID) );
                comp.SetTotalCount((int)item.Value.count);
                comp.SetData(titleStr, typeStr, count + "/" + item.Value.count, item.Value.GoodItem, item.Value.ExchangeItem);
                m_createdItems.Add(comp);
                index++;
            }
        }
        
        m_gridParent.Reposition();
        NGUITools.SetActive(m_itemCollection, false);
    }

    private void ClearItem()
    {
        foreach (CollectionItem item in m_createdItems)
        {
            NGUITools.Destroy(item.gameObject);
        }
        m_createdItems.Clear();
    }

    private void OnUpdateExchange(uint rowID, uint count)
    {
        // GetRowID returns int and rowID is uint, so both widen for the comparison; a row still at
        // -1 never matches.
        CollectionItem comp = m_createdItems.Find((item) => { return item.GetRowID() == rowID; });
        if (comp != null)
        {
            comp.UpdateCount((int)count);
        }

        // The reward window opens whenever the config exists, even if no row matched.
        GoodsExchangeConf tmpData = CollectionActivityData.Instance.GetGoodsExchange(rowID);
        if (tmpData != null)
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);

            string title = GameApp.GetLocalization().GetText("UILocal", "50268");      //恭喜获得
            ActiveRewardWnd.Instance.Show(title, tmpData.ExchangeItem, ActiveRewardWnd.WinStyle.Blue);
        }
                
    }

    private void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }
}
