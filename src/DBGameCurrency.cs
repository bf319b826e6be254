
/// <summary>
/// Maps each EnumGameCurrencyType value to an icon sprite name, a localized display name and the
/// main role's current amount, through static methods that keep no state. The icon and the amount
/// come from switch statements over six types, while the name is computed from the enum's numeric
/// value.
/// </summary>
public class DBGameCurrency
{
    public DBGameCurrency()
    {
    }

    public static string GetIcon(EnumGameCurrencyType type)
    {
        // Types with no case fall through and get the empty string.
        string reStr = string.Empty;
        switch (type)
        {
            case EnumGameCurrencyType.Gold:
                reStr = "jinbi70"; break;
            case EnumGameCurrencyType.YuanBao:
                reStr = "yuanbao70"; break;
            case EnumGameCurrencyType.XiangMoLing:
                reStr = "xiangmoling70"; break;
            case EnumGameCurrencyType.IPrestige:
                reStr = "shengwang70"; break;
            case EnumGameCurrencyType.JiangHun:
                reStr = "jianghun"; break;
            case EnumGameCurrencyType.FaBaoJinHua:
                reStr = "FaBaoJingHua"; break;
        }
        return reStr;
    }
    public static string GetName(EnumGameCurrencyType type)
    {
        string reStr = string.Empty;
        // Localization keys are offset by 1500 from the enum's numeric value, so a value of 3
        // looks up key "1503" in the UILocal table.
        int nameKey = 1500 + (int)type;
        reStr = GameApp.GetLocalization().GetText("UILocal", nameKey.ToString());
        return reStr;
    }

    public static uint GetNum(EnumGameCurrencyType type)
    {
        // Read live from the main role on every call; a type with no case returns 0.
        uint reStr = 0;
        switch (type)
        {
            case EnumGameCurrencyType.Gold:
                reStr = (uint)GameApp.GetMainRole().Gold; break;
            case EnumGameCurrencyType.YuanBao:
                reStr = (uint)GameApp.GetMainRole().DiamondNum; break;
            case EnumGameCurrencyType.XiangMoLing:
                reStr = GameApp.GetMainRole().KILL_MONS_FORGE; break;
            case EnumGameCurrencyType.IPrestige:
                reStr = (uint)GameApp.GetMainRole().IPrestige; break;
            case EnumGameCurrencyType.JiangHun:
                reStr = GameApp.GetMainRole().CARD_SOUL; break;
            case EnumGameCurrencyType.FaBaoJinHua:
                reStr = GameApp.GetMainRole().EQUIP_DISTILLATE; break;
        }
        return reStr;
    }
}
