/// <summary>
/// Game-wide constants.
/// </summary>
public static class GameDefine_Globe
{
    public const uint ONE_DAY_SECONDS = 86400;
}
