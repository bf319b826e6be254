internal enum PushEvent : int
{
    /// <summary>
    /// Values start at 1.
    /// </summary>
    PUSH_EVENT_MONSTER_NOMAL = 1,       //怪物点
    PUSH_EVENT_MONSTER_ELITE = 2,       //精英怪物
    PUSH_EVENT_BOX_GOLD = 3,            //金色宝箱
    PUSH_EVENT_BOX_SILVER = 4,          //银色宝箱
};
