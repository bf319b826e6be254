public enum MonthCardRewardTypeEnum
{
    /// <summary>
    /// Values start at 1.
    /// </summary>
    EveryDay = 1,
    Once = 2,
    FisrtDays = 3,

}

public enum MonthCardTypeEnum
{
    NONE = 0,
    Week = 1,	//周卡
    Month = 2,	//月卡
    SuperWeek = 3,	//至尊周卡
    GrowUp = 4,	//成长卡
    Weekend = 5,	//周末卡
    RechargeSumDay = 6,	//累充卡(Name服务器不用管)
    ChongJi = 7,
}
