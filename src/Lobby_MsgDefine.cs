/*
 * Assigns the numeric message IDs for client–lobby traffic and the shared error codes that replies
 * carry. Requests start at 0x5000, acknowledgements at 0x7000 and notifications at 0x8000, and a
 * matching low byte links a request to its reply and notice. The newer protocol repeats the
 * pattern at 0x5500 and 0x7500.
 */
using System.Runtime.InteropServices;// 必须引用所需的命名空间

/// <summary>
///  消息ID
/// </summary>
public enum CLIENT_LOBBY_MSGID
{
    // 消息ID定义-TReq
    ID_TReqMsgLoginServer = 0x5000,
    ID_TReqMsgLogoutServer = 0x5001,
    ID_TReqMsgLoginGame = 0x5002,
    ID_TReqMsgLogoutGame = 0x5003,
    ID_TReqMsgUpdateUser = 0x5004,
    ID_TReqMsgGetGameUserCount = 0x5005,
    ID_TReqMsgGetAllGameUserCount = 0x5006,
    ID_TReqMsgGetMemberInfo = 0x5007,
    ID_TReqMsgGetLatestGameInfo = 0x5008,
    ID_TReqMsgGetTheGameLevel = 0x5009,
    /// <summary>
    /// Each TAck ID is its TReq ID plus 0x2000. For example, the keep-alive request 0x500A is
    /// answered by 0x700A, and new request/ack pairs follow the same offset.
    /// </summary>
    ID_TReqMsgKeepAlive = 0x500A,  //心跳包
    ID_TReqMsgStrongCard = 0x500B, //刷卡
    ID_TReqMsgUserRegister = 0x500C,    //注册
    ID_TReqMsgUserBindEmail = 0x500D,   //绑定邮箱
    ID_TReqMsgUserChangePwd = 0x500E,   //修改密码
    ID_TReqMsgUserFindPwd = 0x500F,   //找回密码

    // 消息ID定义-TAck
    ID_TAckMsgLoginServer=0x7000,
	ID_TAckMsgLogoutServer=0x7001,
	ID_TAckMsgLoginGame =0x7002,
	ID_TAckMsgLogoutGame=0x7003,
	ID_TAckMsgUpdateUser=0x7004,
	ID_TAckMsgGetGameUserCount=0x7005,
	ID_TAckMsgGetAllGameUserCount=0x7006,
	ID_TAckMsgGetMemberInfo=0x7007,
	ID_TAckMsgGetLatestGameInfo=0x7008,
	ID_TAckMsgGetTheGameLevel=0x7009,
    ID_TAckMsgKeepAlive = 0x700A,   //心跳包应答
    ID_TAckMsgStrongCard = 0x700B,  //刷卡应答
    ID_TAckMsgUserRegister = 0x700C,//注册应答
    ID_TAckMsgUserBindEmail = 0x700D,//绑定邮箱应答
    ID_TAckMsgUserChangePwd = 0x700E,//修改密码应答
    ID_TAckMsgUserFindPwd =   0x700F,//找回密码应答


    // 消息ID定义-TNty,通知
    ID_TNtyMsgLoginServer=0x8000,
	ID_TNtyMsgLogoutServer=0x8001,
	ID_TNtyMsgLoginGame=0x8002,
	ID_TNtyMsgLogoutGame=0x8003,
	ID_TNtyMsgUpdateUser=0x8004,
	ID_TNtyMsgGetGameUserCount=0x8005,
	ID_TNtyMsgGetAllGameUserCount=0x8006,
	ID_TNtyMsgGetMemberInfo=0x8007,
	ID_TNtyMsgGetLatestGameInfo=0x8008,
	ID_TNtyMsgGetTheGameLevel=0x8009,

    /// <summary>
    /// From 0x800A on, the notify IDs stand alone. The request with the same low byte (0x500A,
    /// keep-alive) is unrelated.
    /// </summary>
    ID_TNtyMsgLoginGameType=0x800A, //用于GameServer通知Lobby
    ID_TNtyMsgCurrentGameAvata = 0x800B,//游戏角色数据发送
    ID_TNtyMsgUserMemberInvalid = 0x800C,//用户时效
    ID_TNtyMsgCardBagChangeInfo = 0x800D,//背包变化

    // 新Proto-消息ID定义-TReq
    ID_TReqMsgLoginLobby = 0x5500,
    ID_TReqMsgRegisterAccount = 0x5501,
    ID_TReqMsgAccountBindEmail = 0x5502,
    ID_TReqMsgAccountChangePwd = 0x5503,
    ID_TReqMsgAccountFindPwd = 0x5504,
    ID_TReqMsgCheckAccount = 0x5505,

    // 新Proto-消息ID定义-TAck
    ID_TAckMsgLoginLobby = 0x7500,
    ID_TAckMsgRegisterAccount = 0x7501,
    ID_TAckMsgAccountBindEmail = 0x7502,
    ID_TAckMsgAccountChangePwd = 0x7503,
    ID_TAckMsgAccountFindPwd = 0x7504,
    ID_TAckMsgCheckAccount = 0x7505,

	ID_TNtyServerRecordDitchInfo = 0x9527,		//分服登陆消息

	/// <summary>
	/// This member continues the notify sequence after 0x800D, even though it is listed last. C#
	/// accepts members in any order, but the value must stay distinct from the other IDs.
	/// </summary>
	ID_TNtyInitPlayerInfo = 0x800E,
}
// 通用的Req/Ack消息结构体定义

// 通用返回错误号定义
public enum COMMON_ERROR_CODE
{
    ERR_SUCCESS = 0,
    ERR_UNKNOW  = 1,
    /// <summary>
    /// ERR_ERROR sits at 0xf000 (61440), far above the small codes 0 to 11, so the two ranges never
    /// overlap.
    /// </summary>
    ERR_ERROR   = 0xf000,
    // Social replies (ClientProtocolMgr friend handlers): SUCC_RETURN is their success.
    SUCC_RETURN = 0,
    ERR_SOCIAT_REFUSE_SECRET = 2,
    ERR_SOCIAT_SEARCH_SELF_NOT_ALLOW = 3,
    ERR_SOCIAT_IS_ALREADY_YOUR_FRIEND = 4,
    ERR_SOCIAT_ALREADY_INVITED = 5,
    ERR_SOCIAT_TARGET_INVITE_LIST_FULL = 6,
    ERR_SOCIAT_ME_FRIEND_MAX = 7,
    ERR_SOCIAT_HIS_FRIEND_MAX = 8,
    ERR_FRIEND_FIRBEN_UNFINISHED_SEVEN_STEP = 9,
    ERR_SOCIAL_SERVER_BUSY = 10,
    ERR_FRIEND_IS_IRREMOVABLE_FRIEND = 11,
}
