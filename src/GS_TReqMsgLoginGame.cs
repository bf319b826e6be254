using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GS_TReqMsgLoginGame
{
	/// <summary>
	/// Six uints follow the header, and their order must match the server's.
	/// </summary>
	public	TMsgNote		msgNote;                //消息信息
	
	public	uint		uMyId;					//用户ID
	public 	uint		uSessionKey;			//和聊天服务器交互的校验码	
	public	uint		uChannelId;             //渠道号9192888
	public	uint		uTableId;              //Google play 客户端登陆 token = tablid last 32 bit + playerId first 32 bit
	public	uint		uRobotKey;				//和聊后服务器交互的校验码：GS服务器到聊天服务器校验的key
	/// <summary>
	/// By the field's own note, 0 means an invalid token.
	/// </summary>
	public	uint		uLoginToken;//登陆所需token：invalid = 0,
};
