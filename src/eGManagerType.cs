/// <summary>
/// Operation of GSReqManagerGuildMemberMsg.m_type. GuildManageWnd sends 1 promote, 2 demote,
/// 3 kick and 4 hand over as numbers; the reply handler (ClientProtocolMgr.Guild.cs) reads 5 as quit.
/// </summary>
public enum eGManagerType
{
    GMT_QUIT = 5,
}
