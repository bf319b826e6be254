/*
 * Defines the fixed binary layouts of messages exchanged with the game server, plus a result-code
 * enum and the smaller records that sit inside or beside those messages. Every struct that embeds
 * TMsgNote puts it first, so its first 24 bytes are the common header and its own fields follow
 * directly. TFragmentData and TCommFragment are the exception; all other structs use sequential
 * layout with one-byte packing, so each struct's native image is its fields back to back, and
 * field order and field types form the wire format. Strings and arrays are stored inline through
 * MarshalAs size constants rather than as references.
 */
using System.Runtime.InteropServices;


/// <summary>
/// Values are implicit and consecutive from zero, so ERROR_ID_SUCCESS is 0 and ERROR_ID_IP is 5.
/// Inserting a member in the middle renumbers every member after it, which changes how a received
/// number maps to a name.
/// </summary>
public enum TAckRelogindGameResType
{
    ERROR_ID_SUCCESS, // 成功
    ERROR_ID_TIMEOUT, // 拼凑的字符串时间戳是否超时无效(超时无效时间2小时)
    ERROR_ID_KEY, //拼凑的字符串没有权限
    ERROR_ID_SYSTEM,//未知错误
    ERROR_ID_SESSIONID,//sessionID校验错误
    ERROR_ID_IP,//ip校验错误
}

//消息头
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgNote
{
    /// <summary>
    /// With Pack = 1 the header is 24 bytes: uMsgSize at offset 0, uMsgMagic at 4, uMsgType at 8,
    /// uMsgCmd at 10, uMsgErrno at 12, uMsgParams1 at 16 and uMsgParams2 at 20. Every struct that
    /// embeds the header places it first, so resizing or reordering a field here moves the body
    /// offsets of all of them.
    /// </summary>
    public uint uMsgSize;
    public uint uMsgMagic;
    public ushort uMsgType;
    public ushort uMsgCmd;
    public uint uMsgErrno;
    public uint uMsgParams1;
    public uint uMsgParams2;
}

/// <summary>
/// This reply is the header alone, 24 bytes, so it carries nothing beyond the TMsgNote fields.
/// TAckMsgRegisterAccount below has the same layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckRelogindGame
{
    public TMsgNote msgNote;		//消息头
}

//注册，绑定邮箱，修改密码成功返回
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgRegisterAccount
{
    public TMsgNote msgNote;		//消息头
}

//注册，绑定邮箱，修改密码成功返回
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgUserRegister
{
    public TMsgNote msgNote;		//消息头
    /// <summary>
    /// ByValTStr with SizeConst 64 reserves a 64-byte ANSI buffer inline. When the struct is
    /// marshaled to native memory, a longer string is cut so that it fits with its terminating
    /// null. With the header and nRet the struct is 24 + 64 + 4 = 92 bytes, the same layout as the
    /// bind-email, change-password and find-password replies that follow.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strUserName;
    public int nRet;
}
//注册，绑定邮箱，修改密码成功返回
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgUserBindEmail
{
    public TMsgNote msgNote;		//消息头
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strUserName;
    public int nRet;
}
//注册，绑定邮箱，修改密码成功返回
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckUserChangePwd
{
    public TMsgNote msgNote;		//消息头
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strUserName;
    public int nRet;
}
//注册，绑定邮箱，修改密码成功返回
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgUserFindPwd
{
    public TMsgNote msgNote;		//消息头
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strUserName;
    public int nRet;
}

//卡牌信息
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TCardInfo
{
    /// <summary>
    /// Fields are packed without padding: unCardDBID at 0, the 8-byte unCardUUID at 4 (unaligned,
    /// which Pack = 1 permits), unCurrentExp at 12, unLevel at 16, then five single bytes from 20.
    /// The total is 25 bytes, so consecutive native entries of this struct step by 25 bytes.
    /// </summary>
    public uint unCardDBID;
    public ulong unCardUUID;
    public uint unCurrentExp;
    public uint unLevel;
    public byte bISBattle;
    public byte unBreakThroughNum;
	
	public byte uFirstSkillUpCount;
	public byte uSecondSkillUpCount;
	public byte uThirdSkillUpCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckGetGoldEgg
{
    /// <summary>
    /// The layout is the header, two uints, then the one-byte byRate at offset 32, for 33 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uLeftDiamond;
    public byte byRate;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckGetGoldEgg_array
{
    /// <summary>
    /// This struct has no header, only fixed inline arrays. ByValArray with SizeConst 3 reserves
    /// exactly three elements, so byPos takes bytes 0–2 and uTotalEggs takes bytes 3–14 with no
    /// alignment gap. When the struct is read back from native memory, the marshaler creates arrays
    /// of length 3.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] byPos;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] uTotalEggs;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TExploreCommNotify
{
    /// <summary>
    /// This body's own uMsgType is a single byte at offset 24, separate from the header's two-byte
    /// uMsgType at offset 8. The following fields sit at 25 (unUserID), 29 (the 8-byte UUID), 37
    /// (the two-byte unCountdown), 39 and 43, for 47 bytes in all.
    /// </summary>
    public TMsgNote msgNote;		//消息头
    public byte uMsgType;
    public uint unUserID;
    public ulong unBoxOrMonsterUUID;
    public ushort unCountdown;
    public uint unFindTime;
    public uint unFindUserID;
}


[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckOpenEgg
{
    /// <summary>
    /// The offsets are unUserId at 24, uEggType at 28, unCardDBID at 32, the 8-byte unCardUUID at
    /// 36, then three uints at 44, 48 and 52, for 56 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uEggType;
    public uint unCardDBID;
    public ulong unCardUUID;
    public uint uPointGet;
    public uint uEggNumber;
    public uint uOpenHighStar;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckPointCardsInfo
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uTotalWeekPoints;
    public uint uMaxWeekPoints;
    public uint uCheapRate;//打折额度
    /// <summary>
    /// Three 64-byte name buffers follow the header and four uints, giving 24 + 16 + 192 = 232
    /// bytes. The names start at offsets 40, 104 and 168.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szPlayerName1;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szPlayerName2;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szPlayerName3;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckPointCardsInfo_array
{
    /// <summary>
    /// Each array is stored whole before the next begins; entries are not interleaved. uCards
    /// occupies bytes 0–11, uLeftTimes 12–23, uPointCost 24–35, unPlayerId 36–47 and uEggPoints
    /// 48–59, for 60 bytes with no header.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] uCards;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] uLeftTimes;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] uPointCost;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] unPlayerId;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] uEggPoints;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckGashaponInfo
{
    /// <summary>
    /// The header and five uints make 44 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uGoldEggsNum;
    public uint uSilverEggsNum;
    public uint uCopperEggsNum;
    public uint uGashaponPoints;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckGashaponInfo_Arrary
{
    /// <summary>
    /// Fifteen race bytes come first, then 15 uints. With Pack = 1, raceArrayCards starts at offset
    /// 15 with no padding, so the struct is 15 + 60 = 75 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
    public byte[] raceArray;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
    public uint[] raceArrayCards;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckBuyGoldEgg
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uTotalEggs;
    public uint uLeftDiamond;			//剩余的钻石
}
/// <summary>
/// Declared without public, this struct is visible only inside its own assembly. It holds only the
/// 24-byte header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgReqDrawCardData
{
    public TMsgNote msgNote;			//消息头
}
// 好友卡片赠送
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckShowCard
{
    /// <summary>
    /// uCardLevel is one byte between two uints, so senderRoleId starts at offset 29 and
    /// kPlayerName at 33, for 97 bytes in total.
    /// </summary>
    public TMsgNote msgNote;
    public uint uCardTemplateId;    //卡片id
    public byte uCardLevel;         //卡片等级       
    public uint senderRoleId;       //来自玩家  
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string kPlayerName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TNtfMopUpReward
{
    /// <summary>
    /// After four reward uints come cardDBID at 40 and the 8-byte cardUUID at 44. Then come the
    /// one-byte m_chipStarType at 52, m_chipCardDBID at 53 and m_chipCount at 57, for 61 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint m_mopUpCount;           //扫荡次数
    public uint m_exp;                  //可获得经验
    public uint m_gold;                 //可获得金币
    public uint m_srcoll;               //可获得卷轴
    public uint m_cardDBID;             //获得卡片DBID
    public ulong m_cardUUID;            //获得卡片UUID
    public byte m_chipStarType;         //碎片星级
    public uint m_chipCardDBID;         //碎片卡片DBID
    public uint m_chipCount;            //碎片数量
}

//战斗顺序信息
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMapBattleReport
{
    /// <summary>
    /// bool has no MarshalAs attribute, so the marshaler writes it as a 4-byte Win32 BOOL. Each
    /// entry is therefore 4 + 8 + 4 = 16 bytes in native memory, even with Pack = 1.
    /// </summary>
    public uint unCardID;
    public ulong unCardUUID;
    public bool bISBattle;
}

//进入战场战斗顺序
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckProtocolTest
{
    public TMsgNote msgNote;
    public uint unUserID;
    public uint unMapSize;

    /// <summary>
    /// The 32 entries are embedded inline, 32 × 16 = 512 bytes after unMapSize, making 544 bytes in
    /// all. All 32 slots are laid out whatever value unMapSize holds.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public TMapBattleReport[] mapTest;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqGetGoldPrize
{
    /// <summary>
    /// The header and two uints make 32 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uOpNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckReceiveActionPrize
{
    public TMsgNote msgNote;			//消息头
    public uint uCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckReceiveAllActionPrize
{
    public TMsgNote msgNote;
    public uint uCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckGetThisDayGrowPlan
{
    public TMsgNote msgNote;
    public byte IsSuccess;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckGetGrowPlasnStatus
{
    public TMsgNote msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckSilverElemInfo
{
    /// <summary>
    /// The trailing ushort makes this 24 + 12 + 2 = 38 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uLeftRobTimes;
    public uint uSilverEggNum;
    public ushort uRobedNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckSilverElemInfo_arrary
{
    /// <summary>
    /// Nine inline bytes form the whole struct; it has no header.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
    public byte[] silverElme;
}
//更改阵容中的队长

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgSetCaptain
{
    public TMsgNote msgNote;			//消息头
    /// <summary>
    /// This uMsgType is a 4-byte body field at offset 24, distinct from the header field of the
    /// same name. unCardUUID follows at 32, for 40 bytes.
    /// </summary>
    public uint uMsgType;				//0:队长 1:车 2:补给
    public uint unUserID;
    public ulong unCardUUID;
}
//删除好友

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgRejectFriend
{
    public TMsgNote msgNote;			//消息头
    public uint unUserID;
}
//搜索好友

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgSearchFriendByName
{
    public TMsgNote msgNote;			//消息头
    public uint unUserID;
    /// <summary>
    /// uTotalCount is a single byte, so it can express 0–255 only. The struct has no array field,
    /// so any entries the count refers to are not part of this layout.
    /// </summary>
    public byte uTotalCount;
}

// 扫荡成功后，返回给客户端，图鉴中，新增卡片缺省不显示, 当进入客户端图鉴后，缺省卡片才显示
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TNtfGainCardChip
{
    /// <summary>
    /// This internal struct is the header, a uint, the one-byte m_starType at 28, then two uints at
    /// 29 and 33, for 37 bytes.
    /// </summary>
    public TMsgNote msgNote;
    public uint m_from;			                                            // from mop up
    public byte m_starType;                                                 // 碎片星级
    public uint m_cardDBID;                                                 // 碎片卡片DBID
    public uint m_count;                                                    // 碎片数量
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckOperMultiFriend
{
    public TMsgNote msgNote;			//消息头
    public byte OperType;
    public uint UserNumber;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TFriendSysCommNotify
{
    /// <summary>
    /// The single-byte uMsgType shifts the three uints to offsets 25, 29 and 33. szFromUserName
    /// fills bytes 37–100, for 101 bytes in total.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public byte uMsgType;
    public uint unFromUserID;
    public uint unToUserID;
    public uint unResult;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szFromUserName;
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgAckSilverElemUsers
{
    public TMsgNote msgNote;			//消息头
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckReduceMonsterCoolingTime
{
    public TMsgNote msgNote;
    public uint unUserID;
    public uint unCoolingTime;
    public uint unDiamond;
}

//积分兑换例子
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckStarExchangeCard
{
    /// <summary>
    /// The map and card IDs are one byte each, so each ranges over 0–255. The struct is 30 bytes.
    /// </summary>
    public TMsgNote msgNote;
    public uint unUserID;
    public byte unMapID;//本次扫荡是第几层地图
    public byte unID;//本次扫荡返回星灵卡牌ID
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgSelectBasicCards
{
    public TMsgNote msgNote;			//消息头
    public uint uUserId;				//需要查询玩家的ID
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckSaveGreetingWords
{
    public TMsgNote msgNote;			//消息头

}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckRefreshMysticalShopItem
{
    public TMsgNote msgNote;			//消息头
}


[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TGoldNty
{
    /// <summary>
    /// nGold is a signed int, unlike the unsigned IDs, so negative amounts can be carried. The
    /// struct is 32 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserID;
    public int nGold;
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TFriendMonsterATKRecord
{
    /// <summary>
    /// The struct is 22 bytes: unUserID at 0, then the same field sequence as TMonsterRecord from
    /// offset 4.
    /// </summary>
    public uint unUserID;
    public byte uMonsterType;			//怪物类型 0 喜马拉雅雪人 1 火人 2 冰藤精
    public uint unDamage;				//伤害值
    public uint unATKCount;				//攻击次数
    public byte IsGetReward;			//0表示还未领取， 255表示已领取
    public ulong unMonsterUUID;			//怪物UUID
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMonsterATKEDList
{
    /// <summary>
    /// The offsets are unDamage 4, unATKCount 8, then three single bytes at 12–14, unTeamLevel 15,
    /// unCaptainDBID 19, uCapatinCardLevel 23, szPlayerName 24–87 and isKiller 88, for 89 bytes.
    /// The VIP and user levels are single bytes here, whereas TBoxHelpedUserList stores them as
    /// uints.
    /// </summary>
    public uint unUserID;
    public uint unDamage;			//伤害值
    public uint unATKCount;			//攻击次数
    public byte IsGetReward;		//0表示还未领取， 255表示已领取
    public byte uVipLevel;
    public byte uUserLevel;
    public uint unTeamLevel;
    public uint unCaptainDBID;
    public byte uCapatinCardLevel;  //队长卡牌的等级
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szPlayerName;
    public byte isKiller;			//0不是击杀者，1是击杀者
};



[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TNtyFriendEventMatchUserCommNotify
{
    /// <summary>
    /// The header, two uints and a 64-byte name make 96 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserID;			//用户ID
    public uint unMatchFriendUserID;				//matchID 最匹配的userid
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szFriendName;//最匹配的user卡名字
}
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMonsterRecord
{
    /// <summary>
    /// The struct is 1 + 4 + 4 + 1 + 8 = 18 bytes, with the UUID at offset 10.
    /// </summary>
    public byte uMonsterType;			//怪物类型 0 喜马拉雅雪人 1 火人 2 冰藤精
    public uint unDamage;				//伤害值
    public uint unATKCount;				//攻击次数
    public byte IsGetReward;			//0表示还未领取， 255表示已领取
    public ulong unMonsterUUID;			//怪物UUID
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckUserMonsterList
{
    /// <summary>
    /// uTotalCount is a ushort, covering 0–65535, and is followed by one byte, for 31 bytes. The
    /// struct has no entry array.
    /// </summary>
    public TMsgNote msgNote;
    public uint unUserID;
    public ushort uTotalCount;
    public byte uSelfData;
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TBoxHelpedUserList
{
    /// <summary>
    /// The three level fields are 4-byte uints here, so this 85-byte record cannot be read with
    /// TMonsterATKEDList's layout even though many of the field names match.
    /// </summary>
    public uint unUserID;
    public uint unVipLevel;
    public uint unUserLevel;
    public uint unTeamLevel;
    public uint unCaptainDBID;
    public byte uCapatinCardLevel;  //队长卡牌的等级
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szPlayerName;
};



//宝箱退换
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TBoxCountdown
{
    /// <summary>
    /// unCountdown is a 4-byte uint here but a 2-byte ushort in TExploreCommNotify. The struct is
    /// 12 bytes.
    /// </summary>
    public ulong unBoxUUID;
    public uint unCountdown;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckMysticalShopItem
{
    /// <summary>
    /// The header, a uint and a ushort make 30 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint uiNextFreshTime;
    public ushort uiShopCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckSaveBattleLession
{
    public TMsgNote msgNote;			//消息头
    public uint unUserID;				//玩家ID
    public byte uChapterID;				//章节数
}
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TBattleLessionList
{
    /// <summary>
    /// The two bytes are the whole record.
    /// </summary>
    public byte uChapterID;				//章节数
    public byte uISBuy;					//购买与否
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgAckPointExchange
{
    /// <summary>
    /// unCardUUID sits at offset 36 and uLeftPoints at 44, for 48 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uErrCode;
    public uint unCardDBID;
    public ulong unCardUUID;
    public uint uLeftPoints;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgAckGetCopperEgg
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uTotalEggs;
    public uint uLeftMoney;
}
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgAckElevenGetGoldEgg
{
    public TMsgNote msgNote;			//消息头
}
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgAckGetSilverEgg
{
    /// <summary>
    /// The header, a uint, the one-byte byElemId and a 64-byte name make 93 bytes, with the name
    /// starting at offset 29.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public byte byElemId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szTargetName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TNoticePvPResult
{
    /// <summary>
    /// iSuccess is signed; the struct is 24 + 12 + 64 = 100 bytes, with the name at offset 36.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public int iSuccess;
    public uint uAttackerId;
    public uint iRetRank;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strAttackerName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgNtfActionPrizeDeadline
{
    public TMsgNote msgNote;
    public uint uCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgNtfNewActionPrize
{
    public TMsgNote msgNote;			//消息头
    /// <summary>
    /// The 8-byte ID at offset 24 and the uint at 32 make 36 bytes.
    /// </summary>
    public ulong uActionPrizeID;		//物品唯一标识id
    public uint usCreateTime;			//物品创建时间
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckActionPrizeInfor
{
    public TMsgNote msgNote;			//消息头
    public uint uCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgAckActionPrizeList
{
    public TMsgNote msgNote;			//消息头
    public uint uCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckReqBuyPrestigeItem
{
    public TMsgNote msgNote;			//消息头
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckReqGetExploreStepState
{
    public TMsgNote msgNote;
    public uint ui32ExploreID;			//探险步骤Id
    /// <summary>
    /// The header, two uints and the one-byte state at offset 32 make 33 bytes.
    /// </summary>
    public uint ui32Step;				//开始步骤Step 每个任务第0步骤为主线ID 需要查询每个任务都必须从第0步骤开始
    public byte state;					//当前Step步骤状态 （1：未完成 2：已完成 ）
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckReqGetExploreStepStateList
{
    public TMsgNote msgNote;
    /// <summary>
    /// cnt is one byte, so it ranges over 0–255, and the struct is 25 bytes.
    /// </summary>
    public byte cnt;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckReqGetExploreStepReward
{
    public TMsgNote msgNote;
    public uint ui32ExploreID;			//探险步骤Id
    public byte IsSuccess;				//是否成功1成功 0失败
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMajorTaskInfo
{
    /// <summary>
    /// The struct is packed to 7 bytes, with uMajorMissionType at offset 5.
    /// </summary>
    public ushort unMajorMissionID;		//任务ID 
    public ushort unMajorMissionNum;	//任务完成数量，0为未开始
    public byte uMajorMissionSate;		//任务状态
    public ushort uMajorMissionType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMissionState
{
    public ushort unMissionID;			//每日任务id
    public byte unMissionSate;			//每日任务的state: 0表示未领取, 255表示已领取
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckUseFragmentChangeCard
{
    public TMsgNote msgNote;
    public uint unUserID;
    public uint unCardID;
    /// <summary>
    /// The offsets are uType at 32, usFragNum at 33, uIsCommFrag at 35 and uCommFragNum at 36, for
    /// 38 bytes.
    /// </summary>
    public byte uType;						// 0碎片个数不够
    // 1碎片个数+通用碎片 两个合成这张卡片
    // 2使用通用碎片合成抽这张卡牌
    // 3碎片不够 通用碎片够
    // 4碎片够 通用碎片不够
    // 5碎片个数足够
    public ushort usFragNum;
    public byte uIsCommFrag;
    public ushort uCommFragNum;
}

struct TFragmentData
{
    /// <summary>
    /// This struct has no StructLayout attribute, so it keeps the default sequential layout with
    /// natural alignment. uType sits at 0, unFragmengID at 4 and usShortNum at 8, so it occupies 12
    /// bytes rather than 7. Its private fields can be set only from inside the struct.
    /// </summary>
    private byte uType;						//1 2 3 type 1 卡片碎片 2 兑换碎片 3 系统碎片
    private uint unFragmengID;				//1普通型碎片   2兑换碎片
    private ushort usShortNum;				//碎片数量
};

struct TCommFragment
{
    /// <summary>
    /// Default alignment places the ushort at offset 2, so this struct is 4 bytes, not 3.
    /// </summary>
    private byte uCommFType;				//通用碎片0, 史诗碎片1(预留)
    private ushort unCommFragmentNum;		//碎片数量
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgReqFreshSilverTargets
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uSilverElemNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgReqRobSilverElem
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint unTargetId;
    public uint uSilverElemNum;
}

//排名奖励信息
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckPvPRankRewrd
{
    public TMsgNote msgNote;
    public uint uRewardRuleId;
    public int iLastRank;
}

//奖励状态
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TAckPvPRewrdState
{
    public TMsgNote msgNote;
    public int iRewardState;
}

//活动结构
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TActBaseInfo
{
    /// <summary>
    /// The four ints take bytes 0–15, and the strings start at 16, 48 and 304. nCount is the final
    /// byte at 560, for 561 bytes. The 256-byte buffers dominate the size.
    /// </summary>
    public int m_nActType;
    public int m_ActID;
    public int m_nActOrder;
    public int m_nActIssue;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string strActName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string strAbout;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string strWinTitle;

    public byte nCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TActTime
{
    /// <summary>
    /// The byte and two uints make 9 bytes, with the uints at offsets 1 and 5.
    /// </summary>
    public byte m_nTimeType;
    public uint m_nOpenTime;
    public uint m_nHoldTime;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAward
{
    public uint m_nType;
    public uint m_nParam1;
    public uint m_nParam2;
    public uint m_nParam3;
}
//PVP中关卡奖励
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TGateAward
{
    /// <summary>
    /// Four uints and a byte make 17 bytes.
    /// </summary>
    public uint id;
    public uint type;
    public uint gateid;
    public uint starNum;
    public byte uNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TLevelAward
{
    public uint id;
    public uint level;
    public byte uNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TLoginAward
{
    /// <summary>
    /// Two ints and two bytes make 10 bytes.
    /// </summary>
    public int id;
    public int day;
    public byte vip;
    public byte count;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TDiamondRand
{
    public int id;
    public int diamond;
    public int gettop;
    public int getbottom;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TDiamondRandData
{
    public byte Issue;
    public byte DoNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TApRecover
{
    public uint level;
    public uint ap;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckPvP
{
    /// <summary>
    /// The header and a uint make 28 bytes.
    /// </summary>
    public TMsgNote msgNote;
    public uint uRet;
}

//PVP中排名信息
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckPvPRank
{
    public TMsgNote msgNote;
    /// <summary>
    /// The header and a ushort make 26 bytes; TAckTest has the same size.
    /// </summary>
    public ushort uCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckTest
{
    public TMsgNote msgNote;
    public ushort uLen;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TCommNty
{
    public TMsgNote msgNote;			//消息头
    /// <summary>
    /// The one-byte uMsgType shifts the two uints to offsets 25 and 29, for 33 bytes.
    /// TCommNtyCardInfo below has the same layout.
    /// </summary>
    public byte uMsgType;
    public uint unUserID;
    public uint unResult;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TCommNtyCardInfo
{
    public TMsgNote msgNote;			//消息头
    public byte uMsgType;
    public uint unUserID;
    public uint unGetCardTotalNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgAckGoldEggPrize
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uDiamondNum;
    public uint uLeftFreeGoldEggTime;
    /// <summary>
    /// This bool also marshals as a 4-byte BOOL, so the struct is 24 + 12 + 4 = 40 bytes.
    /// </summary>
    public bool bFisrtFreeGetPrize;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqActionPrizeInfor
{
    public TMsgNote msgNote;			//消息头
    public uint uCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqActionPrizeList
{
    public TMsgNote msgNote;			//消息头
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgReqGashaponInfo
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqGetEgg
{
    /// <summary>
    /// The header and three uints make 36 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uSubMsgType;
    public uint uOpNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqGetThisDayGrowPlan
{
    public TMsgNote msgNote;
    /// <summary>
    /// thisDay is one byte, so it ranges over 0–255, and the struct is 25 bytes.
    /// </summary>
    public byte thisDay;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgReqGoldEggPrize
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqOpenEgg
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uSubMsgType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgReqPointCardsInfo
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
struct TMsgReqPointExchange
{
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
    public uint uCardId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqReceiveActionPrize
{
    public TMsgNote msgNote;			//消息头
    /// <summary>
    /// The 8-byte ID follows the header, for 32 bytes.
    /// </summary>
    public ulong uActionPrizeID;		//物品唯一标识id
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqReceiveAllActionPrize
{
    public TMsgNote msgNote;			//消息头
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TMsgReqSilverElemInfo
{
    /// <summary>
    /// The header and a uint make 28 bytes.
    /// </summary>
    public TMsgNote msgNote;			//消息头
    public uint unUserId;
}
