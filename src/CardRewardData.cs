/*
 * Lazily created singleton that records which card IDs have been exchanged under each map ID, plus
 * the highest map ID seen so far. SetExchangedCard updates both pieces of state together.
 * IsCardExchanged and GetCurrMapID only read them, and nothing here removes an entry.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 记录英雄的兑换列表，暂时只记录战役精英的
/// </summary>
public class CardRewardData
{
    private static CardRewardData m_Instance;

    /// <summary>
    /// The constructor registers itself only if no instance exists yet. Instance relies on this
    /// side effect and discards the result of its new expression.
    /// </summary>
    private CardRewardData()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    /// <summary>
    /// 兑换过的卡牌
    /// key->S_Map_MapEliteRewardTable表中的MapID
    /// value->卡牌ID列表
    /// </summary>
    private Dictionary<byte, List<uint>> m_exchangedDict = new Dictionary<byte, List<uint>>();

    /// <summary>
    /// 当前解锁的战役ID
    /// </summary>
    private byte _curMapID = 0;


    public static CardRewardData Instance()
    {
        if (m_Instance == null)
            new CardRewardData();
        return m_Instance;
    }

    /// <summary>
    /// The list is created the first time a mapId appears, so the TryGetValue that follows finds
    /// it. The same cardId can be stored twice because List allows duplicates. _curMapID only
    /// grows: calls with 3 and then 2 leave it at 3.
    /// </summary>
    public void SetExchangedCard(byte mapId, uint cardId)
    {
        if (!m_exchangedDict.ContainsKey(mapId))
            m_exchangedDict.Add(mapId, new List<uint>());

        List<uint> exchangedCardIds = null;
        m_exchangedDict.TryGetValue(mapId, out exchangedCardIds);
        if (exchangedCardIds != null)
            exchangedCardIds.Add(cardId);

        if (mapId > _curMapID)
            _curMapID = mapId;
    }

    /// <summary>
    /// 测试某张卡是否已兑换过
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="cardId"></param>
    /// <returns></returns>
    public bool IsCardExchanged(byte mapId, uint cardId)
    {
        // An unknown map ID returns false without creating a list.
        if (!m_exchangedDict.ContainsKey(mapId))
            return false;

        List<uint> exchangedCardIds = null;
        m_exchangedDict.TryGetValue(mapId, out exchangedCardIds);
        if (exchangedCardIds != null)
            return exchangedCardIds.Contains(cardId);
        return false;
    }

    /// <summary>
    /// 获取当前解锁的战役ID
    /// </summary>
    /// <returns></returns>
    public byte GetCurrMapID()
    {
        return _curMapID;
    }
}
