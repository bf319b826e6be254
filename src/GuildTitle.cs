/// <summary>
/// A member's title in the guild (GuildData.MyGuildTitle, AckGuildMemberMsg.m_title): 0 chairman,
/// 1 vice chairman, 2 member, as GuildMemberNameCard draws them; titles below 2 may manage.
/// </summary>
public enum GuildTitle
{
    eGT_Chairman = 0,
    eGT_ViceChairman = 1,
    eGT_Normal = 2,
}
