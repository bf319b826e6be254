/*
 * Card-opening rank entry: user ID, 64-character name and open count, packed into 72 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct OpenCardRank
{
    public uint userID;				// 玩家ID
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string userName;                                          // 名字
    public uint openCardNum;                        // 翻牌次数
}
