using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout with 1-byte packing, matching the network message.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TAckMsgChatText
{
	public TMsgNote msgNote;
	public uint uUserId;
	public byte uType;
	public uint uParam;
	public ushort uContentSize;
}
