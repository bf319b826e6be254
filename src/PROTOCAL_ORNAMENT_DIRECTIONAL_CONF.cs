/// <summary>
/// Ids of replies handled by ClientProtocolMgr, keyed in its tables next to the Protocol ids; each
/// has the number of the same message in CLIENT_LOBBY_MSGID or CLIENT_GAMESERVER_MSGID (named in
/// the comment).
/// </summary>
public enum PROTOCAL_ORNAMENT_DIRECTIONAL_CONF
{
    ACK_GS__ORNAMENT_DIRECTIONAL_CONF = 25386,    // CLIENT_GAMESERVER_MSGID.ID_GSTOrnamentDirectionalSynthesisConf
    ACK_GS__ORNAMENT_DIRECTIONAL_SYNTHESIS = 25385,    // CLIENT_GAMESERVER_MSGID.ID_GSTAckOrnamentDirectionalSynthesis
}
