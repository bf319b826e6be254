/// <summary>
/// Named numbers of the weekend top-up panel: a day in seconds and the 8-hour offset it adds to
/// server time.
/// </summary>
public static class GlobalLogic
{
    public const uint VALUE_86400 = 86400;
    public const uint VALUE_28800 = 28800;
}
