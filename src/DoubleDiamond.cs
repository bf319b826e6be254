/// <summary>
/// DBDoubleDiamondConf is a plain set of uint config values. DoubleDiamond is a lazily created
/// singleton holding the player's recharge and received counts, plus one config object created
/// empty. DoubleDiamondConf exposes that object without a setter, so callers fill or change its
/// fields in place and every reader sees the same values.
/// </summary>
public class DBDoubleDiamondConf
{
    public uint vip;
    public uint weekvip;
    public uint monthvip;
    public uint playerlevel;
    public uint show;
    public uint day;
    public uint diamond;
    public uint buyID;
}

/// <summary>
/// 双倍领取信息
/// </summary>
public class DoubleDiamond
{
    //玩家充值金额
    private int mChargeCount;
    //玩家已获得数量
    private int mGotCount;
    private DBDoubleDiamondConf mDoubleDiamondConf = new DBDoubleDiamondConf();


    #region Singlton Instance
    static DoubleDiamond s_Instance = null;
    public static DoubleDiamond Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new DoubleDiamond();
            }
            return s_Instance;
        }
    }
    #endregion

    public DBDoubleDiamondConf DoubleDiamondConf
    {
        get
        {
            return mDoubleDiamondConf;
        }
    }

    public int RechargeCount
    {
        get
        {
            return mChargeCount;
        }

        set
        {
            mChargeCount = value;
        }
    }

    public int GotCount
    {
        get
        {
            return mGotCount;
        }

        set
        {
            mGotCount = value;
        }
    }
}
