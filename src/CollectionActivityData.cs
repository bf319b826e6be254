/*
 * Holds the collection activity's config rows and a per-row exchange count, both keyed by row ID,
 * in a lazily created singleton. Config rows arrive through AddCollectionConf and counts through
 * AddExchangeState. UpdateSuccess records one more exchange and reports the new count through
 * OnDoSuccessUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoodsExchangeConf
{
    public uint rowID;
    public uint type;//1/特定目标 2/累计目标 3/活动目标 4/特殊目标
    public uint count;
    public List<DBRewardRuleItemData> GoodItem = new List<DBRewardRuleItemData>();
    public List<DBRewardRuleItemData> ExchangeItem = new List<DBRewardRuleItemData>();
}

public class CollectionActivityData 
{
    public delegate void DoSuccessUpdate(uint rowId, uint count);
    public DoSuccessUpdate OnDoSuccessUpdate;
    
    Dictionary<uint, uint> mExchangeState = new Dictionary<uint,uint>();

    /// <summary>
    /// 收藏活动配表数据
    /// </summary>
    Dictionary<uint, GoodsExchangeConf> mCollectionActConf = new Dictionary<uint, GoodsExchangeConf>();

    /// <summary>
    /// The constructor is public, so instances other than Instance can be created, and they do not
    /// share its data.
    /// </summary>
    public CollectionActivityData()
    { 

    }

    #region Singlton Instance
    static CollectionActivityData s_Instance = null;
    public static CollectionActivityData Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new CollectionActivityData();
            }
            return s_Instance;
        }
    }
	#endregion


	#region exchange_state
	/// <summary>
	/// 记录兑换状态 将次数 row->count
	/// </summary>
	public void AddExchangeState(uint row,uint exchange)
	{
		// When the row is new, Add and the indexer write the same value, so the net effect is an
		// insert or an overwrite and the last count wins.
		if(!mExchangeState.ContainsKey(row))
		{
			mExchangeState.Add(row, exchange);
		}
		mExchangeState[row] = exchange;
	}
	/// <summary>
	/// 查询兑换状态
	/// </summary>
	public uint GetExchangeState(uint row)
	{
		if(mExchangeState.ContainsKey(row))
		{
			return mExchangeState[row];
		}
		return 0;
	}
    /// <summary>
    /// 兑换成功
    /// </summary>
    /// <param name="rowID"></param>
    public void UpdateSuccess(uint rowID)
    {
        // A row never seen starts at 1. The callback gets the count after the increment, so a row
        // at 2 reports 3.
        if (mExchangeState.ContainsKey(rowID))
        {
            mExchangeState[rowID]++;
        }
        else
        {
            mExchangeState.Add(rowID, 1);
        }
        if (OnDoSuccessUpdate != null)
        {
            OnDoSuccessUpdate(rowID, mExchangeState[rowID]);
        }
    }
	#endregion
	
	
	#region collectionprize
    /// <summary>
    /// 记录收藏活动 配置数据
    /// </summary>
    /// <param name="row"></param>
    /// <param name="conf"></param>
    public void AddCollectionConf(uint row, GoodsExchangeConf conf)
	{
		if(!mCollectionActConf.ContainsKey(row))
		{
            mCollectionActConf.Add(row, conf);
		}
        mCollectionActConf[row] = conf;
    }
    /// <summary>
    /// 按照兑换类型查询 全部配置
    /// </summary>
    /// <returns></returns>
    public Dictionary<uint, GoodsExchangeConf> GetGoodsExchange()
    {
        // Returns the live dictionary, so callers see later AddCollectionConf changes and can
        // modify its contents.
        return mCollectionActConf;
    }
    /// <summary>
    /// 按照兑换类型查询 单条配置
    /// </summary>
    /// <param name="rowID"></param>
    /// <returns></returns>
    public GoodsExchangeConf GetGoodsExchange(uint rowID)
    {
        // An unknown row returns null.
        if (mCollectionActConf.ContainsKey(rowID))
        {
            return mCollectionActConf[rowID];
        }
        return null;
    }
	#endregion
}
