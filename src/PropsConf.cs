/*
 * Props list header: message header followed by a uint count field.
 */
using System.Runtime.InteropServices;
//!道具原型列表
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PropsConf
{	
	public TMsgNote msgNote;
	public	uint					Count;				//消息数量
};
