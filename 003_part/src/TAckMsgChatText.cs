using UnityEngine;

/// <summary>
/// No StructLayout attribute, so default packing applies.
/// </summary>
public struct TAckMsgChatText
{
	public TMsgNote msgNote;
	public uint uUserId;
	public byte uType;
	public uint uParam;
	public ushort uContentSize;
}
