/*
 * Chat request packed without padding: header, channel, subtype, two ushort sizes, then fixed 64-
 * and 181-character name and content buffers.
 */
using System.Runtime.InteropServices;

using ProtoBuf;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqChat
{
    public	TMsgNote msgNote;
	public	byte		channel;
	public	byte		subType;		//消息子类型，对方式特殊处理的
	public ushort roleNameSize;
	public ushort contentSize;
	[MarshalAs(UnmanagedType.ByValTStr,SizeConst=64)]
	public	string	roleName;
	[MarshalAs(UnmanagedType.ByValTStr,SizeConst = 181)]
	public	string	content;
};
