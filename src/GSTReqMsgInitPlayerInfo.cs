/*
 * Player init request; the message header is its entire content.
 */
using System.Runtime.InteropServices;

//! 玩家Init请求消息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqMsgInitPlayerInfo
{
	public	TMsgNote		msgNote;                //消息信息
};
