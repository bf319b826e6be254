/*
 * Delete-major-card request: header, user ID, then card UUID, packed without padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSTReqDelMajorCard
{
    public TMsgNote msgNote;
    public uint unUserID;					// 玩家ID
    public ulong unCardUUID;                //替换新卡的UUID
}
