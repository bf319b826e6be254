/// <summary>
/// Ids of replies handled by ClientProtocolMgr, keyed in its tables next to the Protocol ids; each
/// has the number of the same message in CLIENT_LOBBY_MSGID or CLIENT_GAMESERVER_MSGID (named in
/// the comment).
/// </summary>
public enum PROTOCAL_DREAMLAND
{
    ACK_GET_DREAMLAND_COF = 38401,    // CLIENT_GAMESERVER_MSGID.ID_AckDayFightConfMsg
    ACK_DAY_FIGHT = 38403,    // CLIENT_GAMESERVER_MSGID.ID_AckDayFightMsg
    ACK_DAY_FIGHT_EVERY_DAY_STATUS = 38404,    // CLIENT_GAMESERVER_MSGID.ID_NtyDayFightCountMsg
    ACK_PICK_PASSED_GATE_REWARD = 38416,    // CLIENT_GAMESERVER_MSGID.ID_AckPickPassedGateRewardMsg
    ACK_PASSED_GATE_REWARD_MAX = 38417,    // CLIENT_GAMESERVER_MSGID.ID_NtyPassedGateRewardMsg
    ACK_LOGIN_SIGN_CONF = 38405,    // CLIENT_GAMESERVER_MSGID.ID_AckLoginSignConfMsg
    ACK_LOGIN_SIGN_INFO = 38406,    // CLIENT_GAMESERVER_MSGID.ID_AckLoginSignInfoMsg
    ACK_PICK_LOGIN_SIGN_REWARD = 38408,    // CLIENT_GAMESERVER_MSGID.ID_AckPickLoginSignRewardMsg
    ACK_DREAMLAND_SHOP_CONF = 38451,    // CLIENT_GAMESERVER_MSGID.ID_AckDreamlandShopConfMsg
    ACK_FRESH_DREAMLAND_SHOP = 38465,    // CLIENT_GAMESERVER_MSGID.ID_AckFreshDreamlandShopMsg
    ACK_BUY_DREAMLAND_SHOP = 38463,    // CLIENT_GAMESERVER_MSGID.ID_AckBuyDreamlandShopMsg
}
