/// <summary>
/// Values are reward codes carried on the wire; several are pinned explicitly, so implicit
/// successors depend on the last explicit value above them.
/// </summary>
public enum RewardType
{
    AT_NONE = 0,
    AT_GOLD = 1,
    AT_GOLD_EGG,
    AT_SILVER_EGG,
    AT_COPPER_EGG,
    AT_DIAMOND,
    AT_CARD,
    AT_AP_ITEM_NUM,
	AT_EXP,
    AT_CommChip,
    AT_Chip,
    AT_TiLi,
    AT_RoleChip,
    AT_File,
    AT_Prestige, // 排名
    AT_Token,
    AT_JingLi,
    AT_Leader,
    AT_CanJuan,

    AT_EquipLv1,
    AT_EquipLv2,
    AT_EquipLv3,
    AT_CrystalLv1,
    AT_CrystalLv2,
    AT_CrystalLv3,
    AT_CrystalLv4,
    AT_EquipChip,
    /// <summary>
    /// Explicit 43 here breaks the run; the next entry restarts at 36.
    /// </summary>
    AT_RandomEquip = 43,

    AT_FaBaoJingHua = 36,

    /// <summary>
    /// Restarts numbering at 28, so AT_MagicWeapon through AT_MYSTICAL_SHOP_TOKEN take 28 to 35,
    /// overlapping codes used above.
    /// </summary>
    AT_MagicWeapon = 28,
    AT_MoonLightTreasure,
    AT_Protoss,
    AT_Feat,
    AT_MOP_UP,
    AT_VIP_POINT,
    AT_CARD_SOUL,
    AT_MYSTICAL_SHOP_TOKEN,
    /// <summary>
    /// AT_GuildCurrency becomes 38 and AT_GuildDKP 39 by implicit increment.
    /// </summary>
    AT_NiuDanScore = 37,
    AT_GuildCurrency,   //公会货币
    AT_GuildDKP,    //公会公共积分
    /// <summary>
    /// AT_ItemBox follows as 42.
    /// </summary>
    AT_Ornament = 41,    //饰品点数奖励
    AT_ItemBox,    //道具包

	AT_DLCOIN = 44, //分享牛蛋活动代币
    AT_DRAW_CARD_TICKET_GOLD = 45,  // 点金手卷先換券

    AT_ShenQi = 47,

    /// <summary>
    /// Named only by NewPopRewardWndComponent.IsNeedFx; no other file gives their codes, so they
    /// follow AT_ShenQi as 48 to 50.
    /// </summary>
    AT_NationalTreasurePiece,
    AT_ForeverCard,
    AT_JewelChip,
}
