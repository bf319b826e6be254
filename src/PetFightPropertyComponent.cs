/*
 * Holds a card's battle stats for replay. Init copies a ReplayInitPetInfo into both an original
 * set and a current set. UpdateCardInfo overwrites one current stat from an AffectedCardAttr, and
 * ReInit restores the current set from the originals. The two getters map enFightCardAttrType to a
 * field, so the difference methods can compare a new value against either set.
 */
using battle;

// 卡牌的战斗属性录像要用到的
public class PetFightPropertyComponent
{
    public ulong UniqueID;          // 卡牌唯一ID
    public uint DBID;
    public uint PosIndex; // 卡牌位置索引
    public int Race;
    /// <summary>
    /// Fields with the Original prefix are written only by Init and then serve as the baseline for
    /// ReInit and GetDifferByOriginal.
    /// </summary>
    public uint OriginalHP;         // 卡牌初始生命值
    public uint OriginalMaxHP;         // 卡牌初始生命值上限值
    public uint OriginalATK;        // 卡牌初始攻击力
    public uint OriginalInjureLvl;  // 卡牌初始减伤率
    public uint OriginalLevel;      // 卡牌初始等级
    public uint HP;                 // 卡牌当前生命值
    public uint MaxHP;              // 卡牌当前生命值上限
    public uint ATK;                // 卡牌当前攻击力
    public uint InjureLvl;          // 卡牌当前减伤率
    public uint Level;              // 卡牌当前等级

    public void Init(ReplayInitPetInfo petInfo)
    {
        UniqueID = petInfo.UniqueID;
        DBID = petInfo.DBID;
        PosIndex = petInfo.PosIndex;
        Race = petInfo.Race;
        OriginalHP = petInfo.HP;
        OriginalATK = petInfo.ATK;
        OriginalMaxHP = petInfo.MaxHP;
        OriginalInjureLvl = petInfo.InjureLvl;
        OriginalLevel = petInfo.Level;

        // 用于更改当前属性
        HP = petInfo.HP;
        ATK = petInfo.ATK;
        MaxHP = petInfo.MaxHP;
        InjureLvl = petInfo.InjureLvl;
        Level = petInfo.Level;
    }

    public uint GetCardCurPropByType( enFightCardAttrType type )
    {
        // Attribute types not listed below return 0.
        uint ret = 0;
        switch(type)
        {
            case enFightCardAttrType.FIGHT_CARD_ATTR_HP:
                ret = HP;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_ATK:
                ret = ATK;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_HPMAX:
                ret = MaxHP;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_HINJURE:
                ret = InjureLvl;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_LEVEL:
                ret = Level;
                break;
        }
        return ret;
    }
    public uint GetCardOriginalPropByType( enFightCardAttrType type )
    {
        // Mirrors GetCardCurPropByType but reads the original set; unlisted types also return 0.
        uint ret = 0;
        switch (type)
        {
            case enFightCardAttrType.FIGHT_CARD_ATTR_HP:
                ret = OriginalHP;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_ATK:
                ret = OriginalATK;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_HPMAX:
                ret = OriginalMaxHP;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_HINJURE:
                ret = OriginalInjureLvl;
                break;
            case enFightCardAttrType.FIGHT_CARD_ATTR_LEVEL:
                ret = OriginalLevel;
                break;
        }
        return ret;
    }

    public int GetDifferByOriginal( AffectedCardAttr kNewAttr )
    {
        int iResult = 0;
        // Both values are cast to int before subtracting, so a drop gives a negative result.
        // Example: a new HP of 80 against an original 100 gives -20.
        iResult = (int)kNewAttr.uNewAttr - (int)GetCardOriginalPropByType( (enFightCardAttrType)kNewAttr.uAttrType);
        return iResult;
    }

    public int GetDifferByCurrent(AffectedCardAttr kNewAttr)
    {
        int iResult = 0;
        // Comparing against the current set gives only the change since the last UpdateCardInfo
        // for this attribute; an HP of 60 after 80 gives -20.
        iResult = (int)kNewAttr.uNewAttr - (int)GetCardCurPropByType((enFightCardAttrType)kNewAttr.uAttrType);
        return iResult;
    }

    public void UpdateCardInfo( AffectedCardAttr kAttr )        
    {
        // uAttrType is matched against byte-cast enum values; unknown types leave every field
        // unchanged.
        switch (kAttr.uAttrType)
        {
            case (byte)enFightCardAttrType.FIGHT_CARD_ATTR_HP:
                HP = kAttr.uNewAttr;
                break;
            case (byte)enFightCardAttrType.FIGHT_CARD_ATTR_ATK:
                ATK = kAttr.uNewAttr;
                break;
            case (byte)enFightCardAttrType.FIGHT_CARD_ATTR_HPMAX:
                MaxHP = kAttr.uNewAttr;
                break;
            case (byte)enFightCardAttrType.FIGHT_CARD_ATTR_HINJURE:
                InjureLvl = kAttr.uNewAttr;
                break;
            case (byte)enFightCardAttrType.FIGHT_CARD_ATTR_LEVEL:
                Level = kAttr.uNewAttr;
                break;
        }
    }

    public void ReInit()
    {
        // Puts every current stat back to the values captured by Init; the originals do not change
        // here.
        HP = OriginalHP;
        ATK = OriginalATK;
        MaxHP = OriginalMaxHP;
        InjureLvl = OriginalInjureLvl;
        Level = OriginalLevel;
    }

    public void DamageHP(int deltaHP)
    {
    }
}
