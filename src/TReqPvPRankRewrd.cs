/*
 * Declares a byte-packed request struct whose only field is a TMsgNote.
 */
using UnityEngine;
using System.Runtime.InteropServices;

#region 常量定义
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqPvPRankRewrd
{
	public TMsgNote msgNote;
}
#endregion
