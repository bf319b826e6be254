/*
 * Declares two byte-packed request structs led by a TMsgNote: one adds a 121-byte inline string,
 * the other a uint.
 */
using UnityEngine;
using System.Runtime.InteropServices;

#region 结构
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqSaveGreetingWords
{
	public TMsgNote msgNote;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 121)]
	public string GreetingWords; //招呼语
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqUserMonsterList
{
	public TMsgNote msgNote;
	public uint unUserID;
};
#endregion
