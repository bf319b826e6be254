/// <summary>
/// class of FontMgr.
/// </summary>
public class FontMgr
{
    /// <summary>
    /// Returned by Instance; every member of this class is static, so the object carries no state
    /// of its own.
    /// </summary>
    static FontMgr instance = null;
    /// <summary>
    /// Only these six values have a case in GetFontColorStr.
    /// </summary>
    public enum eFontColor
    {
        DarkBrown,
        LightYellow,
        Yellow,
        White,
        Red,
        Green,
    }

    // 名称后面的FontColor, Do not change.
    public static string Yellow_MeiNiang = "[fffea7]";
    /// <summary>
    /// Each field holds an NGUI inline color tag, a bracketed six-digit hex value that colors the
    /// label text after it. The fields are public and not readonly, so the lookup methods return
    /// whatever a field holds at call time.
    /// </summary>
    public static string Green_MeiNiang = "[7bd140]";
    public static string Blue_MeiNiang = "[00a0ff]";
    public static string Purple_MeiNiang = "[a61cfe]";
    public static string Gold_MeiNiang = "[fffea7]";
    public static string Orange_MeiNiang = "[fffea7]";

    /// <summary>
    /// These four fields are the ones GetFontColorByRank returns for race ids 1 to 4.
    /// </summary>
    public static string FontColor_Ren = "[0de563]";//种族id为1
    public static string FontColor_Xian = "[16e2f4]";//种族id为2
    public static string FontColor_Fo = "[f4cd16]";//种族id为3
    public static string FontColor_Yao = "[d02dee]";//种族id为4
    /// <summary>
    /// General tags; the three lookup methods below return only some of them.
    /// </summary>
    public static string FontColor_DarkBrown = "[4A1C08]";
    public static string FontColor_LightYellow = "[ffebd4]";
    public static string FontColor_Yellow = "[f6e616]";
    public static string FontColor_LightBlue = "[a5fffc]";
    public static string FontColor_White = "[ffffff]";
    public static string FontColor_Black = "[000000]";
    public static string FontColor_Red = "[ee2f5c]";
    public static string FontColor_Green = "[00ff06]";
    public static string FontColor_Blue = "[00ccff]"; 
    public static string FontColor_Blue1 = "[55ceca]"; 
    public static string FontColor_Blue2 = "[66e8ff]"; 
    public static string FontColor_Purple = "[ff00f6]";
    public static string FontColor_Gold = "[d3bb37]";
    public static string FontColor_Grey = "[8E8E8E]";
    public static string FontColor_EggGold = "[FFD700]";
    public static string FontColor_Silver = "[C8FFFF]";
    public static string FontColor_Copper = "[CD4F39]";
    public static string FontColor_Blue_OutLine = "[1c377a]";

    /// <summary>
    ///return a instance of FontMgr.
    /// </summary>
    /// <returns>instance of FontMgr.</returns>
    public static FontMgr Instance()
    {
        // Created on the first call and reused by every later call.
        if (instance == null)
            instance = new FontMgr();
        return instance;
    }

    /// <summary>
    ///根据字体颜色获取在代码中的实际颜色字符串，以供设置字体颜色.
    /// </summary>
    /// <param name="fontColor">color类型.</param>
    /// <returns>string.</returns>
    public static string GetFontColorStr(eFontColor fontColor)
    {
        // Each enum value maps to the field with the matching name.
        switch (fontColor)
		{
            case eFontColor.DarkBrown:
                return FontColor_DarkBrown;
            case eFontColor.LightYellow:
                return FontColor_LightYellow;
            case eFontColor.Yellow:
                return FontColor_Yellow;
            case eFontColor.White:
                return FontColor_White;
            case eFontColor.Red:
                return FontColor_Red;
            case eFontColor.Green:
                return FontColor_Green;
            // Reached only by an int cast to eFontColor outside the six declared values, and
            // yields an empty string.
            default:
                return string.Empty;
		}
    }

    /// <summary>
    ///  根据种族返回字体颜色(等级背景的颜色)
    /// </summary>
    /// <param name="race">int.</param>
    /// <returns>FontColorStr.</returns>
    public static string GetFontColorByRank(int race)
    {
        // Race ids 1 through 4 pick the four race fields in order.
        switch (race)
        {
            case 1:
                return FontColor_Ren;
            case 2:
                return FontColor_Xian;
            case 3:
                return FontColor_Fo;
            case 4:
                return FontColor_Yao;
            // Any other id, such as 0 or 5, falls back to FontColor_Yellow.
            default:
                return FontColor_Yellow;
        }
    }

    /// <summary>
    /// Gets the color of the font by color or rank.
    /// </summary>
    /// <returns>The font color by color or rank.</returns>
    /// <param name="ColorOrRank">Color or rank.</param>
    public static string GetFontColorByColorOrRank(int ColorOrRank)
    {
        // Values 0 to 5 step through FontColor_White, Green, Blue, Purple, Gold and Red.
        switch (ColorOrRank)
        {
            case 0:
                return FontColor_White;
            case 1:
                return FontColor_Green;
            case 2:
                return FontColor_Blue;
            case 3:
                return FontColor_Purple;
            case 4:
                return FontColor_Gold;
            case 5:
                return FontColor_Red;
            // Out-of-range values such as −1 or 6 get the same tag as 0.
            default:
                return FontColor_White;
        }
    }
}
