public enum MoonLightTreasureTypeEnum
{
    /// <summary>
    /// Values start at 1, so 0 is unnamed.
    /// </summary>
    Gold = 1, //宝箱类型：金色
    Silver = 2, //宝箱类型：银色 
}
