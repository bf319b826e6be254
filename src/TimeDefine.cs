/// <summary>
/// Lengths of a day, an hour and a minute in seconds, for the remaining-time texts.
/// </summary>
public static class TimeDefine
{
    public const uint SECONDS_A_DAY = 86400;
    public const uint SECONDS_A_HOUR = 3600;
    public const uint SECONDS_A_MINUTE = 60;
}
