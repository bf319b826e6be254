/// <summary>
/// 卡牌显示参数
/// </summary>
public class CardShowParam
{
    /// <summary>
    /// 宠物的记录ID
    /// </summary>
    public uint mDBId;

    /// <summary>
    /// 是否是特殊的卡牌
    /// </summary>
    public bool mbSpecialCard;

    public bool mbMoveOut = true;

    /// <summary>
    /// 卡牌的等级
    /// </summary>
    public uint mCardLevel = 1;

    /// <summary>
    /// Copies the flags, then forces mIsChip off when CommonFunc.IsSpecialCard accepts the ID, so a
    /// special card is never marked as a chip whatever isChip says.
    /// </summary>
    public CardShowParam(uint dbID, bool bSpecialCard, bool bMoveOut,bool isChip)
    {
        mDBId = dbID;
        mbSpecialCard = bSpecialCard;
        mbMoveOut = bMoveOut;
        mIsChip = isChip;
        if (CommonFunc.IsSpecialCard((int)dbID))
        {
            mIsChip = false;
        }
    }

    public CardShowParam(uint dbID)
    {
        mDBId = dbID;
    }

    public CardShowParam()
    {
    }

    /// <summary>
    /// Lets a bare uint ID stand in for a parameter object, with defaults: move-out on, level 1,
    /// not special, not chip.
    /// </summary>
    public static implicit operator CardShowParam(uint dbID)
    {
        return new CardShowParam(dbID);
    }

    public bool mIsChip;
}
