/*
 * Latest card opening record: user ID, 64-character name, card DBID; 72 bytes unpadded.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct LatestOpenCard
{
    public uint userID;				// 玩家ID
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string userName;                                          // 名字
    public uint cardDBID;// 卡牌DBID
}
