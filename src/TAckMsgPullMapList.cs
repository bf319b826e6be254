/*
 * Has no StructLayout attribute, so default packing applies, unlike the Pack = 1 structs.
 */
using UnityEngine;

public struct TAckMsgPullMapList
{
	public TMsgNote msgNote;
	public ushort uSize;
}
