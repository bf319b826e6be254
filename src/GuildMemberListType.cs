/// <summary>
/// List asked for by SendReqGetGuildMemberList_GS: 0 the members (also sent as a plain 0), 1 the
/// applicants (GuildManageWndApplyListComponent sends 1), then the boss attackers by contribution,
/// which the reply files as AckGuildMemberMsg.AckType.eMemberBattle.
/// </summary>
public enum GuildMemberListType
{
    eGMLT_Default = 0,
    eGMLT_SortByBossContribution = 2,
}
