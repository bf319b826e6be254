/// <summary>
/// The player's standing towards a guild of the guild list (GuildSimpleInfoMsg.m_status).
/// </summary>
public struct UserGuildInfoMsg
{
    /// <summary>
    /// 2 is applying: GuildNameCard and GuildListWnd read m_status 2 as a pending application.
    /// </summary>
    public enum eApplyStatus
    {
        EAS_Not = 0,
        EAS_IsApplying = 2,
    }
}
