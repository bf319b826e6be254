/*
 * Login reply with a player profile. Sex and level are bytes, while gold and diamond are signed,
 * so they can hold negative values.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgLoginServer
{
    public TMsgNote msgNote;
    public uint uUserId;
    public uint unPlayerID;	//玩家ID
    /// <summary>
    /// A 64-byte name buffer that holds up to 63 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strPlayerName;	//玩家名字
    public byte uSex;		//性别(0:男，1：女)
    public uint unPlayerPicID;		//玩家头像
    public byte uLevel;		//玩家等级
    public uint uExp;		//玩家经验
    public uint unCostCurrent; //耐力当前
    public uint unCostMax;//耐力最大值
    public int iGold; 	//玩家金钱
    public uint unMagicCard;//副将ID
    public int Diamond; //钻石数
    public uint uLoginToken; //登陆token
}
