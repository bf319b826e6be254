/*
 * Card bag info request sent with the header and player ID.
 */
using System.Runtime.InteropServices;

//! 卡牌包信息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqMsgCardBagInfo
{	
	public	TMsgNote		msgNote;                //消息信息
		
	public	uint		unUserID;					//玩家ID
};
